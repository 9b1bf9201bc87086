using UnityEngine.UI;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using SelbeRio.Events;
using SelbeRio.Interface.Android;
using SelbeRio.Interface.DRM;
using SelbeRio.Data;
using SelbeRio.Interface.DRM.Code.Activation;

namespace SelbeRio.Interface.UI {
	/// <summary>
	/// Generic Buy box for the applications that are using the license key activation method.
	/// </summary>
	public class BuyBox : InterfaceCanvasElement {

        /// <summary>
        /// Panel that contains the buy question.
        /// </summary>
        public GameObject questionPanel;

        /// <summary>
        /// Panel that contains the code activation.
        /// </summary>
        public GameObject codePanel;

        /// <summary>
        /// Panel que contains the  error.
        /// </summary>
        public GameObject errorPanel;

        /// <summary>
        /// Close button for the activation code panel.
        /// </summary>
        public Button closeButton;

        /// <summary>
        /// Buy book button from the question panel.
        /// </summary>
        public Button buyButton;

        /// <summary>
        /// Show code panel button.
        /// </summary>
        public Button showActivateButton;

        /// <summary>
        /// Activate code panel button.
        /// </summary>
        public Button activateButton;

        /// <summary>
        /// Ok button for the error panel.
        /// </summary>
        public Button errPanelOkButton;

        /// <summary>
        /// Text field for the activation code.
        /// </summary>
        public TMP_InputField codeInputField;

        /// <summary>
        /// Text area for the error panel.
        /// </summary>
        public TextMeshProUGUI activateErrorText;

        /// <summary>
        /// Display info for the user.
        /// </summary>
        public string buyBoxVersion;

		/// <summary>
		/// The settings.
		/// </summary>
		private ISettings settings;

		/// <summary>
		/// The activator instance.
		/// </summary>
		private Activator ActivatorInstance;

        /// <summary>
        /// Translatable message
        /// </summary>
        public string INVALID_KEY = "Invalid license key.";

        /// <summary>
        /// Translatable message
        /// </summary>
        public string ERROR_OCCURED = "Error occurred while validating your license key. Check your internet connection and try again.";

        /// <summary>
        /// Translatable message
        /// </summary>
        public string DEMO_OCCURED = "Your license key is either invalid or was used already.";

        /// <summary>
        /// Translatable message
        /// </summary>
        public string PLEASE_WAIT = "Verifying your license key. Please wait...";

		#region MonoBehaviour Interface
		
		/// <summary>
		/// Called when this instance is loaded.
		/// </summary>
		protected override void Awake() {
			// Awake overwrites the inspector defaults with localized text, so values typed into
			// these fields in the inspector do not survive.
			base.Awake ();
            INVALID_KEY = LanguageProvider.currentLanguage.getText("INVALID_KEY");
            ERROR_OCCURED = LanguageProvider.currentLanguage.getText("KEY_ERROR_OCCURED");
            DEMO_OCCURED = LanguageProvider.currentLanguage.getText("KEY_DEMO_OCCURED");
            PLEASE_WAIT = LanguageProvider.currentLanguage.getText("PLEASE_WAIT");
        }

		/// <summary>
		/// Start this instance.
		/// </summary>
		public virtual void Start () {
            
            // Settings are fetched in Start, not Awake, and the activation handler relies on them,
            // so activation must not run before Start.
            settings = SettingsFactory.Settings;
			// The buy button is optional, but the show, activate, close and error OK buttons are
			// used without null checks and must be assigned.
			if (buyButton != null) {
				buyButton.onClick.AddListener (delegate() {
                    // This is deploy just URL
					Application.OpenURL("https://publisher.example/soft.php?id=" + ProductConfig.getInstance().PRODUCT_ID);
				});
			}

			showActivateButton.onClick.AddListener (delegate() {
				questionPanel.SetActive (false);
				codePanel.SetActive (true);
				activateErrorText.text = "";
			});

			activateButton.onClick.AddListener (ActivateProduct);
			closeButton.onClick.AddListener (closeMe);
			errPanelOkButton.onClick.AddListener (closeMe);

			// CodeField is added only when missing, so a prefab that already carries one does not
			// get a second copy.
			if (codeInputField != null && codeInputField.GetComponent<CodeField> () == null) {
				codeInputField.gameObject.AddComponent<CodeField> ();
			}
		}

