using SelbeRio.Interface.Data;

namespace SelbeRio.Data
{
    /// <summary>
    /// Hands out the settings in use: the reference set with setSettingsReference, else the saved settings.
    /// </summary>
    public static class SettingsFactory
    {
        private static ISettings reference;

        public static ISettings Settings
        {
            get { return reference ?? SaveDataManager.getInstance(); }
        }

        public static void setSettingsReference(ISettings settings)
        {
            reference = settings;
        }
    }
}
