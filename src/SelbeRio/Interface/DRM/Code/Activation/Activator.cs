/*
 * Runs license activation and verification against a remote service and reports each outcome
 * through the ActivationResultRecived event. The constructor starts fetching a device ID and loads
 * a saved result from disk. If that result is activated, unexpired and verified, it becomes the
 * fallback reported when the network cannot be used, and its key is kept for reactivation.
 * Activate, Verify and ReActivate refuse to overlap through IsBusy. ProccessRequest then reports a
 * local failure at once, waits in a coroutine until the connectivity check and ID provider are
 * ready, or starts an async request whose Task another coroutine polls. InternalRequest signs and
 * posts the form, checks and saves the response, and reloads the disk state.
 */
using SelbeRio.Common;
using SelbeRio.Common.Logging;
using SelbeRio.Data;
using SelbeRio.Data.Connectivity;
using SelbeRio.Interface.DRM.Code.IDProviders;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.Networking;

namespace SelbeRio.Interface.DRM.Code.Activation
{
    public class Activator
    {
        private const string API_BASE_URL = "https://api.activation.example";
        /// <summary>
        /// The saved result used when the network cannot be reached; non-null makes ShouldVerify
        /// true, and null with a valid stored key makes ShouldReactivate true. InternalVerify
        /// clears it when the device ID has changed.
        /// </summary>
        private ActivationResult CurrentDefaultFallback;
        /// <summary>
        /// The key of the saved result, kept only when it passes IsValidKey, even if that result is
        /// expired.
        /// </summary>
        private string KeyForReActtivate;
        private readonly IDProviderBase IDProvider;
        public delegate void ActivationResultRecivedHandler(ActivationResult result);
        public event ActivationResultRecivedHandler ActivationResultRecived;

        /// <summary>
        /// Set at the start of ProccessRequest and cleared by DispatchFallback or by the success
        /// path in MonitorRequest.
        /// </summary>
        public bool IsBusy { get; private set; }
        public bool ShouldReactivate => IsValidKey(KeyForReActtivate) && CurrentDefaultFallback == null;
        public bool ShouldVerify => IsValidKey(KeyForReActtivate) && CurrentDefaultFallback != null;

        public string PackageName { get; }

        /// <summary>
        /// Stays DEMO until SetStatus is first given a result.
        /// </summary>
        public ActivatorStatus Status { get; private set; } = ActivatorStatus.DEMO;

        /// <summary>
        /// Static, so it is shared by all instances; it is reset at the start of Activate and
        /// filled in InternalRequest with the fields of the request being sent.
        /// </summary>
        public static Dictionary<string, string> LastRequestMetadata;
        public Activator(string packageName)
        {
            // RequestID only starts ID acquisition; ProccessRequest later waits on
            // IDProvider.Ready before sending anything.
            IDProvider = IDProviderFactory.GetProvider();
            IDProvider.RequestID();
            TryLoadFromDisk();
            PackageName = packageName;
        }

        /// <summary>
        /// Only an activated saved result is used. It becomes the fallback only if it is unexpired
        /// and passes Verify, but its key is kept either way so an expired activation can still be
        /// renewed.
        /// </summary>
        private void TryLoadFromDisk()
        {
            var res = ActivationResult.ReadFromFile();
            if (res.Activated)
            {
                if (!res.IsExpired() && res.Verify())
                    CurrentDefaultFallback = res;
                if (IsValidKey(res.Key))
                    KeyForReActtivate = res.Key;
            }
        }

        public void Activate(string key)
        {
            // Cleared before the busy check, so it is emptied even when the call is then rejected.
            LastRequestMetadata = null;
            try
            {
                CheckBusy();
            } catch(Exception e)
            {
                OnlineLogger.LogException(e, OnlineLogger.DRM_TAG, OnlineLogger.LogLevel.ERROR);
                // The exception is logged and rethrown, so a busy activator starts no request and
                // raises no event.
                throw e;
            }
            ProccessRequest(key, ActivatorRequestType.Activate);
        }

        public void Verify()
        {
            try
            {
                CheckBusy();
            }
            catch (Exception e)
            {
                OnlineLogger.LogException(e, OnlineLogger.DRM_TAG, OnlineLogger.LogLevel.ERROR);
                throw e;
            }
            // Verification sends an empty key; the key format check in ProccessRequest applies
            // only to activation.
            ProccessRequest("", ActivatorRequestType.Verify);
        }

