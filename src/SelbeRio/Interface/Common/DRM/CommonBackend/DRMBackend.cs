using SelbeRio.Common.Logging;
using System;

namespace SelbeRio.Interface.Common.DRM.CommonBackend
{
	public abstract class DRMBackend
	{
		public delegate void DRMBackendListener(bool response, DRMBackend target);
		public event DRMBackendListener SuportStatusUpdated
		{
			add
			{
				// Recorded so that QuerySupport can refuse to run before anyone listens; an answer
				// dispatched at once would otherwise be lost.
				HasSupportListener = true;
				InternalSuportStatusUpdated += value;
			}
			remove
			{
				InternalSuportStatusUpdated -= value;
			}
		}
		private event DRMBackendListener InternalSuportStatusUpdated;

		public event DRMBackendListener PurchaseStatusUpdated
		{
			add
			{
				HasPurchaseListener = true;
				InternalPurchaseStatusUpdated += value;
			}
			remove
			{
				InternalPurchaseStatusUpdated -= value;
			}
		}
		private event DRMBackendListener InternalPurchaseStatusUpdated;

		bool HasPurchaseListener = false;
		bool HasSupportListener = false;

		/// <summary>
		/// Subclasses set these before dispatching; the dispatch methods pass their current values
		/// to listeners.
		/// </summary>
		public bool Supported { get; protected set; }
		public bool Purchased { get; protected set; }

		/// <summary>
		/// WARNING
		/// Implement the following steps:
		/// 1. Test necessary things and set Supported flags and such.
		/// 2. Maybe create UI elements...
		/// Requirements:
		/// QueryPurchaseStatus should eventually (maybe async) call DispatchPurchased()
		/// QuerySupport ... Should call DispatchSupport
		/// If you don't then your backend will not work!
		/// </summary>
		public virtual void QueryPurchaseStatus()
		{
			// Overrides must call this base first; it throws if no purchase listener was ever
			// added.
			if (!HasPurchaseListener)
			{
				throw new Exception("Do not query purhcase status before adding a listener for it, result might come back before you can add it!");
			}

		}
		/// <summary>
		/// WARNING
		/// Implement the following steps:
		/// 1. Test necessary things and set Supported flags and such.
		/// 2. Maybe create UI elements...
		/// Requirements:
		/// QueryPurchaseStatus should eventually (maybe async) call DispatchPurchased()
		/// QuerySupport ... Should call DispatchSupport
		/// If you don't then your backend will not work!
		/// </summary>
		public virtual void QuerySupport()
		{
			if (!HasSupportListener)
			{
				throw new Exception("Do not query purhcase status before adding a listener for it, result might come back before you can add it!");
			}
		}

		protected virtual void DispatchSupport()
		{
			if (InternalSuportStatusUpdated != null)
			{
				InternalSuportStatusUpdated(Supported, this);
			}
		}
		/// <summary>
		/// Raises the event without a null check, unlike DispatchSupport, so a purchase listener
		/// must be attached first.
		/// </summary>
		protected virtual void DispatchPurchased()
		{
			InternalPurchaseStatusUpdated(Purchased, this);
		}

		public abstract void Initialize();

		public abstract bool ShouldBeUsed { get; }

		public abstract void CleanUp();
	}
}
