/*
 * The first Start in the process registers the settings and applies the saved volumes to the sound
 * layers. Every instance then tints its sprite green when the last debug game ended correct (1),
 * red for any other set value, and leaves it untouched when unset (-1).
 */
using UnityEngine;
using SelbeRio.Data;
using SelbeRio.Interface.Navigation;
using SelbeRio.Sound;
using SelbeRio.Interface.Data;
using UnityEngine.SceneManagement;

namespace SelbeRio.Interface.DebugUtils
{
	public class DebugBuildStateIndicator : MonoBehaviour
	{
		/// <summary>
		/// Static, so the setup runs once per process rather than on every scene load.
		/// </summary>
		static bool firstConstruct = true;

		public SpriteRenderer sRenderer;
		
		// Use this for initialization
		void Start()
		{
			if (firstConstruct)
			{
				firstConstruct = false;
				SettingsFactory.setSettingsReference(SaveDataManager.getInstance());
				SoundManager.getInstance().getLayerByName("BACKGROUND").Volume = SaveDataManager.getInstance().backgroundVolume;
				SoundManager.getInstance().getLayerByName("SFX").Volume = SaveDataManager.getInstance().sfxVolume;
				SoundManager.getInstance().getLayerByName("VOICE").Volume = SaveDataManager.getInstance().voiceVolume;
			}

			if (DebugBuildGameEndState.lastState == -1) return;

			Color c;

			if (DebugBuildGameEndState.lastState == 1)
			{
				c = new Color(0, 1, 0);
			}
			else
			{
				c = new Color(1, 0, 0);
			}
			sRenderer.color = c;
		}

		// Update is called once per frame
		void Update()
		{

		}
	}
}
