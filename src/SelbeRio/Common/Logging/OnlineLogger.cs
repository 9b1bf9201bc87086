/*
 * Collects log entries and uploads them in batches to a remote logging service. Awake gets or
 * creates a per-install UUID in PlayerPrefs and, unless an opt-out file exists, asks the server
 * whether logging is on. Only after a positive answer does SendData drain the queue every second
 * until the application quits. Log and LogException queue entries through WriteLog and echo the
 * message to the Unity console by level, whether or not sending is active. Each batch is
 * JSON-serialized, passed through Crypto.DRMEncrypt, signed and posted.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Security.Cryptography;
using UnityEngine;
using UnityEngine.Networking;
using System.IO;
using SelbeRio.Data;
using SelbeRio.Interface;

namespace SelbeRio.Common.Logging
{
    public class OnlineLogger : MonoBehaviour
    {
        private const string SIGNATURE_SECRET = "YOUR_SIGNATURE_SECRET";

        private static OnlineLogger _Instance;

        public static OnlineLogger Instance
        {
            get
            {
                if (_Instance == null) Debug.LogError("Call Init first!");
                return _Instance;
            }
        }

        public static readonly string[] DRM_TAG = { "DRM" };

        public static readonly string[] FILE_TAG = { "SAVE_FILE" };

        /// <summary>
        /// Queue of entries waiting for the next send. WriteLog appends to it and Send drains it,
        /// both under a lock on the list.
        /// </summary>
        private List<LogData> Unsent = new List<LogData>();
        private readonly Crypto Crypto = new Crypto();

        private static GameObject Host;

        private string UUID;
        private string ProductID;

        private bool IsQuitting;

        private bool CanSend;

        /// <summary>
        /// The attribute makes Unity call Init before the first scene loads, creating one hidden,
        /// persistent host object that carries the component; a second call does nothing.
        /// </summary>
        [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
        public static void Init()
        {
            if (_Instance == null)
            {
                Host = new GameObject("OnlineLogger");
                DontDestroyOnLoad(Host);
                Host.hideFlags = HideFlags.HideAndDontSave;
                _Instance = Host.AddComponent<OnlineLogger>();
            }
        }

        public enum LogLevel
        {
            EMERGENCY,
            ALERT,
            CRITICAL,
            ERROR,
            WARNING,
            NOTICE,
            INFO,
            DEBUG
        }

        [Serializable]
        private class LogDataContainer
        {
            public LogData[] logs;

            public LogDataContainer(LogData[] logs)
            {
                this.logs = logs;
            }
        }

        [Serializable]
        struct LogData
        {
            public string uuid;
            public string productID;

            public string message;
            public string[] tags;
            public LogLevel level;

            public string stackTrace;

            public int timestamp;

            public string NOnce;
        }

        void Awake()
        {
            // The stored value has the form "productId,uuid", so the UUID is read back as element
            // 1 and stays the same across runs.
            if (!PlayerPrefs.HasKey("OnlineLogger"))
            {
                UUID = Guid.NewGuid().ToString();
                PlayerPrefs.SetString("OnlineLogger", ProductConfig.getInstance().PRODUCT_ID + "," + UUID);
            }
            else
            {
                UUID = PlayerPrefs.GetString("OnlineLogger").Split(',')[1];
            }
            ProductID = ProductConfig.getInstance().PRODUCT_ID;

            // When this file exists in the application data folder, neither the server check nor
            // the sending loop is ever started.
            if (File.Exists(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "EDU_DISABLE_LOGGING")))
            {
                return;
            }

            StartCoroutine(CheckCanSend());

            Application.quitting += AppIsQuittting;
        }

        private IEnumerator CheckCanSend()
        {
            using var www = UnityWebRequest.Get("https://logging.example/uploads/LOGGER");
            CertHandlerManager.ApplyCertHandler(www);
            yield return www.SendWebRequest();

            // Sending is turned on only when the request succeeds and the trimmed body is exactly
            // "1"; in every other case CanSend stays false.
            if (www.result == UnityWebRequest.Result.Success)
                if (www.downloadHandler.text.Trim() == "1")
                {
                    Debug.Log("Start online logging");
                    CanSend = true;
                    StartCoroutine(SendData());
                }
            if (!CanSend)
            {
                Debug.Log("Online logging is disabled");
            }
        }

        private void AppIsQuittting()
        {
            IsQuitting = true;
        }

        private IEnumerator SendData()
        {
            while (!IsQuitting)
            {
                // Yielding the inner routine waits for its request to finish before the one-second
                // pause, so uploads never overlap.
                yield return Send();
                yield return new WaitForSeconds(1.0f);
            }
        }

        private IEnumerator Send()
        {
            if (!CanSend) yield return null;

            LogData[] batch = null;

            // Copying and clearing inside one lock means an entry added by WriteLog goes either
            // into this batch or the next one.
            lock (Unsent)
            {
                if (Unsent.Count > 0)
                {
                    batch = Unsent.ToArray();
                    Unsent.Clear();
                }
            }

            if (batch != null && batch.Length > 0)
            {
                // Package and encrypt the data
                var package = JsonUtility.ToJson(new LogDataContainer(batch));

                package = Crypto.DRMEncrypt(package);
                
                var signature = Crypto.SignActivation(package, SIGNATURE_SECRET);

                // The body is the URL-escaped package and its signature joined by a semicolon,
                // sent as ASCII text.
                var payload = $"{Uri.EscapeDataString(package)};{signature}";

                using (var request = new UnityWebRequest("https://api.logging.example/Logging/WriteLog", "POST"))
                {
                    CertHandlerManager.ApplyCertHandler(request);
                    request.uploadHandler = new UploadHandlerRaw(Encoding.ASCII.GetBytes(payload));
                    request.SetRequestHeader("Content-Type", "text/plain");
                    yield return request.SendWebRequest();
                }
            }
        }

        private void WriteLog(string message, string[] tags, LogLevel level, string stackTrace)
        {
            // The nonce masks off the sign bit of a random 32-bit integer and takes it modulo
            // Int32.MaxValue, giving a decimal string from 0 to 2147483646.
            var nonceBytes = new byte[4];
            using (var rng = RandomNumberGenerator.Create())
            {
                rng.GetBytes(nonceBytes);
            }

            // The timestamp is whole seconds since the Unix epoch in UTC, truncated to int.
            var data = new LogData()
            {
                uuid = UUID,
                productID = ProductID,

                message = message,
                tags = tags,
                level = level,
                stackTrace = stackTrace,

                timestamp = (int)(DateTime.UtcNow.Subtract(new DateTime(1970, 1, 1))).TotalSeconds,

                NOnce = ((BitConverter.ToInt32(nonceBytes, 0) & Int32.MaxValue) % Int32.MaxValue).ToString()
            };

            lock (Unsent)
            {
                Unsent.Add(data);
            }
        }

        public static void Log(string message, string[] tags = null, LogLevel level = LogLevel.INFO, string stackTrace = null)
        {
            if (stackTrace == null)
                // Pass three, because we want to remove these frames from the stack trace
                stackTrace = GetFilteredStackTrace(3);

            Instance.WriteLog(message, tags, level, stackTrace);

            // Lower enum values are more severe. EMERGENCY through ERROR go to Debug.LogError,
            // WARNING goes to Debug.LogWarning, and NOTICE, INFO and DEBUG go to Debug.Log.
            if (level == LogLevel.WARNING)
            {
                Debug.LogWarning(message);
            }
            else if (level < LogLevel.WARNING)
            {
                Debug.LogError(message);
            }
            else
            {
                Debug.Log(message);
            }
        }

        public static void LogException(Exception ex, string[] tags = null, LogLevel level = LogLevel.ERROR)
        {
            // Null tags become an empty array, and the exception's own trace is passed. If that
            // trace is null, as for an exception never thrown, Log falls back to the filtered
            // current trace.
            Log(ex.Message, tags ?? new string[0], level, ex.StackTrace);
        }

        /// <summary>
        /// Drops the first linesToIgnore lines of the current trace, with negative counts acting as
        /// 0. A single-line trace, or one with no more lines than the count, is returned whole;
        /// with five lines and a count of 3, the last two lines remain.
        /// </summary>
        private static string GetFilteredStackTrace(int linesToIgnore = 3)
        {
            if (linesToIgnore < 0)
            {
                linesToIgnore = 0;
            }

            string stackTrace = Environment.StackTrace;
            if (linesToIgnore == 0)
            {
                return stackTrace;
            }

            if (!stackTrace.Contains(Environment.NewLine))
            {
                return stackTrace;
            }

            var lines = stackTrace.Split(new[] { Environment.NewLine }, StringSplitOptions.None);
            if (lines.Length > linesToIgnore)
            {
                var filteredLines = lines.Skip(linesToIgnore).ToArray();
                stackTrace = string.Join(Environment.NewLine, filteredLines);
            }
            return stackTrace;
        }
    }
}
