/*
 * Shows a modal message with either yes/no buttons or a single ok button, passes the pressed
 * button to subscribers of MessageBoxButtonPressed, then hides itself. Callers set the type,
 * message and seconds through the three-argument Activate, which turns off mouse capture and runs
 * the base Activate. That base Activate clears earlier subscribers, so handlers must be attached
 * after it returns. In timeout mode a repeating one-second timer updates the text and presses NO
 * at zero. Each press is delivered one frame later, and mouse capture is turned back on before the
 * box hides.
 */
using SelbeRio.Common;
using SelbeRio.Events;
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace SelbeRio.Interface.UI {

	/// <summary>
	/// Message box list top, bottom or center
	/// </summary>
	public enum MessageBoxListPosition{
		TOP,BOTTOM,CENTER
	}

	/// <summary>
    /// simple yes/no or continue message box
    /// </summary>
    public class MessageBox : InterfaceCanvasElement {

        public enum MessageBoxButton {
            YES,
            NO,
            OK
        }

        public enum MessageBoxType {
            YES_NO_TIMEOUT,
            YES_NO,
            OK
        }

        /// <summary>
        /// Placeholder in the message that is replaced by the remaining seconds, only in
        /// YES_NO_TIMEOUT mode.
        /// </summary>
        public const string TIMER_MARKER = "%T%";

		public delegate void MessageBoxButtonDeleage(MessageBoxButton pressed);

		public event MessageBoxButtonDeleage MessageBoxButtonPressed;

        public Button yesButton;
        public Button noButton;
        public Button okButton;
        public Text textField;


		[ReadOnly]
		public MessageBoxType currentType;

		[ReadOnly]
		public string currentMessage;

		[ReadOnly]
		public int currentTime;

		/// <summary>
		/// Ensures the button listeners are added only once, so activating the box again does not
		/// dispatch one click several times.
		/// </summary>
		bool initDone;


        void Init() {
            if (initDone) {
                return;
            }
			initDone = true;
            yesButton.onClick.AddListener(() => { dispatchPressed(MessageBoxButton.YES); });
            noButton.onClick.AddListener(() => { dispatchPressed(MessageBoxButton.NO); });
            okButton.onClick.AddListener(() => { dispatchPressed(MessageBoxButton.OK); });
        }

		public override void Activate(){
			Init();
			// Drops handlers left over from earlier showings, so a new press does not reach old
			// callers.
			MessageBoxButtonPressed = null;
            gameObject.SetActive(true);
			if (currentType == MessageBoxType.YES_NO || currentType == MessageBoxType.YES_NO_TIMEOUT) {
				yesButton.gameObject.SetActive (true);
				noButton.gameObject.SetActive (true);
				okButton.gameObject.SetActive (false);
			} else {
				yesButton.gameObject.SetActive (false);
				noButton.gameObject.SetActive (false);
				okButton.gameObject.SetActive (true);
			}

			textField.text = currentMessage;

			if (currentType == MessageBoxType.YES_NO_TIMEOUT) {
                textField.text = currentMessage.Replace(TIMER_MARKER, currentTime.ToString());
				// Example: the message "Closing in %T%" with 5 seconds shows 5, then 4, 3, 2 and
				// 1, one per second, and dispatches NO when it reaches 0.
				InvokeRepeating ("decreaseTime",1,1);
			}
		}

		void decreaseTime(){
			currentTime--;
			textField.text = currentMessage.Replace(TIMER_MARKER, currentTime.ToString());
			// With seconds set to 0, the first tick gives -1, which still dispatches NO.
			if(currentTime <= 0){
				dispatchPressed (MessageBoxButton.NO);
			}
		}
		
        void dispatchPressed(MessageBoxButton button) {
			StartCoroutine (delayedDispatchPressed(button));
			// Stops the countdown, so a click made before the timer runs out is not followed by an
			// automatic NO.
			CancelInvoke ();
		}

		IEnumerator delayedDispatchPressed(MessageBoxButton button){
			yield return 0;
			if(MessageBoxButtonPressed != null){
				MessageBoxButtonPressed (button);
			}
			MouseEventProccessor.Instance.captureEvents = true;
			gameObject.SetActive (false);
		}

        public void Activate(MessageBoxType type, string message, int seconds = 0) {
        MouseEventProccessor.Instance.captureEvents = false;
			currentType = type;
			currentMessage = message;
			currentTime = seconds;
			Activate ();
		}

        public override void closeMe() {
            // The box closes only through a button press or the timeout.
            Debug.LogWarning("Messagebox cannot be force closed!");
		}
	}
}