        public void ReActivate()
        {
            try
            {
                CheckBusy();
            }
            catch (Exception e)
            {
                OnlineLogger.LogException(e, OnlineLogger.DRM_TAG, OnlineLogger.LogLevel.ERROR);
                throw e;
            }
            // With no stored key nothing is sent and no event fires; Activate repeats the busy
            // check.
            if (KeyForReActtivate != null)
                Activate(KeyForReActtivate);
        }

        public void CheckBusy()
        {
            // Callers that want to detect overlapping calls must catch AccessViolationException.
            if (IsBusy)
                throw new AccessViolationException("Activator already busy!");
        }

        private void ProccessRequest(string key, ActivatorRequestType requestType)
        {
            ActivationResult result = null;
            IsBusy = true;
            
            var basicValidationFail = false;

            // Only activation keys are format-checked; for example "ab1-c2d-999" passes and
            // "ab12-c2-999" is reported at once as KEY_FORMAT_FAIL_LOCAL.
            if (requestType == ActivatorRequestType.Activate && !IsValidKey(key))
                basicValidationFail = true;
                

            if (!basicValidationFail)
            {
                // When offline, DispatchFallback reports the saved fallback instead of this
                // failure if that fallback still verifies, so an activated device keeps working.
                if (ConnectivityChecker.Status == ConnectivityStatus.NOT_CONNECTED)
                {
                    result = ActivationResult.CreateNew(true, ActivationResultMetadata.INTERNET_CHECK_FAIL_LOCAL);
                    OnlineLogger.Log("Internet check failed!", OnlineLogger.DRM_TAG, OnlineLogger.LogLevel.INFO);
                }
                else if (ConnectivityChecker.Status == ConnectivityStatus.UNCHECKED)
                {
                    // The connectivity check is started and the whole request is rerun from
                    // WaitForReady; IsBusy stays true and no event fires until then.
                    ConnectivityChecker.CheckInternet();
                    StandaloneCoroutineHelper.StartCoroutine(WaitForReady(key, requestType), "ACTIVATION_NOT_READY_HELPER", StandaloneCoroutineHelper.DestroyMode.DELAYED, false);
                        OnlineLogger.Log("Internet check not done yet! Will run it now!", OnlineLogger.DRM_TAG, OnlineLogger.LogLevel.INFO);
                    return;
                }
                else if (!IDProvider.Ready)
                {
                    StandaloneCoroutineHelper.StartCoroutine(WaitForReady(key, requestType), "ACTIVATION_NOT_READY_HELPER", StandaloneCoroutineHelper.DestroyMode.DELAYED, false);
                    OnlineLogger.Log("IDProvider not ready yet! Waiting for it and trying again!", OnlineLogger.DRM_TAG, OnlineLogger.LogLevel.INFO);
                    return;
                }
                else
                {
                    if (requestType == ActivatorRequestType.Activate)
                    {
                        OnlineLogger.Log("Starting activation request!", OnlineLogger.DRM_TAG, OnlineLogger.LogLevel.INFO);
                        // The task starts running here; the coroutine only polls it each frame and
                        // then dispatches its result.
                        var taskRequest = InternalActivate(key);
                        StandaloneCoroutineHelper.StartCoroutine(MonitorRequest(taskRequest), "ACTIVATION_REQUEST_MONITOR", StandaloneCoroutineHelper.DestroyMode.DELAYED, false);
                    }
                    else
                    {
                        OnlineLogger.Log("Starting verification request!", OnlineLogger.DRM_TAG, OnlineLogger.LogLevel.INFO);
                        // Uses the saved result; when it is null, InternalVerify returns
                        // NO_DATA_LOCAL without contacting the server.
                        var taskRequest = InternalVerify(CurrentDefaultFallback);
                        StandaloneCoroutineHelper.StartCoroutine(MonitorRequest(taskRequest), "ACTIVATION_REQUEST_MONITOR", StandaloneCoroutineHelper.DestroyMode.DELAYED, false);
                    }
                }
            }
            else
                result = ActivationResult.CreateNew(true, ActivationResultMetadata.KEY_FORMAT_FAIL_LOCAL);

            if(result != null)
            {
                DispatchFallback(result);
            }
        }

        /// <summary>
        /// The saved fallback wins whenever it exists and still verifies; the passed result is used
        /// only otherwise. Status and the event always come from the same chosen result.
        /// </summary>
        private void DispatchFallback(ActivationResult fallback)
        {
            IsBusy = false;
            if (CurrentDefaultFallback != null && CurrentDefaultFallback.Verify())
            {
                SetStatus(CurrentDefaultFallback);
                ActivationResultRecived?.Invoke(CurrentDefaultFallback);
            }
            else
            {
                SetStatus(fallback);
                ActivationResultRecived?.Invoke(fallback);
            }
        }

