using SelbeRio.Data;
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Networking;

namespace SelbeRio.Interface.Standalone {
	/// <summary>
	/// Async version check
	/// </summary>
	public class VersionCheck {

		/// <summary>
		/// Raised when version check completed
		/// </summary>
		public UnityAction<VersionCheckState>VersionCheckComplete;

		/// <summary>
		/// The state is static, so it is shared by all instances and the last check to finish
		/// decides it.
		/// </summary>
		static VersionCheckState currentState;

		/// <summary>
		/// Whether or not the version check is done.
		/// Useful in case no event is allocated for the <see cref="VersionCheckComplete"/> event
		/// </summary>
		bool m_IsDone;

		string VersionFileName;
		public static string updateURL;
		/// <summary>
		/// Url of the directory containing the version files
		/// </summary>
		const string VERSION_URL_BASE = "http://publisher.example/VERSIONS/";

		System.Version currentStandaloneVersion;

		/// <summary>
		/// Gets the version check state.
		/// </summary>
		/// <value>The state.</value>
		public static VersionCheckState State {
			get {
				return currentState;
			}
		}

		#region Public Methods
		/// <summary>
		/// Whether or not the version check is done.
		/// Useful in case no event is allocated for the <see cref="VersionCheckComplete"/> event
		/// </summary>
		public bool IsDone {
			get {
				return m_IsDone;
			}
			set {
				m_IsDone= value;
			}
		}

		/// <summary>
		/// Version Check Constructor
		/// Checks for the version of the application
		/// </summary>
		/// <param name="currentVersion">Current version of the app.</param>
		/// <param name="nameOnServer">Name of the file containing the version.</param>
		/// <param name="parent">coroutine starter</param>
		public VersionCheck(System.Version currentVersion , string nameOnServer,MonoBehaviour parent){
			currentStandaloneVersion = currentVersion;
			VersionFileName = nameOnServer;
			// The check starts inside the constructor, so parent must be an active MonoBehaviour
			// that can run coroutines.
			doCheckVersion (parent);
		}

		/// <summary>
		/// Does the version check. Internal method
		/// </summary>
		/// <param name="parent">coroutine starter</param>
		void doCheckVersion(MonoBehaviour parent){
			if(AvailableForVersionCheck()){
				Debug.Log ("Check for updates!");
				parent.StartCoroutine (Check ());
			}else{
				// The error goes through a coroutine so it arrives one frame later. That way a
				// handler attached right after the constructor still receives it.
				parent.StartCoroutine (DoVersionCheckError ());
			}

		}

		/// <summary>
		/// Does the version check error. In case the configuration is wrong
		/// </summary>
		IEnumerator DoVersionCheckError(){
			yield return 0;
			currentState = VersionCheckState.ERROR;
			if (VersionCheckComplete != null) {
				VersionCheckComplete (State);
			}
			IsDone = true;
		}
		#endregion

		#region External Coroutines

		/// <summary>
		/// Check for the local current version file on the remote server
		/// Compares the standalone version to the one on the server
		/// Uses the remote values of <see cref="VERSION_URL_BASE"/> and <see cref="VersionFileName"/> 
		/// </summary>
		IEnumerator Check()
		{
			bool hasError = false;
			UnityWebRequest request;
			// If building the request or attaching the certificate handler throws, the check is
			// treated as a failed request.
			try {
				request = UnityWebRequest.Get(VERSION_URL_BASE + VersionFileName);
				SelbeRio.Data.CertHandlerManager.ApplyCertHandler(request);
			} catch {
				request = null;
			}

			if (request != null) {
				yield return request.SendWebRequest ();
			
				// Only HTTP 200 counts as a reply. Any other code, a redirect included, is an
				// error.
				if (request.responseCode == 200) {
					string text = request.downloadHandler.text;
					// The body is trimmed and parsed as a System.Version, so a trailing newline in
					// the file is harmless.
					if (string.IsNullOrEmpty (text) || !System.Version.TryParse (text.Trim (), out System.Version vers)) {
						currentState = VersionCheckState.ERROR;
					} else {
						// Only a strictly higher server version triggers the update state. Local
						// 1.2.0 against server 1.2 gives OK, because 1.2 compares lower than
						// 1.2.0.
						if (currentStandaloneVersion.CompareTo (vers) < 0) {
							currentState = VersionCheckState.NEWER_ON_SERVER;
						} else {
							currentState = VersionCheckState.OK;
						}
					}
				} else {
					hasError = true;
				}
				request.Dispose ();
			} else {
				hasError = true;
			}

			if (hasError) {
				Debug.Log ("Error during version check!");
				currentState = VersionCheckState.ERROR;
			}

			if (VersionCheckComplete != null) {
				VersionCheckComplete (State);
			}

			IsDone = true;
		}
		#endregion

		#region Internal Methods
		/// <summary>
		/// Checks whether or not the version check is available
		/// </summary>
		/// <returns><c>true</c> if version check if available; otherwise, <c>false</c>.</returns>
		bool AvailableForVersionCheck(){
			// Both VERSION_FILE_NAME and UPDATE_URL must be set and must not equal "UNDEFINED", or
			// no request is made.
			if (string.IsNullOrEmpty (ProductConfig.getInstance ().VERSION_FILE_NAME) || string.IsNullOrEmpty (ProductConfig.getInstance ().UPDATE_URL) ||  ProductConfig.getInstance ().VERSION_FILE_NAME == "UNDEFINED" || ProductConfig.getInstance ().UPDATE_URL == "UNDEFINED") {
				return false;
			}
			return true;
		}
		#endregion
	}
}
