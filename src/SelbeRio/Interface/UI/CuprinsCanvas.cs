using UnityEngine;
using UnityEngine.UI;
using SelbeRio.Events;

namespace SelbeRio.Interface.UI {
	/// <summary>
	/// Generic Credits/Cuprins box for the applications that are using the license key activation method.
	/// </summary>
	public class CuprinsCanvas : InterfaceCanvasElement {

		/// <summary>
		/// The close button that closes the credits log/cuprins.
		/// </summary>
		public Button closeButton;

		#region MonoBehaviour Interface

		/// <summary>
		/// Start this instance.
		/// </summary>
		private void Start () {
			closeButton.onClick.AddListener (delegate() {
				closeMe ();
			});
		}

		/// <summary>
		/// Closes the InterfaceCanvatElement.
		/// </summary>
		public override void closeMe () {
			// The element hides at once, but the closed event fires 0.1 s later. The delay keeps
			// the click that closed it from reaching the account handling that runs on dispatch.
			this.gameObject.SetActive (false);

			// used invoke because the dispatch close also do account burn process and because the clic, the user account will close
			Invoke ("dispatchClosed",0.1f);
		}

		/// <summary>
		/// Activate this instance.
		/// </summary>
		public override void Activate () {
			// Capture is switched off before the panel becomes visible.
			MouseEventProccessor.Instance.captureEvents = false;
			this.gameObject.SetActive (true);
		}

		#endregion
	}
}
