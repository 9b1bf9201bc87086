namespace SelbeRio.Interface.DRM.Code.IDProviders
{
    public static class IDProviderFactory
    {
        private static IDProviderBase provider;

        /// <summary>
        /// One provider is shared by the DRM backend and every Activator.
        /// </summary>
        public static IDProviderBase GetProvider()
        {
            if (provider == null)
            {
                provider = new DesktopIDProvider();
            }
            return provider;
        }
    }
}
