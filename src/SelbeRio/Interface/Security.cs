namespace SelbeRio.Interface
{
    /// <summary>
    /// The menu's licence gate: it passes once the DRM scene has run with a usable licence backend.
    /// </summary>
    public static class Security
    {
        public static bool alreadyChecked { get; private set; }

        public static bool checkSecurity()
        {
            if (DRM.DRM.UsedBackend("CodeDRMBackend"))
            {
                alreadyChecked = true;
            }
            return alreadyChecked;
        }
    }
}
