using System.Security.Cryptography.X509Certificates;
using UnityEngine.Networking;

namespace SelbeRio.Data
{
    /// <summary>
    /// Gives web requests a certificate check that accepts a server certificate whose chain the system trusts.
    /// </summary>
    public static class CertHandlerManager
    {
        private class ChainCertificateHandler : CertificateHandler
        {
            protected override bool ValidateCertificate(byte[] certificateData)
            {
                using (X509Certificate2 certificate = X509CertificateLoader.LoadCertificate(certificateData))
                using (X509Chain chain = new X509Chain())
                {
                    return chain.Build(certificate);
                }
            }
        }

        public static void ApplyCertHandler(UnityWebRequest request)
        {
            request.certificateHandler = new ChainCertificateHandler();
        }
    }
}
