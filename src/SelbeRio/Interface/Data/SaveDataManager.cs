using System;
using System.Collections.Generic;
using UnityEngine;
using SimpleJSON;
using SelbeRio.Data;
using SelbeRio.Common;

namespace SelbeRio.Interface.Data
{
	public class SaveDataManager : ISettings
	{
		public event SettingsTypeDelegate SettingsChanged;

		#region Instance
		private static SaveDataManager instance;

		private SaveDataManager()
		{
			bool mobileInMobile = false;

#if !UNITY_ANDROID
			mobileInMobile = true;
#endif
            instance = this;
			saveFile = new SaveFile(ProductConfig.getInstance().SAVEFILE_FOLDER_NAME, ProductConfig.getInstance().SETTINGS_FILE_NAME, Application.isMobilePlatform | mobileInMobile);

			if (saveFile.IsNewSaveFile)
			{
				saveFile[SettingsType.RESOLUTION.ToString()] = StringUtils.resolutionToString(getActualCurrentResolution());
				saveFile[SettingsType.BACKGROUND_VOLUME.ToString()].AsFloat = 0.126f;
				saveFile[SettingsType.SFX_VOLUME.ToString()].AsFloat = 0.7f;
				saveFile[SettingsType.VOICE_VOLUME.ToString()].AsFloat = 1f;
				saveFile[SettingsType.MOVIE_VOLUME.ToString()].AsFloat = 1f;
				saveFile[SettingsType.QUALITY.ToString()].AsInt = QualitySettings.GetQualityLevel();
				saveFile[SettingsType.PLAYED_INTRO.ToString()].AsBool = false;
				saveFile[SettingsType.GGS_ASK_STATE.ToString()].AsBool = true;
				saveFile[SettingsType.GGS_AUTO_LOGIN.ToString()].AsBool = true;
				saveFile[SettingsType.OWNS_FULL_VERSION.ToString()].AsBool = false;
				saveFile[SettingsType.USED_KEY.ToString()].AsBool = false;
				saveFile[SettingsType.VERSION.ToString()].AsInt = SETTINGS_FILE_VERSION;
				saveFile[SettingsType.PROMPT_FOR_UPDATE.ToString()].AsBool = true;
				saveFile[SettingsType.ACCEPTED_PRIVACY_POLICY.ToString()].AsBool = false;
				saveFile[SettingsType.OFFLINE_VIDEO.ToString()].AsBool = false;

				saveFile.Flush();
			}

			if (saveFile[SettingsType.VERSION.ToString()].AsInt < SETTINGS_FILE_VERSION)
			{
				updateSaveFile();
			}
		}
		#endregion //Instance

		#region Variables
		public bool promptForUpdate
		{
			get { return saveFile[SettingsType.PROMPT_FOR_UPDATE.ToString()].AsBool; }
			set
			{
				saveFile[SettingsType.PROMPT_FOR_UPDATE.ToString()].AsBool = value;
				applySettingsChange(SettingsType.PROMPT_FOR_UPDATE); 
			}
		}

		public bool UsedKeyToActivate
		{
			get { return saveFile[SettingsType.USED_KEY.ToString()].AsBool; }
			set
			{
				saveFile[SettingsType.USED_KEY.ToString()].AsBool = value;
				applySettingsChange(SettingsType.USED_KEY);
			}
		}

		public bool GGSAutoLogin
		{
			get { return saveFile[SettingsType.GGS_AUTO_LOGIN.ToString()].AsBool; }
			set
			{
				saveFile[SettingsType.GGS_AUTO_LOGIN.ToString()].AsBool = value;
				applySettingsChange(SettingsType.GGS_AUTO_LOGIN);
			}
		}

		public float backgroundVolume
		{
			get { return saveFile[SettingsType.BACKGROUND_VOLUME.ToString()].AsFloat; }
			set
			{
				if (value < 0 || value > 1)
				{
					throw new Exception("Invalid value, must be between 0f and 1f!");
				}
				saveFile[SettingsType.BACKGROUND_VOLUME.ToString()].AsFloat = value;
				applySettingsChange(SettingsType.BACKGROUND_VOLUME);
				Sound.SoundManager.getInstance().getLayerByName("BACKGROUND").Volume = value;
			}
		}

		public float sfxVolume
		{
			get { return saveFile[SettingsType.SFX_VOLUME.ToString()].AsFloat; }
			set
			{
				if (value < 0 || value > 1)
				{
					throw new Exception("Invalid value, must be between 0f and 1f!");
				}
				saveFile[SettingsType.SFX_VOLUME.ToString()].AsFloat = value;
				applySettingsChange(SettingsType.SFX_VOLUME);
				Sound.SoundManager.getInstance().getLayerByName("SFX").Volume = value;
			}
		}

