using UnityEngine; 
/// <summary>
/// As described in the headers this class is designed simply to 
/// toggle different levels of games tutorial on and off. 
/// this is used to assist the tutorial videos and would
/// not be in the final app.
/// </summary>
public class TutorialManager : MonoBehaviour {
	#region Variables

	/// <summary>
	/// Holds all the tutorial objects that we want to access.
	/// </summary>
	public GameObject Tutorial1;
	public GameObject Tutorial2;
	public GameObject Tutorial3;
	public GameObject Tutorial4;
	public GameObject Tutorial5;
	public GameObject Tutorial6;
	public GameObject Tutorial7;
	public GameObject Tutorial8;
	#endregion
	#region Functions

	/// <summary>
	/// Calls HideAll to start with.
	/// </summary>
	void Start () {
		// Every tutorial starts hidden, so one of the show methods must be called before any
		// tutorial appears.
		hideAll();
	}
	
	/// <summary>
	/// Hides all tutorials.
	/// </summary>
	public void hideAll(){
		// Each tutorial is deactivated along with its children and hidden from the hierarchy view,
		// and the show methods undo both steps. All eight fields must be assigned in the
		// inspector, since each one is dereferenced here.
		Tutorial1.SetActiveRecursively(false);
		Tutorial1.hideFlags = HideFlags.HideInHierarchy;
		Tutorial2.SetActiveRecursively(false);
		Tutorial2.hideFlags = HideFlags.HideInHierarchy;
		Tutorial3.SetActiveRecursively(false);
		Tutorial3.hideFlags = HideFlags.HideInHierarchy;
		Tutorial4.SetActiveRecursively(false);
		Tutorial4.hideFlags = HideFlags.HideInHierarchy;
		Tutorial5.SetActiveRecursively(false);
		Tutorial5.hideFlags = HideFlags.HideInHierarchy;
		Tutorial6.SetActiveRecursively(false);
		Tutorial6.hideFlags = HideFlags.HideInHierarchy;
		Tutorial7.SetActiveRecursively(false);
		Tutorial7.hideFlags = HideFlags.HideInHierarchy;
		Tutorial8.SetActiveRecursively(false);
		Tutorial8.hideFlags = HideFlags.HideInHierarchy;
	}


	#region Tutorial Functions

	/// <summary>
	/// Shows Tutorial 1
	/// </summary>
	public void showTutorial1(){
		// Reactivates the object and its children and restores normal hierarchy visibility. Other
		// tutorials keep their state, so call hideAll first to show only one of them.
		Tutorial1.SetActiveRecursively(true);
		Tutorial1.hideFlags = HideFlags.None;
	}

	/// <summary>
	/// Shows Tutorial 2
	/// </summary>
	public void showTutorial2(){
		Tutorial2.SetActiveRecursively(true);
		Tutorial2.hideFlags = HideFlags.None;
	}
	
	/// <summary>
	/// Shows Tutorial 3
	/// </summary>
	public void showTutorial3(){
		Tutorial3.SetActiveRecursively(true);
		Tutorial3.hideFlags = HideFlags.None;
	}
	
	/// <summary>
	/// Shows Tutorial 4
	/// </summary>
	public void showTutorial4(){
		Tutorial4.SetActiveRecursively(true);
		Tutorial4.hideFlags = HideFlags.None;
	}
	
	/// <summary>
	/// Shows Tutorial 5
	/// </summary>
	public void showTutorial5(){
		Tutorial5.SetActiveRecursively(true);
		Tutorial5.hideFlags = HideFlags.None;
	}
	
	/// <summary>
	/// Shows Tutorial 6
	/// </summary>
	public void showTutorial6(){
		Tutorial6.SetActiveRecursively(true);
		Tutorial6.hideFlags = HideFlags.None;
	}
	
	/// <summary>
	/// Shows Tutorial 7
	/// </summary>
	public void showTutorial7(){
		Tutorial7.SetActiveRecursively(true);
		Tutorial7.hideFlags = HideFlags.None;
	}
	
	/// <summary>
	/// Shows Tutorial 8
	/// </summary>
	public void showTutorial8(){
		Tutorial8.SetActiveRecursively(true);
		Tutorial8.hideFlags = HideFlags.None;
	}

	#endregion
	void Update () {
	
	}
	#endregion
}
