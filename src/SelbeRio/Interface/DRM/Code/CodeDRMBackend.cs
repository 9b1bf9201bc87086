/*
 * Connects an ID provider and an Activator to the DRMBackend contract. Support is dispatched only
 * once QuerySupport has been called and the provider has answered with an ID, whichever happens
 * second. QueryPurchaseStatus starts a verify or a reactivation, whose asynchronous result sets
 * Purchased from the activator status and dispatches it; if neither is needed it reports "not
 * purchased" at once. Initialize must run before either query, since it creates the Activator and
 * subscribes to both sources.
 */
using SelbeRio.Common.Logging;
using SelbeRio.Interface.Common.DRM.CommonBackend;
using SelbeRio.Interface.DRM.Code.Activation;
using SelbeRio.Interface.DRM.Code.IDProviders;
using UnityEngine;

namespace SelbeRio.Interface.DRM.Code
{
	class CodeDRMBackend : DRMBackend
	{
		/// <summary>
		/// Together with CalledSupportQuery, this gates InternalDispatchSupport so the support
		/// event fires only after both the query and the provider's answer.
		/// </summary>
		bool SupportAnswerRecived = false;
		bool CalledSupportQuery = false;
		Activator Activator;
		readonly IDProviderBase IDProvider;


		public override bool ShouldBeUsed
		{
			get
			{
				return true;
			}
		}

		public CodeDRMBackend()
		{
			IDProvider = IDProviderFactory.GetProvider();
		}

		private void Activator_ActivationResultRecived(ActivationResult result)
		{
			if (result.Error)
			{
				OnlineLogger.Log(string.Format("Got activatior error: {0}", result.Metadata), OnlineLogger.DRM_TAG, OnlineLogger.LogLevel.ERROR);
			}
			OnlineLogger.Log("Got activation result: " + result.ToString(), OnlineLogger.DRM_TAG, OnlineLogger.LogLevel.INFO);
			OnlineLogger.Log("Activator status: " + Activator.Status.ToString(), OnlineLogger.DRM_TAG, OnlineLogger.LogLevel.INFO);
			// Purchased follows the activator's status, not result.Error, so an error result is
			// logged and still dispatched.
			Purchased = Activator.Status == ActivatorStatus.ACTIVATED;
			DispatchPurchased();
		}

		public override void Initialize()
		{
            OnlineLogger.Log("CodeDROM Init", OnlineLogger.DRM_TAG, OnlineLogger.LogLevel.INFO);

			if (IDProvider == null)
			{
				Supported = false;
				return;
			}

			// Subscribing before RequestID means an answer raised during the request is not
			// missed.
			IDProvider.IDRecived += IDProvider_IDRecived;
			IDProvider.RequestID();

			Activator = new Activator(ProductConfig.getInstance().PACKAGE_NAME);
			Activator.ActivationResultRecived += Activator_ActivationResultRecived;
		}

		public override void CleanUp()
		{
            IDProvider.IDRecived -= IDProvider_IDRecived;
			Activator.ActivationResultRecived -= Activator_ActivationResultRecived;
		}

		private void IDProvider_IDRecived(string ID)
		{
            SupportAnswerRecived = true;
			// An empty, whitespace or "INVALID_ID" value counts as unsupported.
			Supported = !string.IsNullOrWhiteSpace(ID) && ID != "INVALID_ID";
			InternalDispatchSupport();
		}

		#region Public
		public override void QueryPurchaseStatus()
		{
			OnlineLogger.Log("Activation process checking for status", OnlineLogger.DRM_TAG, OnlineLogger.LogLevel.INFO);
			// The base call throws unless a purchase listener was added first.
			base.QueryPurchaseStatus();
			try
			{
				// Verify takes precedence over reactivation; both branches return and leave
				// dispatching to ActivationResultRecived.
				if (Activator.ShouldVerify)
				{
					Activator.Verify();
					return;
				}
				else if (Activator.ShouldReactivate)
				{
					Activator.ReActivate();
					return;
				}
			}
			catch (System.AccessViolationException e)
			{
				OnlineLogger.LogException(e, OnlineLogger.DRM_TAG, OnlineLogger.LogLevel.ERROR);
				return;
			}
			catch(System.Exception e)
			{
				OnlineLogger.LogException(e, OnlineLogger.DRM_TAG, OnlineLogger.LogLevel.ERROR);
				return;
			}
			// Reached only when neither verify nor reactivation is needed.
			Purchased = false;
			DispatchPurchased();
		}

		private void KeyHelper_OnKeyRecived(string key, string error)
		{
			if (!string.IsNullOrWhiteSpace(key))
			{
				Activator.Activate(key);
			}
			Purchased = false;
		}
		
		public override void QuerySupport()
		{
            OnlineLogger.Log("Checking if activation is supported!", OnlineLogger.DRM_TAG, OnlineLogger.LogLevel.INFO);
			CalledSupportQuery = true;
			// If the ID answer came first, this assignment replaces the value derived from the ID
			// before the dispatch below.
			Supported = IDProvider != null;
			InternalDispatchSupport();
		}

		void InternalDispatchSupport()
		{
			if (CalledSupportQuery && SupportAnswerRecived)
			{
				DispatchSupport();
			}
		}
		#endregion
	}
}
