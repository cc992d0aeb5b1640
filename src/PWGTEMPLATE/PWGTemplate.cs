/*
 * Reads and writes device templates as XML and answers questions about them. LoadFromXML fills an
 * s_TEMPLATE from a file of any supported version, falling back to the places where older versions
 * kept the version, group, graphics and vehicles nodes. SaveToXML always writes the current layout
 * and version. The lookup methods search either the template's language list or the built-in
 * Languages table by ID, and they return the struct default when nothing matches. TemplateInfo
 * needs the translation library from SetTranslate first.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.IO;

namespace PWGTEMPLATE
{
    /// <summary>
    /// A template as held in memory; LoadFromXML fills it and SaveToXML writes it back. From 1.20
    /// on, vehicles are named by VehiclesFileName, while templates older than 1.20, other than
    /// 1.10, list brands in VehicleList.
    /// </summary>
    public struct s_TEMPLATE
    {
        public string Version; 
        public string FileName;
        public string DeviceName;
        public string VehicleGroup;
        public string GraphicsFileName;
        public List<s_TEMPLATE_LANGUAGE> LanguageList;
        public List<s_TEMPLATE_VEHICLE> VehicleList;
        public string VehiclesFileName;
        public string Remarks;

        /// <summary>
        /// The argument is not used; this constructor sets every string to empty and creates both
        /// lists, which the default struct value leaves null.
        /// </summary>
        public s_TEMPLATE(string dummy)
        {
            Version = "";
            FileName = "";
            DeviceName = "";
            VehicleGroup = "";
            GraphicsFileName = "";
            LanguageList = new List<s_TEMPLATE_LANGUAGE>();
            VehicleList = new List<s_TEMPLATE_VEHICLE>();
            VehiclesFileName = "";
            Remarks = "";
        }
    }

    /// <summary>
    /// One language of a template, stored as the attributes of a Language element; Startup is
    /// written as YES or NO.
    /// </summary>
    public struct s_TEMPLATE_LANGUAGE
    {
        public string ID; 
        public string FileName;     
        public bool Startup;      
        public string Remarks;      
        public string DlfileName;

        public s_TEMPLATE_LANGUAGE(string ID, bool Startup)
        {
            this.ID = ID;
            this.FileName = "";
            this.Startup = Startup;
            this.Remarks = "";
            this.DlfileName = "";
        }
    }

    public struct s_TEMPLATE_VEHICLE
    {
        public string Brand;
        public s_TEMPLATE_VEHICLE(string Brand)
        {
            this.Brand = Brand;
        }
    }

    /// <summary>
    /// One row of the built-in language table. GetSoftwareDesc, GetDeviceDesc and
    /// GetDefaultExtension search by KEY and return LanguageName, DeviceLanguageName and
    /// DeviceExtension.
    /// </summary>
    public struct s_TRANSLATE
    {
        public string KEY;
        public string LanguageName;
        public string DeviceLanguageName;
        public string DeviceExtension;

        public s_TRANSLATE(string KEY, string LanguageName, string DeviceLanguageName,string DeviceExtension)
        {
            this.KEY = KEY;
            this.LanguageName = LanguageName;
            this.DeviceLanguageName = DeviceLanguageName;
            this.DeviceExtension = DeviceExtension;
        }
    }

    public class PWGTemplate
    {

        public const string DefaultTemplateExtension = ".TPL";
        public const string DefaultGraphicsExtension = ".GPH";
        public const string DefaultLanguageExtension = ".LNG";
        public const string DefaultDatalogginExtension = ".DLG";
        public const string DefaultSlaveFilter = "Template files (*.SLT)|*.SLT";
        public const string DefaultSlaveExtension = ".SLT";

        public const string SlaveTemplatePassword = "SLAVE_TEMPLATE_PASSWORD";

        public const string DTCars = "DefaultTemplateCar";
        public const string DTBike = "DefaultTemplateBike";
        public const string DTTractor = "DefaultTemplateTractor";
        public const string DTBoat = "DefaultTemplateBoat";
        public const string DICars = "DefaultCars";
        public const string DIBike = "DefaultBike";
        public const string DITractor = "DefaultTractors";
        public const string DIBoat = "DefaultBoat";

        public string DefaultLanguageFileName = "LANG";
        public string DefaultDataloggingLanguage = "DLOG";
        /// <summary>
        /// DefaultTemplates and DefaultImages list their names in the same order (car, bike,
        /// tractor, boat), so one index picks a matching pair.
        /// </summary>
        public string[] DefaultTemplates = new string[] {DTCars,DTBike,DTTractor,DTBoat};
        public string[] DefaultImages = new string[] {DICars,DIBike,DITractor,DIBoat};
        public List<s_TRANSLATE> Languages = new List<s_TRANSLATE>();

        /// <summary>
        /// SaveToXML always writes this, whatever version the template was loaded with.
        /// </summary>
        const string CurrentVersion = "1.40"; 

        /// <summary>
        /// Only SetTranslate sets this, and TemplateInfo reads it, so SetTranslate must be called
        /// first.
        /// </summary>
        TRANSLATE.Translate LOC;

        public PWGTemplate()
        {
            Languages.Add(new s_TRANSLATE("ENU", "English (USA)","English", "EN"));
            Languages.Add(new s_TRANSLATE("ITA", "Italiano","Italiano", "IT"));
            Languages.Add(new s_TRANSLATE("DEU", "Deutsch","Deutsch", "DE"));
        }

        public string GetCurrentVersion()
        {
            return CurrentVersion;
        }

        public void SetTranslate(TRANSLATE.Translate LOC)
        {
            this.LOC = LOC;
        }

        /// <summary>
        /// Each field is copied and the copy gets new lists holding the same elements, so adding or
        /// removing languages or vehicles on the copy leaves the original's lists as they were.
        /// </summary>
        public s_TEMPLATE Clone(s_TEMPLATE Original)
        {
            s_TEMPLATE tp = new s_TEMPLATE();
            tp.Version = Original.Version;
            tp.FileName = Original.FileName;
            tp.DeviceName = Original.DeviceName;
            tp.VehicleGroup = Original.VehicleGroup;
            tp.GraphicsFileName = Original.GraphicsFileName;
            tp.LanguageList = new List<s_TEMPLATE_LANGUAGE>(Original.LanguageList);
            tp.VehicleList = new List<s_TEMPLATE_VEHICLE>(Original.VehicleList);
            tp.VehiclesFileName = Original.VehiclesFileName;
            tp.Remarks = Original.Remarks;

            return tp;
        }


        /// <summary>
        /// Returns 0 on success. Returns 1 when the group, device name or graphics file name is
        /// empty or no language is found, and Data keeps what was filled so far. Languages and
        /// vehicles are appended, so Data needs its lists created, as the s_TEMPLATE(string)
        /// constructor does.
        /// </summary>
        public int LoadFromXML(string FileName, ref s_TEMPLATE Data)
        {
            XmlNode Version;
            XmlNode Group;
            XmlNode Device;
            XmlNode Graphics;
            XmlNode Languages;
            XmlNode Vehicles;
            XmlNode Remarks;        

            XmlDocument doc = new XmlDocument();
            // With no resolver, external DTDs and entities named in the file are not fetched.
            doc.XmlResolver = null;
            doc.Load(FileName);

            // Only the bare name is kept: "T\CAR.TPL" gives "CAR".
            Data.FileName = Path.GetFileNameWithoutExtension(FileName);
            Version = doc.SelectSingleNode("/Template/Version");
            // Older templates keep Version, Group and Graphics under Device; the root position is
            // tried first.
            if (Version == null) Version = doc.SelectSingleNode("/Template/Device/Version");
            Group = doc.SelectSingleNode("/Template/Group");
            if (Group == null) Group = doc.SelectSingleNode("/Template/Device/Group");
            Device = doc.SelectSingleNode("/Template/Device");
            Graphics = doc.SelectSingleNode("/Template/Graphics");
            if (Graphics == null) Graphics = doc.SelectSingleNode("/Template/Device/Graphics");
            Languages = doc.SelectSingleNode("/Template/Languages");
            Vehicles = doc.SelectSingleNode("/Template/Vehicles");
            Remarks = doc.SelectSingleNode("/Template/Remarks");

            // A missing or empty Version counts as 1.00.
            if (Version == null)
            {
                Data.Version = "1.00";
            }
            else
            {
                if (!string.IsNullOrEmpty(Version.InnerText)) Data.Version = Version.InnerText; 
                else Data.Version = "1.00"; 
            }

            Data.VehicleGroup = Group.InnerText;
            if (string.IsNullOrEmpty(Data.VehicleGroup)) return 1;

            Data.DeviceName = Device.SelectSingleNode("Name").InnerText;
            if (string.IsNullOrEmpty(Data.DeviceName)) return 1;

            // Versions are compared as strings, ignoring case. "1.10" sorts before "1.20", so its
            // graphics file is the text of Device/Graphics, while "1.20" and later read
            // Graphics/FileName.
            if (string.Compare(Data.Version, "1.20", true) < 0) Data.GraphicsFileName = Device.SelectSingleNode("Graphics").InnerText;
            else Data.GraphicsFileName = Graphics.SelectSingleNode("FileName").InnerText;
            if (string.IsNullOrEmpty(Data.GraphicsFileName)) return 1;

            XmlNodeList buf;
            buf = Languages.SelectNodes("Language");
            s_TEMPLATE_LANGUAGE TempLang;
            foreach (XmlNode temp in buf)
            {
                TempLang = new s_TEMPLATE_LANGUAGE();
                TempLang.ID = temp.Attributes.GetNamedItem("id").Value;
                TempLang.FileName = temp.Attributes.GetNamedItem("file").Value;
                // Only the exact text YES sets Startup; any other value, including yes, gives
                // false.
                TempLang.Startup = (temp.Attributes.GetNamedItem("startup").Value == "YES" ? true : false);
                TempLang.Remarks = temp.Attributes.GetNamedItem("remarks").Value;
                // The dlfile attribute is read only for versions sorting after "1.20", such as
                // "1.40"; for "1.20" and earlier, DlfileName stays null.
                if (string.Compare(Data.Version, "1.20", true) > 0)
                {
                    TempLang.DlfileName = temp.Attributes.GetNamedItem("dlfile").Value;
                }
                Data.LanguageList.Add(TempLang);
            }
            if (Data.LanguageList.Count == 0) return 1;

            // From 1.20 on, a Vehicles/FileName element is preferred; without one, the file
            // attribute of the first Vehicle is used, which is the form SaveToXML writes.
            if (!(string.Compare(Data.Version, "1.20", true) < 0))
            {
                XmlNode fl;
                fl = Vehicles.SelectSingleNode("FileName");
                Data.VehiclesFileName = (fl != null ? Vehicles.SelectSingleNode("FileName").InnerText : Vehicles.SelectNodes("Vehicle")[0].Attributes.GetNamedItem("file").Value);
            }
            else
            {
                XmlNodeList vehstemp;

                vehstemp = Vehicles.SelectNodes("Vehicle");

                // Exactly "1.10" names a vehicles file on its first Vehicle; other older versions
                // add each Vehicle's id as a brand.
                if (Data.Version == "1.10")
                {
                    Data.VehiclesFileName = vehstemp[0].Attributes.GetNamedItem("file").Value;
                }
                else
                {
                    s_TEMPLATE_VEHICLE TempVeh;
                    foreach (XmlNode temp in vehstemp)
                    {
                        TempVeh = new s_TEMPLATE_VEHICLE();
                        TempVeh.Brand = temp.Attributes.GetNamedItem("id").Value;
                        Data.VehicleList.Add(TempVeh);
                    }
                }
            }
            Data.Remarks = Remarks.InnerText;

            return 0;
        }

        /// <summary>
        /// Writes the current layout whatever Data.Version holds. Version is CurrentVersion, Group
        /// and Graphics sit at the root, every language gets a dlfile attribute, and the vehicles
        /// file goes in the file attribute of a single Vehicle element. An existing file is
        /// overwritten.
        /// </summary>
        public void SaveToXML(s_TEMPLATE Data, string FileName)
        {
            XmlDocument doc = new XmlDocument();
            XmlDeclaration dec = doc.CreateXmlDeclaration("1.0", Encoding.UTF8.WebName, null);
            doc.AppendChild(dec);

            XmlElement NodeRoot = doc.CreateElement("Template");
            doc.AppendChild(NodeRoot);
            XmlElement NodeVersion = doc.CreateElement("Version");
            NodeVersion.InnerText = CurrentVersion;
            NodeRoot.AppendChild(NodeVersion);
            XmlElement NodeGroup = doc.CreateElement("Group");
            NodeGroup.InnerText = Data.VehicleGroup.ToString();
            NodeRoot.AppendChild(NodeGroup);

            XmlElement NodeDevice = doc.CreateElement("Device");
            NodeRoot.AppendChild(NodeDevice);
            XmlElement NodeName = doc.CreateElement("Name");
            NodeName.InnerText = Data.DeviceName;
            NodeDevice.AppendChild(NodeName);

            XmlElement NodeGraphics = doc.CreateElement("Graphics");
            NodeRoot.AppendChild(NodeGraphics);
            XmlElement NodeGFileName = doc.CreateElement("FileName");
            NodeGFileName.InnerText = Data.GraphicsFileName;
            NodeGraphics.AppendChild(NodeGFileName);

            XmlElement NodeList = doc.CreateElement("Languages");
            NodeRoot.AppendChild(NodeList);
            XmlElement Node;

            foreach (s_TEMPLATE_LANGUAGE Temp in Data.LanguageList)
            {
                Node = doc.CreateElement("Language");
                Node.SetAttribute("id", Temp.ID);
                Node.SetAttribute("file", Temp.FileName);
                Node.SetAttribute("startup", Temp.Startup ? "YES" : "NO");
                Node.SetAttribute("remarks", Temp.Remarks);
                Node.SetAttribute("dlfile", Temp.DlfileName);
                NodeList.AppendChild(Node);
            }

            XmlElement NodeVehicles = doc.CreateElement("Vehicles");
            NodeRoot.AppendChild(NodeVehicles);
            XmlElement NodeVFName = doc.CreateElement("Vehicle");
            NodeVFName.SetAttribute("file", Data.VehiclesFileName);
            NodeVehicles.AppendChild(NodeVFName);

            XmlElement NodeRemarks = doc.CreateElement("Remarks");
            NodeRoot.AppendChild(NodeRemarks);
            NodeRemarks.InnerText = Data.Remarks;

            doc.Save(FileName);

        }

        /// <summary>
        /// List.Find returns a default struct with a null ID when no language matches, so an absent
        /// ID gives false.
        /// </summary>
        public bool IsLanguagePresent(string langID, s_TEMPLATE Data)
        {
            s_TEMPLATE_LANGUAGE temp;

            temp = Data.LanguageList.Find(x => x.ID == langID);
            return !string.IsNullOrEmpty(temp.ID);

        }

        /// <summary>
        /// Like the getters below, this returns the field's default (null or false) when langID is
        /// not in the list.
        /// </summary>
        public string GetLanguageFileName(string langID, s_TEMPLATE Data)
        {
            s_TEMPLATE_LANGUAGE temp;
            temp = Data.LanguageList.Find(x => x.ID == langID);
            return temp.FileName;
        }

        public string GetDataloggingFileName(string langID, s_TEMPLATE Data)
        {
            s_TEMPLATE_LANGUAGE temp;
            temp = Data.LanguageList.Find(x => x.ID == langID);
            return temp.DlfileName;
        }

        public bool IsLanguageStartup(string langID, s_TEMPLATE Data)
        {
            s_TEMPLATE_LANGUAGE temp;
            temp = Data.LanguageList.Find(x => x.ID == langID);
            return temp.Startup;
        }

        public string GetRemarks(string langID, s_TEMPLATE Data)
        {
            s_TEMPLATE_LANGUAGE temp;
            temp = Data.LanguageList.Find(x => x.ID == langID);
            return temp.Remarks;
        }

        public string GetVersion(s_TEMPLATE Data)
        {
            return Data.Version;
        }

        /// <summary>
        /// Builds three lines, each a translated label, ": " and a value, for the name, device and
        /// group.
        /// </summary>
        public string TemplateInfo(s_TEMPLATE Data)
        {
            string strInfo = LOC.GetString("IDS_NAME") + ": " + Path.GetFileNameWithoutExtension(Data.FileName) + System.Environment.NewLine +
                             LOC.GetString("IDS_DEVICE") + ": " + Data.DeviceName + System.Environment.NewLine +
                              LOC.GetString("IDS_GROUP") + ": " + Data.VehicleGroup;
            return strInfo;
        }

        /// <summary>
        /// One line per template language, in list order: its device language name, plus "*" when
        /// the language has a file name, so ENU with a file gives "English*". An ID missing from
        /// Languages adds nothing before the mark.
        /// </summary>
        public string LanguageInfo(s_TEMPLATE Data)
        {
            string strInfo = "";
            foreach (s_TEMPLATE_LANGUAGE item in Data.LanguageList)
            {
                strInfo += GetDeviceDesc(item.ID);
                if (!string.IsNullOrEmpty(item.FileName)) strInfo += "*";
                strInfo += System.Environment.NewLine;
            }
            return strInfo;
        }
                

        /// <summary>
        /// An unknown ID yields null, the field of the default struct that Find returns. "ITA"
        /// gives "Italiano" here and "IT" from GetDefaultExtension.
        /// </summary>
        public string GetSoftwareDesc(string ID)
        {
            return Languages.Find(x => x.KEY == ID).LanguageName;
        }

        public string GetDeviceDesc(string ID)
        {
            return Languages.Find(x => x.KEY == ID).DeviceLanguageName;
        }

        public string GetDefaultExtension(string ID)
        {
            return Languages.Find(x => x.KEY == ID).DeviceExtension;
        }

       
    }
}