        private IEnumerator MonitorRequest(Task<ActivationResult> request)
        {
            // Checked once per frame; a faulted task also counts as completed, so the loop ends in
            // either case.
            while (!request.IsCompleted && !request.IsFaulted)
                yield return null;
            

            ActivationResult result;

            // A faulted task becomes INTERNAL_ERROR_LOCAL, which is not a connectivity code and so
            // takes the save-and-report branch below.
            if(request.IsFaulted)
                result = ActivationResult.CreateNew(true, ActivationResultMetadata.INTERNAL_ERROR_LOCAL);
            else
                result = request.Result;

            if (result.Error)
            {
                // Only connectivity failures fall back to the saved result. Any other error result
                // is saved to disk and reported as it is, and Status and IsBusy are not changed on
                // that branch.
                if (result.Metadata == ActivationResultMetadata.CONNECTION_ERROR_LOCAL || result.Metadata == ActivationResultMetadata.INTERNET_CHECK_FAIL_LOCAL)
                {
                    DispatchFallback(result);
                }
                else
                {
                    result.Save();
                    ActivationResultRecived?.Invoke(result);
                }
            }
            else
            {
                IsBusy = false;
                SetStatus(result);
                ActivationResultRecived?.Invoke(result);
            }
        }

        /// <summary>
        /// Error takes priority over Activated, so an error result sets ERROR even if it also
        /// reports activation.
        /// </summary>
        private void SetStatus(ActivationResult result)
        {
            if (result.Error)
                Status = ActivatorStatus.ERROR;
            else if (result.Activated)
                Status = ActivatorStatus.ACTIVATED;
            else
                Status = ActivatorStatus.DEMO;
        }

        private async Task<ActivationResult> InternalVerify(ActivationResult baseResult)
        {
            if (baseResult == null)
                return ActivationResult.CreateNew(true, ActivationResultMetadata.NO_DATA_LOCAL);
            // A saved result bound to another device ID is dropped. If a stored key exists it
            // activates afresh for the current ID instead of verifying; otherwise
            // NO_KEY_FOR_REACTIVATE is returned.
            if(baseResult.AuthString != IDProvider.ID)
            {
                CurrentDefaultFallback = null;
                OnlineLogger.Log("ID Changed, will try reactivate if possible!", OnlineLogger.DRM_TAG, OnlineLogger.LogLevel.INFO);
                if(!String.IsNullOrWhiteSpace(KeyForReActtivate))
                    return await InternalActivate(KeyForReActtivate);
                OnlineLogger.Log("No key for reactivation!", OnlineLogger.DRM_TAG, OnlineLogger.LogLevel.INFO);
                return ActivationResult.CreateNew(true, ActivationResultMetadata.NO_KEY_FOR_REACTIVATE);
            }
            var requestData = ActivatorRequestData.CreateVerificationRequest(baseResult.AuthString, IDProvider.GetIDType(), PackageName, baseResult.ActivationID);
            return await InternalRequest(requestData);
        }

        private async Task<ActivationResult> InternalActivate(string key)
        {
            var requestData = ActivatorRequestData.CreateActivatationRequest(key, IDProvider.ID, IDProvider.GetIDType(), PackageName);
            return await InternalRequest(requestData);
        }