		public float voiceVolume
		{
			get { return saveFile[SettingsType.VOICE_VOLUME.ToString()].AsFloat; }
			set
			{
				if (value < 0 || value > 1)
				{
					throw new Exception("Invalid value, must be between 0f and 1f!");
				}
				saveFile[SettingsType.VOICE_VOLUME.ToString()].AsFloat = value;
				applySettingsChange(SettingsType.VOICE_VOLUME);
				Sound.SoundManager.getInstance().getLayerByName("VOICE").Volume = value;
			}
		}

		public float MovieVolume
		{
			get { return saveFile[SettingsType.MOVIE_VOLUME.ToString()].AsFloat; }
			set
			{
				if (value < 0 || value > 1)
				{
					throw new Exception("Invalid value, must be between 0f and 1f!");
				}
				saveFile[SettingsType.MOVIE_VOLUME.ToString()].AsFloat = value;
				applySettingsChange(SettingsType.MOVIE_VOLUME);
			}
		}

		public int QualityLevel
		{
			get { return saveFile[SettingsType.QUALITY.ToString()].AsInt; }
			set
			{
				if (value < 0 || value >= QualitySettings.names.Length)
				{
					throw new Exception("Invalid value, must be between 0 and " + QualitySettings.names.Length + "!");
				}
				saveFile[SettingsType.QUALITY.ToString()].AsInt = value;
				applySettingsChange(SettingsType.QUALITY);
			}
		}

		public string QualityLevelName
		{
			get
			{
				return QualitySettings.names[QualityLevel];
			}
		}

		public bool playedIntro
		{
			get { return saveFile[SettingsType.PLAYED_INTRO.ToString()].AsBool; }
			set
			{
				saveFile[SettingsType.PLAYED_INTRO.ToString()].AsBool = value;
				applySettingsChange(SettingsType.PLAYED_INTRO);
			}
		}

		private bool _isFullScreen = true;
		public bool isFullScreen
		{
			get
			{
				return _isFullScreen;
			}
			set
			{
				_isFullScreen = value;
			}
		}

		public Resolution resolution
		{
			get { return StringUtils.stringToResolution(saveFile[SettingsType.RESOLUTION.ToString()]); }
			set
			{
				saveFile[SettingsType.RESOLUTION.ToString()] = StringUtils.resolutionToString(value);
				applySettingsChange(SettingsType.RESOLUTION);
			}
		}

		public bool OfflineVideoStorage
		{
			get { return saveFile[SettingsType.OFFLINE_VIDEO.ToString()].AsBool; }
			set
			{
				saveFile[SettingsType.OFFLINE_VIDEO.ToString()].AsBool = value;
				applySettingsChange(SettingsType.OFFLINE_VIDEO);
			}
		}

		public bool GGSAskState
		{
			get { return saveFile[SettingsType.GGS_ASK_STATE.ToString()].AsBool; }
			set
			{
				saveFile[SettingsType.GGS_ASK_STATE.ToString()].AsBool = value;
				applySettingsChange(SettingsType.GGS_ASK_STATE);
			}
		}

		public bool AcceptedPrivacyPolicy
		{
			get { return saveFile[SettingsType.ACCEPTED_PRIVACY_POLICY.ToString()].AsBool; }
			set
			{
				saveFile[SettingsType.ACCEPTED_PRIVACY_POLICY.ToString()].AsBool = value;
				applySettingsChange(SettingsType.ACCEPTED_PRIVACY_POLICY);
			}
		}

		private bool ownsGames;
		public bool OwnsFullVersion
		{
			get
			{
				return ownsGames;
			}
			set
			{
				if (value != ownsGames)
				{
					ownsGames = value;
					if (SettingsChanged != null)
					{
						SettingsChanged(SettingsType.OWNS_FULL_VERSION);
					}
				}
			}

		}
		#endregion

		#region Helper
		public Resolution getActualCurrentResolution()
		{
			Resolution temp = new Resolution();
			temp.width = Screen.width;
			temp.height = Screen.height;
			return temp;
		}

		private void applySettingsChange(SettingsType type)
		{
			saveFile.Flush();
			if (SettingsChanged != null) SettingsChanged(type);
		}

		public void resetSettingsChangedEvent() { SettingsChanged = null; }

