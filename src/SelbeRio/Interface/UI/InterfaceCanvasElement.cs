using UnityEngine;
using UnityEngine.Events;
using SelbeRio.Events;

namespace SelbeRio.Interface.UI {
	/// <summary>
	/// A class that can be implemented by all the UI prefabs.
	/// Used so we can simplify UI inter-communications
	/// </summary>
	public abstract class InterfaceCanvasElement : MonoBehaviour {

		/// <summary>
		/// The Canvas component on the parent.
		/// </summary>
		protected Canvas canvas;

		/// <summary>
		/// Raised when ElementClosed.
		/// </summary>
		public event UnityAction<InterfaceCanvasElement> ElementClosed;


		/// <summary>
		/// Called when this instance is loaded.
		/// </summary>
		protected virtual void Awake() {
			// The Canvas is looked up on this GameObject only and stays null if there is none.
			// Subclasses that override Awake must call base.Awake to get it.
			canvas = this.GetComponent<Canvas>();
		}

		/// <summary>
		/// Activate this instance.
		/// </summary>
		public abstract void Activate();

		/// <summary>
		/// Closes this instance.
		/// </summary>
		public abstract void closeMe();

		/// <summary>
		/// Dispatches the closed event.
		/// </summary>
		protected virtual void dispatchClosed() {
			// Dispatching with no subscribers does nothing.
			if (ElementClosed != null) {
				ElementClosed (this);
			}
		}
	}
}