        /// <summary>
        /// Builds, sends and checks one request, turning any exception into CONNECTION_ERROR_LOCAL,
        /// so callers never see a thrown error from here.
        /// </summary>
        private async Task<ActivationResult> InternalRequest(ActivatorRequestData requestData)
        {
            LastRequestMetadata = new Dictionary<string, string>
            {
                { "KEY", requestData.Key },
                { "AUTH", requestData.Auth },
                { "AUTH_TYPE", requestData.AuthType },
                { "PKG", requestData.PackageName }
            };

            // This ID value is rejected locally and no request is sent.
            if (requestData.Auth == "INVALID_ID")
            {
                OnlineLogger.Log("Invalid ID!", OnlineLogger.DRM_TAG, OnlineLogger.LogLevel.ERROR);

                return ActivationResult.CreateNew(true, ActivationResultMetadata.AUTH_ID_FAIL_LOCAL);
            }
            var fullEndPoint = API_BASE_URL + requestData.EndPoint;
            var formData = requestData.GetWWWFormPostData();
            var webRequest = UnityWebRequest.Post(fullEndPoint, formData);
            // The certificate handling for this request comes from CertHandlerManager.
            CertHandlerManager.ApplyCertHandler(webRequest);

            webRequest.downloadHandler = new DownloadHandlerBuffer();
            webRequest.SetRequestHeader("Cache-Control", "no-cache");

            // UnityWebRequest.timeout is in seconds.
            webRequest.timeout = 15;

            OnlineLogger.Log("Sending data to " + requestData.EndPoint, null, OnlineLogger.LogLevel.INFO);

            // Verbose logging builds a second form body through GetPostData, which signs again
            // with the same nonce, and blocks until it is read as a string.
            if (ProductConfig.getInstance().ActivatorVerboseLoging)
            {
                var readTask = requestData.GetPostData().ReadAsStringAsync();
                readTask.Wait();
                OnlineLogger.Log($"Data about to be sent:\n{readTask.Result}\n endpoint is: {fullEndPoint}", OnlineLogger.DRM_TAG, OnlineLogger.LogLevel.INFO);
            }

            bool loadError = false;
            ActivationResult result = null;
            try
            {
                result = await SendWebRequestAsync(webRequest);
                // A response that fails Verify is accepted only if it already reports an error;
                // otherwise the throw turns it into CONNECTION_ERROR_LOCAL.
                if (!result.Verify())
                {
                    OnlineLogger.Log("Online response verification failed!", OnlineLogger.DRM_TAG, OnlineLogger.LogLevel.ERROR);
                    if (!result.Error)
                        throw new Exception("Online response verification failed!");
                }
                // If the server leaves AuthString empty, the ID that was sent is stored, which
                // InternalVerify later compares with the current device ID.
                if (String.IsNullOrEmpty(result.AuthString))
                    result.AuthString = requestData.Auth;
                // Only successful results are saved here. The reload picks up the new file as
                // fallback and key, but it never clears values that are already set.
                if (!result.Error)
                    result.Save();
                TryLoadFromDisk();
            }
            catch(Exception e)
            {
                OnlineLogger.Log("Activation failed: " + e.Message, OnlineLogger.DRM_TAG, OnlineLogger.LogLevel.ERROR);
                loadError = true;
            }
            return loadError ? ActivationResult.CreateNew(true, ActivationResultMetadata.CONNECTION_ERROR_LOCAL) : result;
        }

        /// <summary>
        /// Polls isDone every 200 ms. Connection and protocol errors become exceptions, and parse
        /// failures are logged and rethrown, so InternalRequest's catch handles them all.
        /// </summary>
        private async Task<ActivationResult> SendWebRequestAsync(UnityWebRequest webRequest)
        {
            webRequest.SendWebRequest();

            while (!webRequest.isDone)
            {
                await Task.Delay(200);
            }

            if (webRequest.result == UnityWebRequest.Result.ConnectionError || webRequest.result == UnityWebRequest.Result.ProtocolError)
            {
                OnlineLogger.Log("Internal https request failed: " + webRequest.error, OnlineLogger.DRM_TAG, OnlineLogger.LogLevel.ERROR);
                throw new Exception(webRequest.error);
            }
            try
            {
                return ActivationResult.Parse(webRequest.downloadHandler.text);
            }
            catch(Exception e)
            {
                OnlineLogger.LogException(e, OnlineLogger.DRM_TAG, OnlineLogger.LogLevel.ERROR);
                throw e;
            }
        }

        /// <summary>
        /// Waits while the ID is not ready or the connectivity check is still running, then runs
        /// ProccessRequest again, which chooses its branch afresh; for example, a check ending
        /// NOT_CONNECTED then reports the local failure.
        /// </summary>
        private IEnumerator WaitForReady(string key, ActivatorRequestType requestType)
        {
            while(!IDProvider.Ready || ConnectivityChecker.Status == ConnectivityStatus.CHECKING)
                yield return null;
            ProccessRequest(key, requestType);
        }

        /// <summary>
        /// Accepts exactly three dash-separated groups of three letters or digits, in any case. For
        /// example, "AB1-c2D-999" gives true, while "ab1-c2d" (two groups) and "ab1-c2d-99" (short
        /// group) give false. Split removes every dash, so the dash listed in validChars is never
        /// tested.
        /// </summary>
        public static bool IsValidKey(string key)
        {
            if (String.IsNullOrWhiteSpace(key))
                return false;

            key = key.ToLower();
            var parts = key.Split('-');

            var validChars = "0123456789qwertyuiopasdfghjklzxcvbnm-";

            if (parts.Length == 3)
            {
                foreach (var keyPart in parts)
                {
                    if (keyPart.Length != 3)
                        return false;
                    foreach (var c in keyPart)
                        if (!validChars.Contains(c))
                            return false;
                }
                return true;
            }
            return false;
        }
    }
}
