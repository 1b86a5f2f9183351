/*
 * Stores and reads player options in PlayerPrefs, one fixed key per option. Each getter first
 * writes a default if its key is absent, so after any read the key exists: 0.5 for sensitivities
 * and volumes, 0 for tilt calibration, 1 for the cat popup and Mouse for the control type. Setters
 * overwrite their key whether or not it exists. "SliderControl" and "ScrollControl" are separate
 * keys.
 */
using UnityEngine;

public class PlayerSettings
{
	
	/// <summary>
	/// The control type is stored as the enum's integer value and cast straight back; an integer
	/// with no matching member is returned as is.
	/// </summary>
	public static GameControlSettings GetPlayerControlSettings() {
		string key = "Control";
		if(!PlayerPrefs.HasKey(key)) {
			PlayerPrefs.SetInt(key, (int)GameControlSettings.Mouse);
		}
		return (GameControlSettings)PlayerPrefs.GetInt(key);
	}
	
	
	///////GETTERS
	public static float GetButtonControlSensitivity() {
		// Writing the default, instead of only returning it, makes later HasKey checks true
		// without any setter having been called.
		string key = "ButtonControl";
		if(!PlayerPrefs.HasKey(key)) {
			PlayerPrefs.SetFloat(key, 0.5f);
		}
		return PlayerPrefs.GetFloat(key);
	}
	
	public static float GetSliderControlSensitivity() {
		string key = "SliderControl";
		if(!PlayerPrefs.HasKey(key)) {
			PlayerPrefs.SetFloat(key, 0.5f);
		}
		return PlayerPrefs.GetFloat(key);
	}
	
	public static float GetTiltControlSensitivity() {
		string key = "TiltControl";
		if(!PlayerPrefs.HasKey(key)) {
			PlayerPrefs.SetFloat(key, 0.5f);
		}
		return PlayerPrefs.GetFloat(key);
	}
	public static float GetScrollControlSensitivity() {
		string key = "ScrollControl";
		if(!PlayerPrefs.HasKey(key)) {
			PlayerPrefs.SetFloat(key, 0.5f);
		}
		return PlayerPrefs.GetFloat(key);
	}
	
	public static float GetGameMusicVolume() {
		string key = "MusicVolume";
		if(!PlayerPrefs.HasKey(key)) {
			PlayerPrefs.SetFloat(key, 0.5f);
		}
		return PlayerPrefs.GetFloat(key);	
	}
	
	public static float GetGameSFXVolume() {
		string key = "SFXVolume";
		if(!PlayerPrefs.HasKey(key)) {
			PlayerPrefs.SetFloat(key, 0.5f);
		}
		return PlayerPrefs.GetFloat(key);	
	}
	
	/// <summary>
	/// Calibration defaults to 0, unlike the 0.5 used for sensitivities and volumes.
	/// </summary>
	public static float GetTiltCalibration() {
		string key = "TiltCalibration";
		if(!PlayerPrefs.HasKey(key)) {
			PlayerPrefs.SetFloat(key, 0.0f);
		}
		return PlayerPrefs.GetFloat(key);	
	}
	
	/// <summary>
	/// Stored as an int: missing defaults to 1 (on), 0 reads as false and any other value as true.
	/// </summary>
	public static bool GetCatPopup() {
		string key = "CatPopup";
		if(!PlayerPrefs.HasKey(key)) {
			PlayerPrefs.SetInt(key, 1);	
		}
		if (PlayerPrefs.GetInt(key) == 0) {
			return false;	
		}
		else {
			return true;	
		}
	}
	
	///////////SETTERS
	public static void SetButtonControlSensitivity(float sensitivity) {
			// Both branches write the same value, so the result doesn't depend on whether the key
			// already existed.
			string key = "ButtonControl";
		if(!PlayerPrefs.HasKey(key)) {
			PlayerPrefs.SetFloat(key, sensitivity);
		}
		else {
		PlayerPrefs.SetFloat(key, sensitivity);
		}
	}
	
	public static void SetSliderControlSensitivity(float sensitivity) {
		string key = "SliderControl";
		if(!PlayerPrefs.HasKey(key)) {
			PlayerPrefs.SetFloat(key, sensitivity);
		}
		else {
		PlayerPrefs.SetFloat(key, sensitivity);
		}
	}
	
	public static void SetTiltControlSensitivity(float sensitivity) {
			string key = "TiltControl";
		if(!PlayerPrefs.HasKey(key)) {
			PlayerPrefs.SetFloat(key, sensitivity);
		}
		else {
		PlayerPrefs.SetFloat(key, sensitivity);
		}
	}
	
	public static void SetScrollControlSensitivity(float sensitivity) {
			string key = "ScrollControl";
		if(!PlayerPrefs.HasKey(key)) {
			PlayerPrefs.SetFloat(key, sensitivity);
		}
		else {
		PlayerPrefs.SetFloat(key, sensitivity);
		}
	}
	
	/// <summary>
	/// Stores the enum's integer value, the form GetPlayerControlSettings casts back.
	/// </summary>
	public static void SetPlayerControlSettings(GameControlSettings control) {
		string key = "Control";
		if(!PlayerPrefs.HasKey(key)) {
			PlayerPrefs.SetInt(key, (int)control);
		}
		else {
			PlayerPrefs.SetInt(key, (int)control);
		}
	}
	
	public static void SetGameMusicVolume(float volume) {
		string key = "MusicVolume";
		if(!PlayerPrefs.HasKey(key)) {
			PlayerPrefs.SetFloat(key, volume);
		}
		else {
			PlayerPrefs.SetFloat(key, volume);	
		}
	}
	
	public static void SetGameSFXVolume(float volume) {
		string key = "SFXVolume";
		if(!PlayerPrefs.HasKey(key)) {
			PlayerPrefs.SetFloat(key, volume);
		}
		else {
			PlayerPrefs.SetFloat(key, volume);	
		}
	}
	
	public static void SetTiltCalibration(float cali ) {
		string key = "TiltCalibration";
		if(!PlayerPrefs.HasKey(key)) {
			PlayerPrefs.SetFloat(key, cali);
		}
		else {
			PlayerPrefs.SetFloat(key, cali);	
		}	
	}
	
	public static void SetCatPopup(bool willPopUp) {
		string key = "CatPopup";
		if(!PlayerPrefs.HasKey(key)) {
			// Seeds the key with 1, then overwrites it right away with 1 or 0 from the argument.
			PlayerPrefs.SetInt(key, 1);	
		}
		if (willPopUp) {
			PlayerPrefs.SetInt(key, 1);	
		}
		else {
			PlayerPrefs.SetInt(key, 0);	
		}
	}
}
