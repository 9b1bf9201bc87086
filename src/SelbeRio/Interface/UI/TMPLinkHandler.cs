using UnityEngine;
using TMPro;
using UnityEngine.EventSystems;

namespace SelbeRio.Interface.UI {
	/// <summary>
	/// TMP_Text is required because Awake caches it and every click is tested against it.
	/// </summary>
	[RequireComponent(typeof(TMP_Text))]
	public class TMPLinkHandler : MonoBehaviour, IPointerClickHandler {

		private TMP_Text _tmpTextBox;

		/// <summary>
		/// This is a prefix match, so any link whose ID starts with this value opens the URL.
		/// </summary>
		public string LinkID = "SUPPORT_LINK_ID";
		public string URL = "https://publisher.example/index.php?page=support#1";

		/// <summary> \cond DOXYGEN_IGNORE </summary>
		private void Awake() {
			_tmpTextBox = GetComponent<TMP_Text> ();
		}
		/// <summary> \endcond </summary>

		/// <summary>
		/// \copydoc UnityEngine.EventSystems.IEventSystemHandler.OnPointerClick(UnityEngine.EventSystems.PointerEventData)
		/// </summary>
		public void OnPointerClick(PointerEventData eventData) {
			// Copy the event data position to a new Vector3 object
			Vector3 mousePosition = new Vector3 ( eventData.position.x, eventData.position.y, 0.0f );
			// When referring to a mesh renderer, TMPro stores each character as its own link info. We need to find the index of the link info
			// that corresponds to the character that was clicked on. That index is saved here
			int linkInfoIndex = TMP_TextUtilities.FindIntersectingLink (_tmpTextBox, mousePosition, SelbeRio.Common.EDUCam.Instance.attachedCamera);

			// If we didn't click on a character because we missed the text, let's avoid an exception here
			if (linkInfoIndex == -1) {
				// FindIntersectingLink returns -1 when the click misses every link.
				return;
			}
			// Store a reference to the link info so we can do additional checks
			TMP_LinkInfo linkInfo = _tmpTextBox.textInfo.linkInfo [ linkInfoIndex ];

			// The link info has an ID, which we can check to find out if it was the link the user clicked on
			if ( linkInfo.GetLinkID ().StartsWith ( LinkID ) ) {
				// This link is the one we are searching for
				Application.OpenURL(URL);

			}
		}
	}
}
