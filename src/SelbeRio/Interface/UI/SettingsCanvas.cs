/*
 * Lets the player step through Unity quality levels and set the effects and voice volumes in the
 * shared settings object. The first Activate runs Init, which fetches the settings and wires up
 * the buttons. Every Activate reloads the current quality level and slider values. Volume changes
 * are stored as soon as a slider moves. A quality choice takes effect only through Apply, which
 * also schedules the canvas to close.
 */
using SelbeRio.Events;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace SelbeRio.Interface.UI {
	/// <summary>
	/// generic settings canvas. has quality, sound voice and sfx options only
	/// </summary>
	public class SettingsCanvas : InterfaceCanvasElement{

		public Text qualityText;
		public Button[] qualityButtons;
		public Button applyButton;
		public Button closeButton;
		public Slider sfxVolumeSlider;
		public Slider voiceVolumeSlider;

		private SelbeRio.Data.ISettings settings;

		private bool initDone;
		private int currentQualityIndex;

		/// <summary>
		/// Runs from Activate rather than from Unity's Awake, so base.Awake is called here to pick
		/// up the Canvas component.
		/// </summary>
		protected void Init(){
			settings = SelbeRio.Data.SettingsFactory.Settings;
			base.Awake();
			initDone = true;
			qualityButtons [0].onClick.AddListener (delegate {
				changeQuality (-1);
			});
			qualityButtons [1].onClick.AddListener (delegate {
				changeQuality (1);
			});
			applyButton.onClick.AddListener (applyVisuals);
			closeButton.onClick.AddListener (closeMe);
		}

		public override void closeMe () {
			this.gameObject.SetActive(false);
			dispatchClosed ();
		}

		private void applyVisuals(){
			// Closing waits 0.1 s, while the quality change below is applied at once, and only
			// when it differs from the stored level.
			Invoke("closeMe",0.1f);
			if (currentQualityIndex != settings.QualityLevel) {
				settings.QualityLevel = currentQualityIndex;
				QualitySettings.SetQualityLevel (currentQualityIndex);
			}
		}

		private void changeQuality(int direction){
			// Example: with 6 quality names and the index at 5, a step of +1 gives 6, which is out
			// of range, so the click is ignored.
			if (currentQualityIndex + direction < 0 || currentQualityIndex + direction >= QualitySettings.names.Length) {
				return;
			}
			currentQualityIndex += direction;
			qualityText.text = QualitySettings.names [currentQualityIndex];
		}

		private void sfxVolumeChange(float newVolume){
			settings.sfxVolume = newVolume;
		}

		private void voiceVolumeChange(float newVolume){
			settings.voiceVolume = newVolume;
		}

		public override void Activate () {
			if (!initDone) {
				Init ();
			}
			MouseEventProccessor.Instance.captureEvents = false;
			qualityText.text = settings.QualityLevelName;
			currentQualityIndex = QualitySettings.GetQualityLevel ();
			if (sfxVolumeSlider != null) {
				// Listeners are removed before the stored values are put into the sliders, so that
				// loading does not write back through the handlers. They are added again
				// afterwards, once each, so they do not pile up over repeated activations.
				sfxVolumeSlider.onValueChanged.RemoveAllListeners ();
			}
			if (voiceVolumeSlider != null) {
				voiceVolumeSlider.onValueChanged.RemoveAllListeners ();
			}
			if (sfxVolumeSlider != null) {
				sfxVolumeSlider.value = settings.sfxVolume;
			}
			if (voiceVolumeSlider != null) {
				voiceVolumeSlider.value = settings.voiceVolume;
			}
			if (sfxVolumeSlider != null) {
				sfxVolumeSlider.onValueChanged.AddListener (sfxVolumeChange);
			}
			if (voiceVolumeSlider != null) {
				voiceVolumeSlider.onValueChanged.AddListener (voiceVolumeChange);
			}
			MouseEventProccessor.Instance.captureEvents = false;
			this.gameObject.SetActive(true);
		}
	}
}
