using UnityEngine; 
/// <summary>
/// Placeholder for calling the garbage collector when it is needed.
/// At the moment this class does nothing each frame.
/// </summary>
public class GarbageCollectionManager : MonoBehaviour {
	//Number of updates between each time we call the
	//garbage collector.
	public int collectGarbageEveryXFrames = 60;
	#region Functions
	void Update () {
	}
	#endregion
}
