namespace SelbeRio.Interface.DRM.Code.IDProviders
{
    /// <summary>
    /// Kind of machine id, named to the activation server by APIAuthString.
    /// </summary>
    public class PlatformIDType
    {
        public static readonly PlatformIDType DEVICE_UNIQUE_ID = new PlatformIDType("DEVICE_UNIQUE_ID");

        public string APIAuthString { get; }

        private PlatformIDType(string apiAuthString)
        {
            APIAuthString = apiAuthString;
        }
    }
}
