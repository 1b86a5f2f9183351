/*
 * Shows the loading message once any script sets the static isLoading flag; Start clears the flag
 * and hides the message in each new scene.
 */
using UnityEngine;

public class Loading : MonoBehaviour {
	public static bool isLoading;
	public GameObject loadingMessage;
	// Use this for initialization
	void Start () {
		isLoading = false;
		HideMessage();
	}
	
	// Update is called once per frame
	void Update () {
		if (isLoading) {
			ShowMessage();
		}
	}
	
	private void HideMessage() {
		loadingMessage.hideFlags = HideFlags.HideInHierarchy;
		loadingMessage.SetActiveRecursively(false);
	}
	
	private void ShowMessage() {
		loadingMessage.hideFlags = HideFlags.None;
		loadingMessage.SetActiveRecursively(true);
	}
}