		private void updateSaveFile()
		{
			if (saveFile[SettingsType.VERSION.ToString()].AsInt < 2)
			{
				saveFile[SettingsType.OFFLINE_VIDEO.ToString()].AsBool = false;
			}
			if (saveFile[SettingsType.VERSION.ToString()].AsInt < 3)
			{
				saveFile[SettingsType.GGS_ASK_STATE.ToString()].AsBool = true;
			}
			if (saveFile[SettingsType.VERSION.ToString()].AsInt < 4)
			{
				saveFile[SettingsType.GGS_AUTO_LOGIN.ToString()].AsBool = true;
			}
			if (saveFile[SettingsType.VERSION.ToString()].AsInt < 4)
			{
				saveFile[SettingsType.OWNS_FULL_VERSION.ToString()].AsBool = true;
			}
			if (saveFile[SettingsType.VERSION.ToString()].AsInt < 5)
			{
				saveFile[SettingsType.USED_KEY.ToString()].AsBool = false;
			}
			if (saveFile[SettingsType.VERSION.ToString()].AsInt < 6)
			{
				saveFile[SettingsType.PROMPT_FOR_UPDATE.ToString()].AsBool = true;
			}
			if (saveFile[SettingsType.VERSION.ToString()].AsInt < 8)
			{
				saveFile[SettingsType.ACCEPTED_PRIVACY_POLICY.ToString()].AsBool = false;
			}
			saveFile[SettingsType.VERSION.ToString()].AsInt = SETTINGS_FILE_VERSION;
			saveFile.Flush();

			Debug.Log("Performed SaveFileUpdate");
		}

		public static SaveDataManager getInstance()
		{
			if (instance == null) new SaveDataManager();
			return instance;
		}

		const int SETTINGS_FILE_VERSION = 8;


		SaveFile saveFile;

		public void SetCustom<T>(string name, T value)
		{
			int fake;
			foreach (SettingsType t in Enum.GetValues(typeof(SettingsType)))
			{
				if (name == t.ToString())
				{
					throw new Exception("Invalid custom flag name, cannot be the same as a flag name defined in SettingsType!");
				}
			}
			if (Int32.TryParse(name, out fake))
			{
				throw new Exception("Custom flag name cannot be number.");
			}

			if (!CheckType<T>())
			{
				throw new Exception("Invalid type for custom flag, it can be string, int, bool or float!");
			}

			if (typeof(T) == typeof(string))
			{
				saveFile[name] = (object)value as string;
			}
			if (typeof(T) == typeof(int))
			{
				saveFile[name].AsInt = Convert.ToInt32(value);
			}
			if (typeof(T) == typeof(bool))
			{
				saveFile[name].AsBool = Convert.ToBoolean(value);
			}
			if (typeof(T) == typeof(float))
			{
				saveFile[name].AsFloat = (float)Convert.ToDouble(value);
			}
			saveFile.Flush();
		}

		public bool GetCustom<T>(string name, out T result)
		{
			if (!CheckType<T>())
			{
				throw new Exception("Invalid type for custom flag, it can be string, int, bool or float!");
			}

			if (!saveFile.HasFlag(name))
			{
				if (typeof(T) == typeof(string))
				{
					result = (T)System.Convert.ChangeType("", typeof(T));
				}
				else if (typeof(T) == typeof(int))
				{
					result = (T)System.Convert.ChangeType(0, typeof(T));
				}
				else if (typeof(T) == typeof(bool))
				{
					result = (T)System.Convert.ChangeType(false, typeof(T));
				}
				else
				{
					result = (T)System.Convert.ChangeType(0f, typeof(T));
				}
				Debug.LogWarning("Custom flag was not defined, returning null/0/false");
				return false;
			}
			if (typeof(T) == typeof(string))
			{
				result = (T)System.Convert.ChangeType(saveFile[name].Value.ToString(), typeof(T));
			}
			else if (typeof(T) == typeof(int))
			{
				result = (T)System.Convert.ChangeType(saveFile[name].AsInt, typeof(T));
			}
			else if (typeof(T) == typeof(bool))
			{
				result = (T)System.Convert.ChangeType(saveFile[name].AsBool, typeof(T));
			}
			else
			{
				result = (T)System.Convert.ChangeType(saveFile[name].AsFloat, typeof(T));
			}
			return true;
		}

		bool CheckType<T>()
		{
			List<Type> validTypes = new List<Type>();
			validTypes.Add(typeof(string));
			validTypes.Add(typeof(int));
			validTypes.Add(typeof(bool));
			validTypes.Add(typeof(float));
			foreach (Type t in validTypes)
			{
				if (typeof(T) == t)
				{
					return true;
				}
			}
			return false;
		}

		public void SetOwnershipNotify(bool ownsGame)
		{
			this.ownsGames = ownsGame;
		}

		#endregion
	}
}
