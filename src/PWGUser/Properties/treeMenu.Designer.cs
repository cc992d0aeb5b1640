namespace PWGUser.Properties {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class treeMenu {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal treeMenu() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("PWGUser.Properties.treeMenu", typeof(treeMenu).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string IDS_DBDIFF {
            get {
                return ResourceManager.GetString("IDS_DBDIFF", resourceCulture);
            }
        }
        
        internal static string IDS_DEVICE {
            get {
                return ResourceManager.GetString("IDS_DEVICE", resourceCulture);
            }
        }
        
        internal static string IDS_DEVICE_SUMMARY {
            get {
                return ResourceManager.GetString("IDS_DEVICE_SUMMARY", resourceCulture);
            }
        }
        
        internal static string IDS_DOWNLOAD {
            get {
                return ResourceManager.GetString("IDS_DOWNLOAD", resourceCulture);
            }
        }
        
        internal static string IDS_DOWNLOAD_LOG {
            get {
                return ResourceManager.GetString("IDS_DOWNLOAD_LOG", resourceCulture);
            }
        }
        
        internal static string IDS_ERASE {
            get {
                return ResourceManager.GetString("IDS_ERASE", resourceCulture);
            }
        }
        
        internal static string IDS_UPGRADE {
            get {
                return ResourceManager.GetString("IDS_UPGRADE", resourceCulture);
            }
        }
        
        internal static string IDS_UPLOAD {
            get {
                return ResourceManager.GetString("IDS_UPLOAD", resourceCulture);
            }
        }
        
        internal static string IDS_VEHICLES {
            get {
                return ResourceManager.GetString("IDS_VEHICLES", resourceCulture);
            }
        }
        
        internal static string IDS_VEHICLES_BIKES {
            get {
                return ResourceManager.GetString("IDS_VEHICLES_BIKES", resourceCulture);
            }
        }
        
        internal static string IDS_VEHICLES_CARS {
            get {
                return ResourceManager.GetString("IDS_VEHICLES_CARS", resourceCulture);
            }
        }
        
        internal static string IDS_VEHICLES_PLANES {
            get {
                return ResourceManager.GetString("IDS_VEHICLES_PLANES", resourceCulture);
            }
        }
        
        internal static string IDS_VEHICLES_TRACTORS {
            get {
                return ResourceManager.GetString("IDS_VEHICLES_TRACTORS", resourceCulture);
            }
        }
        
        internal static string IDS_VEHICLES_TRUCKS {
            get {
                return ResourceManager.GetString("IDS_VEHICLES_TRUCKS", resourceCulture);
            }
        }
        
        internal static string IDS_VEHICLES_BOATS {
            get {
                return ResourceManager.GetString("IDS_VEHICLES_BOATS", resourceCulture);
            }
        }
    }
}
