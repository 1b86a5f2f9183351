/*
 * Holds OpenFeint constants and maps the current level selection to an achievement id.
 */
using UnityEngine;

/// <summary>
/// This class is used to hold all of the OpenFeint achievement ids
/// and user credentials.
/// </summary>
public class OpenFeintHelper {

	public const string name = "Cranky Cat";
	
	public const string key = "YOUR_OPENFEINT_KEY";
	
	public const string secret = "YOUR_OPENFEINT_SECRET";
	
	public const string id = "YOUR_OPENFEINT_APP_ID";
	
	public const string leaderboard = "718837";

	public const int campaign1Id = 935892;
	public const int campaign2Id = 935902;
	public const int campaign3Id = 935912;
	public const int campaign4Id = 935922;
	public const int campaign5Id = 935932;
	public const int puzzle1Id = 935942;
	public const int puzzle2Id = 935952;
	public const int puzzle3Id = 935962;
	public const int puzzle4Id = 935972;
	public const int puzzle5Id = 935982;

	/// <summary>
	/// Reads LevelLoader.levelType and levelPack. Packs 0 to 4 map to the matching campaign or
	/// puzzle id, so Puzzle pack 2 returns puzzle3Id. Any other pack number, or a level type other
	/// than Campaign or Puzzle, falls through to -1 rather than a valid id.
	/// </summary>
	public static int getAchievementIdForCurrentLevel(){
		if(LevelLoader.levelType == LevelType.Campaign) {
			switch(LevelLoader.levelPack){
				case 0:
					return campaign1Id;
				case 1:
					return campaign2Id;
				case 2:
					return campaign3Id;
				case 3:
					return campaign4Id;
				case 4:
					return campaign5Id;
			// Breaking out of the switch lets the method fall through to the final return of -1.
			default:
				break;
			}
		}else if(LevelLoader.levelType == LevelType.Puzzle){
			switch (LevelLoader.levelPack) {
			case 0:
				return puzzle1Id;
			case 1:
				return puzzle2Id;
			case 2:
				return puzzle3Id;
			case 3:
				return puzzle4Id;
			case 4:
				return puzzle5Id;
			default:
				break;
			}
			
		}
		//Out of range.
		return -1;
	}
}
