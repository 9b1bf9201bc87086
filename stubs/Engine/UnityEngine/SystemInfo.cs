// Stand-in for UnityEngine.SystemInfo: device id hashed from /etc/machine-id or the machine name.
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier
        {
            get
            {
                string source = File.Exists("/etc/machine-id") ? File.ReadAllText("/etc/machine-id").Trim() : "";
                if (source.Length == 0)
                {
                    source = Environment.MachineName;
                }
                return Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(source))).ToLowerInvariant();
            }
        }
    }
}
