/*
 * Binds the SFX and music toggles to the saved mute flags and shows the app version.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingsController : MonoBehaviour {

    public Toggle SFXToggle;
    public Toggle MusicToggle;
    public Text VersionText;

    /// <summary>
    /// Set around the isOn assignments in Awake. Changing isOn raises the toggle's change event,
    /// and the click handlers return early while this is true, so startup neither rewrites the mute
    /// flags nor plays a sound.
    /// </summary>
    bool HackyHackyProtectToggle;

    void Awake() {
        HackyHackyProtectToggle = true;
        SFXToggle.isOn = !GlobalVars.Instance.GameData.SFXMute;
        MusicToggle.isOn = !GlobalVars.Instance.GameData.MusicMute;
        HackyHackyProtectToggle = false;
        VersionText.text = "v" + Application.version;
    }

    public void SoundToggleClick() {
        if (!HackyHackyProtectToggle) {
            GlobalVars.Instance.GameData.SFXMute = !SFXToggle.isOn;
            AudioManager.Instance.PlayButtonPress();
        }
    }

    public void MusicToggleClick() {
        if (!HackyHackyProtectToggle) {
            GlobalVars.Instance.GameData.MusicMute = !MusicToggle.isOn;
            if(GlobalVars.Instance.GameData.MusicMute) {
                AudioManager.Instance.StopMusic();
            } else {
                AudioManager.Instance.PlayMusic(AudioManager.Instance.CurrentMusicIndex, true);
            }
        }
    }
}
