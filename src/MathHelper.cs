using UnityEngine;

public class MathHelper {

	/// <summary>
	/// This class is used to handle math calculations that are easier to handle all
	/// in one place.
	/// </summary>
	public static float GetDistanceBetweenAngles(float a1, float a2){
		 // The result is always in [0, π] radians. For example, angles 0.1 and 6.2 differ by 6.1,
		 // which folds to about 0.18.
		 float result = Mathf.Abs (a1 - a2) % (2 * Mathf.PI);
		 if(result > System.Math.PI){
			result = (2 * Mathf.PI) - result;
		}
		 return result;
	}
}
