/*
 * Sets the attached AudioSource's volume once at start from the saved sound-effect or music level,
 * chosen by isSFX.
 */
using UnityEngine;

public class AudioVolumeControl : MonoBehaviour {

    public bool isSFX = true;

    // Use this for initialization
    void Start () {
        if (isSFX) {
            gameObject.audio.volume = PlayerSettings.GetGameSFXVolume();
        }
        else {
            gameObject.audio.volume = PlayerSettings.GetGameMusicVolume();
        }
	}
}
