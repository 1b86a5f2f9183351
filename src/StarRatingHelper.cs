using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.Globalization;

// This exists to help manage the star ratings for each level
public class StarRatingHelper {
	
	/// <summary>
	/// The ratings are read from text resources every time they are asked for. Nothing is cached.
	/// </summary>
	public StarRatingHelper ()
	{
		
	}
	
	// PackNum = 0 to 4
	public static StarRating getStarRatingForCampaignLevel(int packNum, int levelNum) {
		
		// The whole file is reloaded and parsed on every call, including once per level inside the
		// star counting loops.
		List<string> lines = new List<string>();
		
		// Load the information from the text file into the list
		TextAsset textFile = Resources.Load("StarRatings/Campaign" + (packNum + 1) + "StarTimes", typeof(TextAsset)) as TextAsset;
		if (textFile == null)
		{
    		Debug.Log("Could not read rating list.");
			// A default StarRating is returned when the file is missing, and callers then compare
			// against its default fields.
			return new StarRating();
		}
		
		StringReader sr = new StringReader(textFile.text);
		if (sr == null)
		{
    		Debug.Log("Could not read rating list");
			return new StarRating();
		}
	
		string line = sr.ReadLine();
	
		while (line != null)
		{
			lines.Add(line);
			line = sr.ReadLine();
		}
	
		// levelNum is the level that the player is last played as specified in the LevelLoader
		StarRating ratingsForLevel = new StarRating();
		// Each line of the file belongs to one level, in level order, in the form
		// "threeStarTime,twoStarTime". An index past the last line throws.
		string getLevelNumbers = lines[levelNum];
		string[] split = getLevelNumbers.Split(new char[] {','}); 
		
		// The file is written with '.' decimals, whatever the device's culture.
		ratingsForLevel.threeStarTime = float.Parse(split[0], CultureInfo.InvariantCulture);
		ratingsForLevel.twoStarTime = float.Parse(split[1], CultureInfo.InvariantCulture);
		
		return ratingsForLevel;
	}
	
	
}
