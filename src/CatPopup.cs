using UnityEngine;
using System.Collections.Generic;
using System.IO;

public class CatPopup : MonoBehaviour {
	
	public Animation flyIn;
	public TextMesh exclamationText;
	public TextMesh multiplierText;
	
	private List<string> goodExclamations;

	// Use this for initialization
	void Start () {
		// read the good exclamations in from the file
		goodExclamations = new List<string>();
		
		// Each line of goodphrases is one exclamation. If the file is missing the list stays
		// empty.
		TextAsset textFile = Resources.Load("Phrases/goodphrases", typeof(TextAsset)) as TextAsset;
		if (textFile == null)
		{
    		Debug.Log("Could not read phrase list.");
			return;
		}
		
		StringReader sr = new StringReader(textFile.text);
		if (sr == null)
		{
    		Debug.Log("Could not read phrase list");
			return;
		}
		
		string line = sr.ReadLine();

		while (line != null)
		{
			goodExclamations.Add(line);
			line = sr.ReadLine();
		}
	}
	
	public string getRandomExclamation() {
		// An empty list always throws here.
		int index = Random.Range(0, goodExclamations.Count);
		return goodExclamations[index];
	}
	
	public void displayPopup(string exclamation, string multiplier) {
		gameObject.SetActiveRecursively(true);
		// Setting this to 0 is the same as HideFlags.None and undoes the HideInHierarchy set in
		// hidePopup.
		gameObject.hideFlags = 0;
		
		exclamationText.text = exclamation;
		multiplierText.text = multiplier;
		
		// choose between 2 different animations, for variety sake!
		float r = Random.value;
		// Two animations are picked at roughly equal odds. They are named by clip, so those clips
		// must exist on flyIn.
		if(r > 0.5) {
			flyIn.Play("CatPopup");
		}
		else {
			flyIn.Play("CatPopup2");
		}
	
	}
	
	public void hidePopup() {
		gameObject.SetActiveRecursively(false);
		gameObject.hideFlags = HideFlags.HideInHierarchy;
		
		// Rewinding before stopping leaves the animation at its first frame, so the next
		// displayPopup starts from the beginning.
		flyIn.Rewind();
		flyIn.Stop();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