        /// <summary>
        /// Activates the product.
        /// </summary>
        protected virtual void ActivateProduct() {
            string code = codeInputField.text.ToUpper();
            // The input is upper-cased, so after upper-casing this set lowercase letters typed by
            // the user are accepted.
            string acceptedChars = "0123456789qwertyuiopasdfghjklzxcvbnm-";
            acceptedChars = acceptedChars.ToUpper();

            //Creeaza un activator
            ActivatorInstance = new Activator(ProductConfig.getInstance().PACKAGE_NAME);

            // The key must be exactly 11 characters, dashes included. Length is checked before the
            // character scan, so a wrong length always reports code 0.
            if (code.Length != 11) {
                activateErrorText.text = INVALID_KEY + LanguageProvider.currentLanguage.getText("KEY_ERROR_CODE_0");
                return;
            }

            foreach (char ch in code) {
                if (!acceptedChars.Contains(ch.ToString())) {
                    activateErrorText.text = INVALID_KEY + LanguageProvider.currentLanguage.getText("KEY_ERROR_CODE_1");
                    return;
                }
            }

            // From here on the key has passed the local checks, and the result arrives through the
            // event below.
            activateErrorText.text = PLEASE_WAIT;

            // The handler is attached before Activate, so a result raised during the Activate call
            // itself still reaches it. A fresh Activator is made for each attempt, so handlers do
            // not pile up on one instance.
            ActivatorInstance.ActivationResultRecived += HandleActivationStatusChanged;

            ActivatorInstance.Activate(code);
            // Input stays locked until a result comes back, which blocks a second activation of
            // the same key while one is pending.
            codeInputField.interactable = false;
            activateButton.interactable = false;
        }

        /// <summary>
        /// Called when the code activation returns status 
        /// </summary>
        /// <param name="result">Result.</param>
        private void HandleActivationStatusChanged(ActivationResult result) {
            codeInputField.interactable = true;
            activateButton.interactable = true;

            if (ActivatorInstance.Status == ActivatorStatus.SUCCESS) {

                // Ownership is recorded before the DRM scene loads, because LoadScene tears down
                // this box.
                settings.SetOwnershipNotify (true);
                settings.UsedKeyToActivate = true;
                Debug.Log ("Loading: DRM");
                SceneManager.LoadScene ("DRM");

            } else if (ActivatorInstance.Status == ActivatorStatus.DEMO) {

                // Each message is the localized text, then a localized error-code suffix, then the
                // metadata name, so support can tell the cases apart.
                activateErrorText.text = DEMO_OCCURED + LanguageProvider.currentLanguage.getText("KEY_ERROR_CODE_2") + result.Metadata.ToString ();

            } else {
            
                activateErrorText.text = ERROR_OCCURED + LanguageProvider.currentLanguage.getText("ERROR_CODE_3") + result.Metadata.ToString ();
            }

            // A failed attempt that is neither ERROR nor SUCCESS and has AUTH_FAIL_0 metadata
            // replaces both panels with the error panel.
            if(ActivatorInstance.Status !=ActivatorStatus.SUCCESS && ActivatorInstance.Status != ActivatorStatus.ERROR && result.Metadata == ActivationResultMetadata.AUTH_FAIL_0 ) {
                errorPanel.SetActive(true);
                codePanel.SetActive(false);
                questionPanel.SetActive(false);
            }

            codeInputField.interactable = true;
            activateButton.interactable = true;
        }

        /// <summary>
        /// Closes me.
        /// </summary>
        public override void closeMe() {
            this.gameObject.SetActive(false);
            // The box is hidden before listeners hear about the close.
            dispatchClosed();
        }

        /// <summary>
        /// Activate this instance.
        /// </summary>
        public override void Activate() {
            this.gameObject.SetActive(true);
			// Every activation starts on the question panel, with the code and error panels
			// hidden, whatever state the box was left in.
			codePanel.SetActive (false);
			questionPanel.SetActive (true);
			errorPanel.SetActive (false);
			// Mouse capture is switched off while the box is on screen.
			MouseEventProccessor.Instance.captureEvents = false;
		}

        #endregion
    }
}
