// Stand-in for UnityEngine.Networking.CertificateHandler: decides on https server certificates (the base rejects all).
namespace UnityEngine.Networking
{
    public class CertificateHandler
    {
        protected virtual bool ValidateCertificate(byte[] certificateData) => false;

        internal bool Validate(byte[] certificateData) => ValidateCertificate(certificateData);
    }
}
