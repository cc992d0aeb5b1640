/*
 * Reads and writes vehicle lists: text files in which lines starting with "##" form a header and
 * every other non-empty line is a vehicle row of semicolon-separated fields. LoadFromFile takes
 * the version and group out of the header, keeps the other header lines as remarks and keeps rows
 * with exactly 15 fields. SaveToFile writes the same layout back. SaveToDAT writes only the rows,
 * with no header and without the last two fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;

namespace PWGVEHICLELIST
{
    public struct s_VEHICLE_FILE
    {
        public Version fileVersion;
        public string Group;
        public List<string> Remarks;
        public List<s_VEHICLE> Vehicles;

        /// <summary>
        /// Sets fileVersion to 1.0 and creates both lists, so LoadFromFile can add to them; the
        /// default struct value leaves them null.
        /// </summary>
        public s_VEHICLE_FILE(string vehicleGroup)
        {
            this.fileVersion = new Version(1, 0);
            this.Group = vehicleGroup;
            this.Remarks = new List<string>();
            this.Vehicles = new List<s_VEHICLE>();
        }

    }

    public class PWGVehicleList
    {
        public string DefaultListFileExt = ".LST";
        public string DefaultDataFileExt = ".DAT";
        public string DefaultCustomSuffix = "CST";

        /// <summary>
        /// Set to 1.0 by the constructor; SaveToFile writes this version, not the fileVersion of
        /// the list being saved.
        /// </summary>
        Version currentVersion;

        private const string remarkMarker = "##";
        private const string versionMarker = "VER";
        private const string groupMarker = "GROUP";

        public PWGVehicleList()
        {
            currentVersion = new Version(1, 0);
        }

        public Version GetCurrentVersion()
        {
            return currentVersion;
        }

        /// <summary>
        /// Vehicles is cleared before loading, but Remarks is appended to, and Group is kept unless
        /// the header has a GROUP line.
        /// </summary>
        public void LoadFromFile(string FileName, ref s_VEHICLE_FILE vehicleFile)
        {
            string[] content = File.ReadAllLines(FileName, Encoding.Default);

            var Remarks = new List<string>(content.Where(x => x.StartsWith(remarkMarker)));
            // Only the two characters of the marker are removed; a '#' that follows belongs to the
            // remark.
            Remarks = Remarks.Where(x => x.StartsWith(remarkMarker)).Select(y => y.Substring(remarkMarker.Length)).ToList<string>();
            // The first remark starting with "VER" sets the version, and every remark starting
            // with it is dropped.
            if (Remarks.Any(x => x.StartsWith(versionMarker)))
            {
                // "VER1.2" becomes "1.2". The Version constructor throws if the rest does not
                // parse.
                vehicleFile.fileVersion = new Version(Remarks.Find(x => x.StartsWith(versionMarker)).Substring(versionMarker.Length));
                Remarks.RemoveAll(x => x.StartsWith(versionMarker));
            }
            else
                vehicleFile.fileVersion = new Version(1, 0);

            // Works like the version: the first GROUP remark sets the group ("##GROUPCars" gives
            // "Cars"), and every GROUP remark is dropped.
            if (Remarks.Any(x => x.StartsWith(groupMarker)))
            {
                vehicleFile.Group = Remarks.Find(x => x.StartsWith(groupMarker)).Substring(groupMarker.Length);
                Remarks.RemoveAll(x => x.StartsWith(groupMarker));
            }

            // The remaining remarks keep their file order, without the "##".
            vehicleFile.Remarks.AddRange(Remarks);

            // Rows are every line not starting with "##", in file order, wherever they stand among
            // the header lines.
            var data = content.Where(x => !x.StartsWith(remarkMarker)).ToArray();

            vehicleFile.Vehicles.Clear();

            foreach (string line in data)
            {

                if (string.IsNullOrEmpty(line)) continue;

                var rowData = line.Split(';');

                // Any other field count drops the row with no error, for example a row with a ';'
                // inside a field. In the file, HP and Fuel come before EngineDesc.
                if (rowData.Length == 15)
                {
                    s_VEHICLE tempVehicle = new s_VEHICLE();

                    tempVehicle.ID = rowData[0];
                    tempVehicle.Brand = rowData[1];
                    tempVehicle.Model = rowData[2];
                    tempVehicle.ModelDesc = rowData[3];
                    tempVehicle.Engine = rowData[4];
                    tempVehicle.HP = rowData[5];
                    tempVehicle.Fuel = rowData[6];
                    tempVehicle.EngineDesc = rowData[7];
                    tempVehicle.ECUModel = rowData[8];
                    tempVehicle.ECUVersion = rowData[9];
                    tempVehicle.Protocol = rowData[10];
                    tempVehicle.ProtocolID = rowData[11];
                    tempVehicle.Option = rowData[12];
                    tempVehicle.Manual = rowData[13];
                    tempVehicle.DBDiff = rowData[14];
                    vehicleFile.Vehicles.Add(tempVehicle);

                }

            }
        }

        public void SaveToFile(s_VEHICLE_FILE vehicleFile, string FileName)
        {
            List<string> data = new List<string>();

            // With version 1.0 the header starts "##VER1.0", which LoadFromFile turns back into
            // Version 1.0.
            data.Add(remarkMarker + versionMarker + currentVersion);
            data.Add(remarkMarker + groupMarker + vehicleFile.Group);
            foreach (string remark in vehicleFile.Remarks)
                data.Add(remarkMarker + remark);

            string row;
            foreach (s_VEHICLE vehicle in vehicleFile.Vehicles)
            {
                // Uses the same 15-field order LoadFromFile expects.
                row = string.Join(";", vehicle.ID, vehicle.Brand, vehicle.Model, vehicle.ModelDesc, vehicle.Engine, vehicle.HP, vehicle.Fuel, vehicle.EngineDesc, vehicle.ECUModel, vehicle.ECUVersion, vehicle.Protocol, vehicle.ProtocolID, vehicle.Option, vehicle.Manual, vehicle.DBDiff);
                data.Add(row);
            }

            // Written in the code page that LoadFromFile reads.
            File.WriteAllLines(FileName, data.ToArray(), Encoding.Default);
        }

        public void SaveToDAT(s_VEHICLE_FILE vehicleFile, string FileName, Version fileVersion)
        {
            List<string> data = new List<string>();

            string row;

            foreach (s_VEHICLE vehicle in vehicleFile.Vehicles)
            {
                // Only 13 fields: Manual and DBDiff are left out, so LoadFromFile would drop these
                // rows.
                row = string.Join(";", vehicle.ID, vehicle.Brand, vehicle.Model, vehicle.ModelDesc, vehicle.Engine, vehicle.HP, vehicle.Fuel, vehicle.EngineDesc, vehicle.ECUModel, vehicle.ECUVersion, vehicle.Protocol, vehicle.ProtocolID, vehicle.Option);
                data.Add(row);
            }

            // With no encoding given, File.WriteAllLines writes UTF-8 without a byte order mark.
            File.WriteAllLines(FileName, data.ToArray());
        }

    }

}
