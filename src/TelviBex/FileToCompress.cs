namespace TelviBex
{
    /// <summary>
    /// Class used to give name and content for a byte array 
    /// so that other class can come back with called object with it put into a zip
    /// </summary>
    public class FileToCompress
    {
        public string name { get; set; }
        public byte[] content { get; set; }

        /// <summary>
        /// Name and content are stored as given, and null is not checked.
        /// </summary>
        public FileToCompress(string n, byte[] c)
        {
            name = n;
            content = c;
        }
    }
}
