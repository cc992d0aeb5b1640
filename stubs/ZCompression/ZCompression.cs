// Replacement of the outside library ZCompression: a thin facade that hands every call the program
// makes on to DotNetZip 1.16.0 (the same API under Ionic.Zip, Ionic.Crc and Ionic.Zlib).
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace ZCompression.Zip
{
    public class ZipEntry
    {
        private readonly Ionic.Zip.ZipEntry entry;

        internal ZipEntry(Ionic.Zip.ZipEntry entry)
        {
            this.entry = entry;
        }

        public string FileName { get { return entry.FileName; } }

        public void Extract(Stream output)
        {
            entry.Extract(output);
        }
    }//class ZipEntry

    public class ZipFile : IEnumerable<ZipEntry>, System.IDisposable
    {
        private readonly Ionic.Zip.ZipFile zip;

        private ZipFile(Ionic.Zip.ZipFile zip)
        {
            this.zip = zip;
        }

        public ZipFile() : this(new Ionic.Zip.ZipFile()) { }

        public ZipFile(string fileName) : this(new Ionic.Zip.ZipFile(fileName)) { }

        public static ZipFile Read(string fileName)
        {
            return new ZipFile(Ionic.Zip.ZipFile.Read(fileName));
        }

        public string Password { set { zip.Password = value; } }

        public ICollection<ZipEntry> Entries
        {
            get { return zip.Entries.Select(e => new ZipEntry(e)).ToList(); }
        }

        public ZipEntry AddFile(string fileName)
        {
            return new ZipEntry(zip.AddFile(fileName));
        }

        public void Save()
        {
            zip.Save();
        }

        public void Save(string fileName)
        {
            zip.Save(fileName);
        }

        public void Dispose()
        {
            zip.Dispose();
        }

        public IEnumerator<ZipEntry> GetEnumerator()
        {
            return Entries.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }//class ZipFile
}

namespace ZCompression.Crc
{
    public class CRC32 : Ionic.Crc.CRC32
    {
    }//class CRC32
}

namespace ZCompression.Zlib
{
    public enum CompressionMode
    {
        Compress = Ionic.Zlib.CompressionMode.Compress,
        Decompress = Ionic.Zlib.CompressionMode.Decompress,
    }

    public enum CompressionLevel
    {
        Level6 = Ionic.Zlib.CompressionLevel.Level6,
    }

    public class ZlibStream : Ionic.Zlib.ZlibStream
    {
        public ZlibStream(Stream stream, CompressionMode mode)
            : base(stream, (Ionic.Zlib.CompressionMode)mode)
        {
        }

        public ZlibStream(Stream stream, CompressionMode mode, CompressionLevel level, bool leaveOpen)
            : base(stream, (Ionic.Zlib.CompressionMode)mode, (Ionic.Zlib.CompressionLevel)level, leaveOpen)
        {
        }
    }//class ZlibStream
}
