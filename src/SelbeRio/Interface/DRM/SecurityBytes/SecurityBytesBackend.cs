/*
 * Backend that is never selected, since ShouldBeUsed is false; if queried, it reports support
 * immediately and always reports not purchased.
 */
using System;
using UnityEngine;
using SelbeRio.Common.Logging;
using SelbeRio.Interface.Common.DRM.CommonBackend;

namespace SelbeRio.Interface.DRM.SecurityBytes
{
	[Obsolete]
	class SecurityBytesBackend : DRMBackend
	{
		public override bool ShouldBeUsed
		{
			get
			{
				return false;
			}
		}

		public override void Initialize()
		{

		}

		public override void CleanUp()
		{

		}

		#region Public
		public override void QueryPurchaseStatus()
		{
			Debug.Log("Returning false");
			Purchased = false;
			DispatchPurchased();
		}

		public override void QuerySupport()
		{
			Supported = true;
			DispatchSupport();
		}

		#endregion
	}
}
