namespace PWGUser
{
    /// <summary>
    /// All members come from StaticGlobals; this class adds nothing of its own.
    /// </summary>
    public class TheApp : PWGGlobals.StaticGlobals
    {
        public TheApp() : base()
        {
            // Nothing to do
        }
    }//class TheApp
}
