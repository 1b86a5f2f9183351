using System.Collections.Generic;
using UnityEngine;
using System.IO;

public class LevelNameHelper{
	
	/*
		Return the name of the level from the corresponding pack and number
	*/
	public static string getLevelName(LevelType levelType, int packNum, int levelNum)
	{
		// Only campaign and puzzle has level names
		if(levelType != LevelType.Campaign && levelType != LevelType.Puzzle)
			return string.Empty;
			
		string fileName = string.Empty;
		
		if(levelType == LevelType.Campaign)
		{
			fileName = "LevelNames/CampaignPack";
		}
		else
		{
			fileName = "LevelNames/PuzzlePack";
		}
		
		// Add in the packNumber
		fileName += (packNum + 1).ToString();

		// Load the list
		TextAsset levelNameList = (TextAsset)Resources.Load(fileName);
		
		List<string> lines = new List<string>();
		
		if(levelNameList == null)
		{
			Debug.Log("Could not read level name list.");
			return string.Empty;
		}
		
		StringReader packListReader = new StringReader(levelNameList.text);
		
		if(packListReader == null)
		{
			Debug.Log("Could not level name list");
			return string.Empty;
		}
		
		string line = packListReader.ReadLine();
		while (line != null)
		{
			lines.Add(line);
			line = packListReader.ReadLine();
		}
		
		// There is no range check, so a levelNum past the end of the file throws instead of
		// returning empty.
		return lines[(int)levelNum];
	}
}
