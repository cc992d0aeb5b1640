/*
 * Pairs a language ID with a suffix; the struct only stores the two strings its constructor
 * receives.
 */
using TRANSLATE;
using System.Security.AccessControl;
using System.Security.Principal;
using PWGTEMPLATE;
using PWGVEHICLELIST;

namespace AvailableVehiclesForm
{
    public struct LANGS
    {
        public string ID;
        public string SUFFIX;
        public LANGS(string ID, string SUFFIX)
        {
            this.ID = ID;
            this.SUFFIX = SUFFIX;
        }
    }
}
