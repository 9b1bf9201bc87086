/*
 * Holds the fields of one activation or verification request and turns them into signed form data.
 * The factory methods set the request type, which chooses the endpoint, the order in which fields
 * are signed, and the set of fields posted. The constructor draws a random nonce once, so every
 * form built from one instance carries the same nonce. Signing joins the chosen fields and passes
 * them with the configured activation secret to Crypto.SignActivation.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;
using SelbeRio.Data;
using SelbeRio.Interface.DRM.Code.IDProviders;

namespace SelbeRio.Interface.DRM.Code.Activation
{
    class ActivatorRequestData
    {
        public string Key;
        public string Auth;
        public string AuthType;
        public string PackageName;
        public int ActivationID;

        /// <summary>
        /// Relative path that Activator appends to its base URL.
        /// </summary>
        public string EndPoint => RequestType == ActivatorRequestType.Activate ? "/Activate" : "/VerifyActivation";
        /// <summary>
        /// Set only in the constructor, so it stays fixed for the life of the instance.
        /// </summary>
        public string NOnce { get;  }

        /// <summary>
        /// Overwritten each time a form body is built.
        /// </summary>
        public string LastSignature { get; private set; }

        public ActivatorRequestType RequestType { get; private set; }

        private ActivatorRequestData()
        {
            // Masking with int.MaxValue clears the sign bit, so the nonce is 0 to 2147483647; for
            // example, bytes that read as -5 (0xFFFFFFFB) give 2147483643.
            var nonceBytes = new byte[4];
            using (var rng = RandomNumberGenerator.Create())
                rng.GetBytes(nonceBytes);
            NOnce = (BitConverter.ToInt32(nonceBytes, 0) & int.MaxValue).ToString();
        }


        public static ActivatorRequestData CreateActivatationRequest(string key, string auth, PlatformIDType authType, string packageName)
        {
            return new ActivatorRequestData
            {
                Key = key,
                Auth = auth,
                PackageName = packageName,
                RequestType = ActivatorRequestType.Activate,
                AuthType = authType.APIAuthString
            };
        }

        /// <summary>
        /// Key is left null here, and ActivationID keeps its default of 0 in activation requests.
        /// </summary>
        public static ActivatorRequestData CreateVerificationRequest(string auth, PlatformIDType authType, string packageName, int activationID)
        {
            return new ActivatorRequestData
            {
                Auth = auth,
                PackageName = packageName,
                ActivationID = activationID,
                RequestType = ActivatorRequestType.Verify,
                AuthType = authType.APIAuthString
            };
        }

        /// <summary>
        /// HttpContent version of the form, which Activator uses only for verbose logging; both
        /// this and GetWWWFormPostData compute the signature again.
        /// </summary>
        public FormUrlEncodedContent GetPostData()
        {
            if (RequestType == ActivatorRequestType.Activate)
                return GetActivationPostData();
            else
                return GetVerifyPostData();
        }

        /// <summary>
        /// Copies the same pairs into a UnityEngine WWWForm, which is what Activator actually
        /// posts.
        /// </summary>
        public WWWForm GetWWWFormPostData()
        {
            KeyValuePair<string, string>[] pairs;
            if (RequestType == ActivatorRequestType.Activate)
                pairs = GetActivationPostDataPair();
            else
                pairs = GetVerifyPostDataPair();

            var form = new WWWForm();
            foreach(var pair in pairs)
            {
                form.AddField(pair.Key, pair.Value);
            }
            return form;
        }

        private FormUrlEncodedContent GetActivationPostData()
        {
            return new FormUrlEncodedContent(GetActivationPostDataPair());
        }

        private FormUrlEncodedContent GetVerifyPostData()
        {
            return new FormUrlEncodedContent(GetVerifyPostDataPair());
        }

        private KeyValuePair<string, string>[] GetVerifyPostDataPair()
        {
            // The guard throws if the instance was built for the other request type.
            if(RequestType != ActivatorRequestType.Verify)
                throw new Exception("Called wrong function for current request type");
            // The signed order (package, authType, auth, nonce, activationID) differs from the
            // posted field order, so the receiver must join the fields in this signed order to
            // check the signature.
            var sig = Sign(new[] { PackageName, AuthType, Auth, NOnce, ActivationID.ToString() });
            LastSignature = sig;
            return new[]{
                new KeyValuePair<string, string>("auth", Auth),
                new KeyValuePair<string, string>("authType", AuthType),
                new KeyValuePair<string, string>("package", PackageName),
                new KeyValuePair<string, string>("activationID", ActivationID.ToString()),
                new KeyValuePair<string, string>("nonce", NOnce),
                new KeyValuePair<string, string>("signature", sig)
            };
        }

        private KeyValuePair<string, string>[] GetActivationPostDataPair()
        {
            if (RequestType != ActivatorRequestType.Activate)
                throw new Exception("Called wrong function for current request type");
            // Activation signs key, auth, package, authType and nonce, in that order.
            var sig = Sign(new[] { Key, Auth, PackageName, AuthType, NOnce });
            LastSignature = sig;
            return new[] {
                new KeyValuePair<string,string>("key", Key),
                new KeyValuePair<string,string>("auth", Auth),
                new KeyValuePair<string,string>("authType", AuthType),
                new KeyValuePair<string,string>("package", PackageName),
                new KeyValuePair<string,string>("nonce", NOnce),
                new KeyValuePair<string,string>("signature", sig)
                };
        }

        private string Sign(string[] elements)
        {
            var cr = new Crypto();

            // Joined with no separator; for example, {"ab", "c1", "7"} becomes "abc17".
            var concatData = string.Join("", elements);
            return cr.SignActivation(concatData, ProductConfig.getInstance().ACTIVATION_SECRET);
        }

        /// <summary>
        /// Shows only the type and nonce, not the key or auth values.
        /// </summary>
        public override string ToString()
        {
            if (RequestType == ActivatorRequestType.Activate)
                return $"Activate - NOnce: {NOnce}";
            else
                return $"Verify - NOnce: {NOnce}";
        }
    }
}
