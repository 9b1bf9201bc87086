using UnityEngine;

namespace SelbeRio.Data
{
    /// <summary>
    /// The user's settings as the menu and its canvases read and change them.
    /// </summary>
    public interface ISettings
    {
        event SettingsTypeDelegate SettingsChanged;

        bool OwnsFullVersion { get; }
        float backgroundVolume { get; }
        float sfxVolume { get; set; }
        float voiceVolume { get; set; }
        float MovieVolume { get; }
        bool playedIntro { get; set; }
        bool promptForUpdate { get; set; }
        bool isFullScreen { get; }
        Resolution resolution { set; }
        int QualityLevel { get; set; }
        string QualityLevelName { get; }
        bool UsedKeyToActivate { set; }

        Resolution getActualCurrentResolution();
        void SetOwnershipNotify(bool ownsGame);
    }
}
