/*
 * Desktop source of the machine id; the base RequestID calls ReadID once and caches the result.
 */
using UnityEngine;

namespace SelbeRio.Interface.DRM.Code.IDProviders
{
    /// <summary>
    /// Reads the engine's device id.
    /// </summary>
    public class DesktopIDProvider : IDProviderBase
    {
        /// <summary>
        /// Named to the activation server as "DEVICE_UNIQUE_ID".
        /// </summary>
        public override PlatformIDType GetIDType()
        {
            return PlatformIDType.DEVICE_UNIQUE_ID;
        }

        protected override string ReadID()
        {
            return SystemInfo.deviceUniqueIdentifier;
        }
    }
}
