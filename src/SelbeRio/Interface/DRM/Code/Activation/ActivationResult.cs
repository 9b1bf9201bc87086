using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using SelbeRio.Data;

namespace SelbeRio.Interface.DRM.Code.Activation
{
    /// <summary>
    /// The activation server's answer, as JSON with the fields below, e.g. a refused key:
    /// {"activated":false,"error":true,"metadata":"AUTH_FAIL_0","key":"","auth":"","activationID":0,"expires":"","signature":""}.
    /// The signature is Crypto.SignActivation over key|auth|activationID|activated|error|metadata|expires
    /// (booleans as true/false) with ProductConfig ACTIVATION_SECRET.
    /// </summary>
    [Serializable]
    public class ActivationResult
    {
        private const string FILE_NAME = "activation.json";

        [SerializeField] private bool activated;
        [SerializeField] private bool error;
        [SerializeField] private string metadata = "";
        [SerializeField] private string key = "";
        [SerializeField] private string auth = "";
        [SerializeField] private int activationID;
        [SerializeField] private string expires = "";
        [SerializeField] private string signature = "";

        private ActivationResult() { }

        public bool Activated { get { return activated; } }
        public bool Error { get { return error; } }
        public string Key { get { return key; } }
        public int ActivationID { get { return activationID; } }

        public ActivationResultMetadata Metadata
        {
            get { return (ActivationResultMetadata)Enum.Parse(typeof(ActivationResultMetadata), metadata); }
        }

        public string AuthString
        {
            get { return auth; }
            set { auth = value; }
        }

        private static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, FILE_NAME); }
        }

        /// <summary>
        /// A local result, made on this machine when no usable answer came; it is never activated.
        /// </summary>
        public static ActivationResult CreateNew(bool error, ActivationResultMetadata metadata)
        {
            return new ActivationResult { error = error, metadata = metadata.ToString() };
        }

        public static ActivationResult Parse(string json)
        {
            return JsonUtility.FromJson<ActivationResult>(json);
        }

        /// <summary>
        /// True when signature is the server's signature of the current fields.
        /// </summary>
        public bool Verify()
        {
            string data = string.Join("|", key, auth, activationID.ToString(CultureInfo.InvariantCulture),
                activated ? "true" : "false", error ? "true" : "false", metadata, expires);
            return signature == new Crypto().SignActivation(data, ProductConfig.getInstance().ACTIVATION_SECRET);
        }

        /// <summary>
        /// True past the expiry date, and when there is none.
        /// </summary>
        public bool IsExpired()
        {
            DateTime until;
            return !DateTime.TryParse(expires, CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal, out until)
                || until < DateTime.UtcNow;
        }

        public void Save()
        {
            File.WriteAllText(FilePath, JsonUtility.ToJson(this));
        }

        /// <summary>
        /// The saved result, or a local NO_DATA_LOCAL error when none is saved.
        /// </summary>
        public static ActivationResult ReadFromFile()
        {
            if (!File.Exists(FilePath))
            {
                return CreateNew(true, ActivationResultMetadata.NO_DATA_LOCAL);
            }
            return Parse(File.ReadAllText(FilePath));
        }

        public override string ToString()
        {
            return string.Format("Activated: {0}, Error: {1}, Metadata: {2}, ActivationID: {3}, Expires: {4}",
                activated, error, metadata, activationID, expires);
        }
    }
}
