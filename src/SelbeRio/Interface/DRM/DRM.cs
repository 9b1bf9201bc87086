/*
 * Unity component that walks the usable DRM backends one at a time at startup, asking each for
 * support and then, if supported, for purchase status. The first backend that reports a purchase
 * marks the full version as owned and loads the "Interface" scene. An unsupported or unpurchased
 * result moves on to the next backend, and running out of backends also loads the interface.
 * Backend results may arrive off the main thread, so LoadInterface detects that and defers to
 * Update.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using SelbeRio.Common.Logging;
using SelbeRio.Interface.Navigation;
using SelbeRio.Common;
using SelbeRio.Interface.Common.DRM.CommonBackend;
using SelbeRio.Data;
using SelbeRio.Interface.Data;

namespace SelbeRio.Interface.DRM
{
	public class DRM : DuplicateSafeComponent<DRM>
	{
		/// <summary>
		/// Static so that a second instance starting in the same frame is detected and rejected.
		/// </summary>
		static int LastInitFrame = -1;

		private int CurrentIndex = 0;
		List<DRMBackend> BackendsToUse = new List<DRMBackend>();

		/// <summary>
		/// Only entries whose ShouldBeUsed is true are initialized and queried.
		/// </summary>
		DRMBackend[] AllBackends = new DRMBackend[]
		{
			new Code.CodeDRMBackend()
		};

		DRMBackend CurrentBackend
		{
			get
			{
				if (BackendsToUse.Count > CurrentIndex)
				{
					return BackendsToUse[CurrentIndex];
				}
				return null;
			}
		}

		protected override void SafeStart()
		{
			if (LastInitFrame == Time.frameCount)
			{
				OnlineLogger.Log("More than one DRM instance detected", OnlineLogger.DRM_TAG, OnlineLogger.LogLevel.CRITICAL);
				throw new InvalidOperationException("More than one DRM instance?");
			}

			Navigator.getInstance().ShowLoadingScreenTillNextScene(true);

			LastInitFrame = Time.frameCount;
			new Crypto();

			UsedBackendNames = new List<string>();
			for (int i = 0; i < AllBackends.Length; i++)
			{
				DRMBackend c = AllBackends[i];
				if (c.ShouldBeUsed)
				{
					BackendsToUse.Add(AllBackends[i]);
					// Listeners are attached before Initialize so results raised during
					// initialization reach the handlers; the base query methods also throw if no
					// listener was added.
					c.SuportStatusUpdated += Backend_SuportStatusUpdated;
					c.PurchaseStatusUpdated += Backend_PurchaseStatusUpdated;
					c.Initialize();
				}
			}

			if (BackendsToUse.Count == 0)
			{
				OnlineLogger.Log("Didn't find any usable backends. Did you want to use NO_SECURITY", OnlineLogger.DRM_TAG, OnlineLogger.LogLevel.CRITICAL);
				throw new Exception("Didn't find any usable backends. Did you want to use NO_SECURITY");
			}
			// Starts the chain with the backend at index 0.
			ProcessBackend();
		}

		private void OnDestroy()
		{
            base.OnDestroy();
			foreach (DRMBackend backend in BackendsToUse)
			{
				backend.CleanUp();
			}
		}

		private void Backend_PurchaseStatusUpdated(bool response, DRMBackend target)
		{
			if (response)
			{
				SaveDataManager.getInstance().OwnsFullVersion = true;
                LoadInterface();
            }
			else
			{
				MoveNext();
			}
		}

		private void Backend_SuportStatusUpdated(bool response, DRMBackend target)
		{
			// Unsubscribing keeps a later support dispatch from the same backend from starting a
			// second purchase query.
			target.SuportStatusUpdated -= Backend_SuportStatusUpdated;
			if (response)
			{
				UsedBackendNames.Add(target.GetType().Name);
				target.QueryPurchaseStatus();
			}
			else
			{
				MoveNext();
			}
		}

		public static string State = "";
		private void ProcessBackend()
		{
			CurrentBackend.QuerySupport();
		}

		private void MoveNext()
		{
			// With one backend, CurrentIndex 0 gives 0 + 1 < 1 as false, so the interface loads
			// directly.
			if (CurrentIndex + 1 < BackendsToUse.Count)
			{
				CurrentIndex++;
				ProcessBackend();
			}
			else
			{
				LoadInterface();
			}
		}

		bool shouldLoadInterface = false;

		private void Update()
		{
			if (shouldLoadInterface)
			{
				shouldLoadInterface = false;
				LoadInterface();
			}
		}
		private void LoadInterface()
		{
			bool shouldRetry = true;
			try
			{
				// Creating a GameObject throws UnityException off the main thread, so this serves
				// as a thread probe.
				GameObject t = new GameObject("temp");
			}
			catch (UnityException e)
			{
				OnlineLogger.Log("loadInterface called from wrong thread? Will try calling from update!\n Exception:\n " + e,OnlineLogger.DRM_TAG, OnlineLogger.LogLevel.WARNING);
				shouldRetry = false;
			}
			if (shouldRetry)
			{
				if (Navigator.getInstance().isLoading)
				{
					// Polls every 0.1 s until the Navigator finishes its current load.
					Invoke("LoadInterface", 0.1f);
				}
				else
				{
					Navigator.getInstance().LoadLevel("Interface");
				}
			}
			else
			{
				// Update calls LoadInterface again on the main thread in the next frame.
				shouldLoadInterface = true;
			}
		}


		private static List<string> UsedBackendNames;
		public static bool UsedBackend(string backendName)
		{
			// Null until SafeStart has run, so every name reports false before then.
			if (UsedBackendNames == null) return false;
			return UsedBackendNames.Contains(backendName);
		}
	}
}
