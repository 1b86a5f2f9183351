/*
 * Builds the starting board by passing ball types and grid cells to the ball manager. Start calls
 * Load, which uses the static levelType, levelPack and levelNumber to look up a pack list, then a
 * pack name, then a level name from text resources. It then either parses that level file or, for
 * Extreme, Cluster, Casual and Matching, builds a board another way. Level files are read line by
 * line: each line is a row and each character a column, mapped to a ball type, and unmapped
 * characters leave the cell empty. The static random pickers return ball types from weighted
 * lists.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.IO;

public class LevelLoader : MonoBehaviour
{
	public BallManager mBallManager;
	
	/// <summary>
	/// Static, so the chosen pack, level and mode are shared by every instance and kept across
	/// scene loads; the lookup methods may overwrite levelPack and levelNumber when the mode is
	/// Splash or forceFirstLevel is set.
	/// </summary>
	public static int levelPack;
	public static int levelNumber;
	/// <summary>
	/// When true, the next lookup uses pack 0 and level 0; GetLevelToLoad clears it, so
	/// GetPackToLoad has to run first for both indices to be forced.
	/// </summary>
	public static bool forceFirstLevel = false;
	public static LevelType levelType = LevelType.Campaign;
	
	public FirstBallSpinner spinner;
	
	void Start ()
	{
		Load();
	}
	
	/// <summary>
	/// All three name lookups run before the mode is checked, even for modes that never use the
	/// level name, so their side effects on the static indices happen on every load.
	/// </summary>
	public void Load()
	{
		// Locate our pack list
		string packListToLoad = GetPackListToLoad();
		
		// Get our level pack
		string packToLoad = GetPackToLoad(packListToLoad);
		
		// Get our level
		string levelToLoad = GetLevelToLoad(packToLoad);
		
		// Load it
		if (levelType != LevelType.Extreme && levelType != LevelType.Casual && levelType != LevelType.Cluster && levelType != LevelType.Matching)
		{
			// Any mode other than the four listed above reads a level file.
			LoadLevel(levelToLoad);
		}
		else
		{
			if (levelType == LevelType.Extreme || levelType == LevelType.Cluster)
			{
				// Extreme and Cluster both get the same random 19-cell hex.
				GenerateLevel();
			}
			else
				if(levelType == LevelType.Casual)
				{
					LoadRandomCasualLevel(mBallManager);
				} 
				else if(levelType == LevelType.Matching)
				{
					LoadMatchingLevel(mBallManager);
				}
		}
	}
	
	/// <summary>
	/// Fills a 5x5 area with the centre (2,2) forced Black. The condition drops the corner cells
	/// (0,0), (4,0), (4,1), (0,4), (4,3) and (4,4) to round the shape into a hex of 19 cells.
	/// </summary>
	void GenerateLevel()
	{
		for (int x = 0; x < 5; x++)
		{
			for (int y = 0; y < 5; y++)
			{
				BallType ball = GetRandomBallColour();
				
				// The centre is always Black, and the shape condition keeps (2,2), so every
				// generated board has it.
				if (x == 2 && y == 2)
				{
					ball = BallType.Black;
				}
                
				if ((x >= 1 || y >= 1) && (x <= 3 || y <= 2) && (x >= 1 || y <= 3) && (x <= 3 || y >= 2))
				{
					mBallManager.AddBallToMainGroup(ball, x, y, true);
				}
			}
		}
	}
    
	/// <summary>
	/// Fills the whole 9x9 grid, 81 balls, with random colours; the centre (4,4) is Black only when
	/// isFirst is set.
	/// </summary>
	public static void GenerateLevelForCasual(bool isFirst, BallManager manager)
	{
		Debug.Log("What is calling me");
        
		for (int x = 0; x < 9; x++)
		{
			for (int y = 0; y < 9; y++)
			{
					BallType ball = GetRandomBallColour();
					if (x == 4 && y == 4 && isFirst)
					{
						ball = BallType.Black;    

					}

					manager.AddBallToMainGroup(ball, x, y, true);
			}
		}
	}
	
	public static void LoadMatchingLevel(BallManager manager)
	{
		// Unlike the casual loader, the layout here is fixed and ball types are placed exactly as
		// written.
		TextAsset levelToUse = (TextAsset)Resources.Load("MatchingInfinite/MatchingInfinite", typeof(TextAsset));
		if(levelToUse == null)
		{
			Debug.Log("Could not find level");
			return;
		}
		StringReader levelReader = new StringReader(levelToUse.text);
		if(levelReader == null)
		{
			Debug.Log("Could not read file");
			return;
		}
		
		string line = levelReader.ReadLine();
		int row = 0;
		while(line != null)
		{
			char[] characters = line.ToCharArray();
			
			for(int x = 0; x < characters.Length; x++)
			{
				// The column comes from the character index, so a character mapping to None still
				// advances x and leaves a gap.
				BallType type = getBallTypeForCharacter(characters[x]);
				
				if(type != BallType.None)
				{
					manager.AddBallToMainGroup(type, x, row, true);
				}
			}
			
			row++;
			line = levelReader.ReadLine();
		}
		
	}
	
	public static void LoadRandomCasualLevel(BallManager manager)
	{
		TextAsset casualPresets = (TextAsset)Resources.Load("CasualMode/CasualPresets", typeof(TextAsset));
		
		if(casualPresets == null)
		{
			Debug.Log("Files doesn't exist");
			return;
		}
		
		StringReader presetreader = new StringReader(casualPresets.text);
		List<string> listOfPresets = new List<string>();
		
		if(presetreader == null)
		{
			Debug.Log("Cannot read the list");
			return ;
		}
		string preset = presetreader.ReadLine();
		while(preset != null)
		{
			listOfPresets.Add(preset);
			preset = presetreader.ReadLine();
		}
		// Random.Range with ints excludes the upper bound, so each preset line is equally likely:
		// with 4 presets the index is 0 to 3.
		LoadLevelRandomColourized(listOfPresets[UnityEngine.Random.Range(0, listOfPresets.Count)], manager);
	}
	
	/// <summary>
	/// Uses the preset only for its layout: every non-empty cell except Black, including bombs,
	/// wildcards and indestructible balls, is replaced by a random colour from GetRandomBallColour.
	/// </summary>
	public static void LoadLevelRandomColourized(string preset, BallManager manager)
	{
		TextAsset text = (TextAsset)(Resources.Load("CasualMode/Casual_"+preset, typeof(TextAsset)));
		
		if(text == null)
		{
			Debug.Log("File doesn't exist");
			return;
		}
		StringReader levelReader = new StringReader(text.text);
		
		if(levelReader == null)
		{
			Debug.Log("Cannot be read");
			return;
		}
		
		string line = levelReader.ReadLine();
		int row = 0;
		while(line != null)
		{
			char[] characters = line.ToCharArray();
			
			for(int x =0; x < characters.Length; x++)
			{
				BallType type = getBallTypeForCharacter(characters[x]);
				
				if(type != BallType.None)
				{
					if(type != BallType.Black)
					{
						type = GetRandomBallColour();
					}
					manager.AddBallToMainGroup(type, x, row, true);
				}
			}
			
			row++;
			line = levelReader.ReadLine();
			
		}
	}
	
	/// <summary>
	/// Ten entries give weights of 7 WildCard, 2 Bomb and 1 ChainReaction, so 70%, 20% and 10%.
	/// </summary>
	public static BallType GetRandomSpecialBall()
	{
		List<BallType> randomisationList = new List<BallType>();
		
		randomisationList.Add(BallType.WildCard);
		randomisationList.Add(BallType.WildCard);
		randomisationList.Add(BallType.WildCard);
		randomisationList.Add(BallType.WildCard);
		randomisationList.Add(BallType.WildCard);
		randomisationList.Add(BallType.WildCard);
		randomisationList.Add(BallType.WildCard);
		randomisationList.Add(BallType.Bomb);
		randomisationList.Add(BallType.Bomb);
		randomisationList.Add(BallType.ChainReaction);
		
		return randomisationList[UnityEngine.Random.Range(0, randomisationList.Count)];	
	}
	
	/// <summary>
	/// Five plain colours, each 20%; no double or special types.
	/// </summary>
	public static BallType GetRandomMatchingBall()
	{
		List<BallType> randomisationList = new List<BallType>();
		
		randomisationList.Add(BallType.Blue);
		randomisationList.Add(BallType.Green);
		randomisationList.Add(BallType.Yellow);
		randomisationList.Add(BallType.Red);
		randomisationList.Add(BallType.Purple);
		
		return randomisationList[UnityEngine.Random.Range(0, randomisationList.Count)];
	}
	
	/// <summary>
	/// Five single and five double colours, each with a 1 in 10 chance.
	/// </summary>
	public static BallType GetRandomBallColour()
	{
		List<BallType> randomisationList = new List<BallType>();
		randomisationList.Add(BallType.Red);
		randomisationList.Add(BallType.Green);
		randomisationList.Add(BallType.Blue);
		randomisationList.Add(BallType.Purple);
		randomisationList.Add(BallType.Yellow);
		randomisationList.Add(BallType.DoubleRed);
		randomisationList.Add(BallType.DoubleGreen);
		randomisationList.Add(BallType.DoubleBlue);
		randomisationList.Add(BallType.DoublePurple);
		randomisationList.Add(BallType.DoubleYellow);
		
		return randomisationList[UnityEngine.Random.Range(0, randomisationList.Count)];
	}
	
	public static BallType GetRandomBallColour(float furthestBallDist, float maxDist, int numberOfBalls)
	{
		Debug.Log("Number of balls on the field is " + (numberOfBalls - 1) );
		
		
		
		// Starts from 11 equally likely entries, the ten colours and one WildCard; the special
		// entries below are added only when the furthest ball is at least 16% of maxDist and
		// numberOfBalls - 1 is at least 26.
		List<BallType> randomisationList = new List<BallType>();
		randomisationList.Add(BallType.Red);
		randomisationList.Add(BallType.Green);
		randomisationList.Add(BallType.Blue);
		randomisationList.Add(BallType.Purple);
		randomisationList.Add(BallType.Yellow);
		randomisationList.Add(BallType.DoubleRed);
		randomisationList.Add(BallType.DoubleGreen);
		randomisationList.Add(BallType.DoubleBlue);
		randomisationList.Add(BallType.DoublePurple);
		randomisationList.Add(BallType.DoubleYellow);
		randomisationList.Add (BallType.WildCard);
		
		
		//Check for distance and spawn in wilds based from distance.
		if((furthestBallDist / maxDist * 100) >= 16 && numberOfBalls - 1 >= 26)
		{
			// Each started 40 points of distance percentage above 16 adds one batch of five
			// entries. At 50%, (50-16)/40 = 0.85 rounds up to 1, giving 16 entries with 2
			// WildCard. At 100%, 84/40 = 2.1 rounds up to 3, giving 26 entries with 4 WildCard, 6
			// Bomb and 6 ChainReaction. Exactly 16% gives ratio 0 and adds nothing.
			float ratio = Mathf.Ceil(((furthestBallDist / maxDist * 100) - 16)/40);
			
			for (int i = 0; i < ratio; i ++)
			{
				randomisationList.Add (BallType.WildCard);
				randomisationList.Add (BallType.Bomb);
				randomisationList.Add (BallType.Bomb);
				randomisationList.Add (BallType.ChainReaction);
				randomisationList.Add (BallType.ChainReaction);
				
			}
			
			Debug.Log("Chance of Getting a Wild Ball = " + (ratio/randomisationList.Count) * 100);
			Debug.Log("Chance of Getting a Bomb Ball = " + ((ratio * 2)/randomisationList.Count) * 100);
			Debug.Log("Chance of Getting a Chain Ball = " + ((ratio * 2)/randomisationList.Count) * 100);
			
		}
		
		return randomisationList[UnityEngine.Random.Range(0, randomisationList.Count)];
	}
	
	/// <summary>
	/// Four copies of the ten colours and WildCard, plus two Bombs and one ChainReaction, give 47
	/// entries: each colour and WildCard 4/47, Bomb 2/47, ChainReaction 1/47.
	/// </summary>
	public static BallType GetRandomBallType()
	{
		List<BallType> randomisationList = new List<BallType>();
		for(int i = 0; i < 4; i++)
		{
			randomisationList.Add(BallType.Red);
			randomisationList.Add(BallType.Green);
			randomisationList.Add(BallType.Blue);
			randomisationList.Add(BallType.Purple);
			randomisationList.Add(BallType.Yellow);
			randomisationList.Add(BallType.DoubleRed);
			randomisationList.Add(BallType.DoubleGreen);
			randomisationList.Add(BallType.DoubleBlue);
			randomisationList.Add(BallType.DoublePurple);
			randomisationList.Add(BallType.DoubleYellow);
			randomisationList.Add(BallType.WildCard);
		}
		for(int i = 0; i < 2; i++)
		{
			randomisationList.Add(BallType.Bomb);
		}
		randomisationList.Add(BallType.ChainReaction);
		
		return randomisationList[UnityEngine.Random.Range(0, randomisationList.Count)];
	}
	
	
	/// <summary>
	/// Reads Levels/&lt;name&gt; and places each mapped character at (column, row), except the very
	/// first character, which sets the first ball to spawn instead of going on the board.
	/// </summary>
	void LoadLevel(string levelToLoad)
	{
		TextAsset levelToUse = (TextAsset)Resources.Load("Levels/" + levelToLoad, typeof(TextAsset));
		
		if(levelToUse == null)
		{
			Debug.Log("could not read test level file.");
			return;
		}
		
		StringReader levelReader = new StringReader(levelToUse.text);
		
		bool hasFirstBall = false;
		BallType firstBall = BallType.Blue;
		
		List<BallType> ballColours = new List<BallType>();
		
		if(levelReader == null)
		{
			Debug.Log("could not read test level file.");
			return;
		}
		
		string line = levelReader.ReadLine();
		int row = 0;
		while(line != null)
		{
			char[] characters = line.ToCharArray();
			
			for(int x = 0; x < characters.Length; x++)
			{
				BallType type = getBallTypeForCharacter(characters[x]);
				
				if(x == 0 && row == 0)
				{
					// Called even when the character maps to None, so the manager is always told
					// about the first ball; only a real type sets hasFirstBall.
					mBallManager.setFirstBallToSpawn(type);
					
					if(type != BallType.None)
					{
						firstBall = type;
						hasFirstBall = true;
					}
					
				}
				else if(type != BallType.None)
				{
					// Only types Ball.IsColour accepts are collected, one entry per ball with
					// duplicates kept; doubles go in as the result of getSingleFromDouble.
					if(Ball.IsColour(type))
					{
						if(Ball.isColourDouble(type))
						{
							ballColours.Add(Ball.getSingleFromDouble(type));
						}
						else
						{
							ballColours.Add(type);
						}
					}
					
					mBallManager.AddBallToMainGroup(type, x, row, true);
				}
			}
			
			row++;
			line = levelReader.ReadLine();
		}
		
		// When the file sets a first ball, the spinner gets only that one type; otherwise it gets
		// the collected colours. Both are skipped when no spinner is assigned.
		if(spinner != null)
		{
			if(!hasFirstBall)
			{
				spinner.setBallColours(ballColours);
			}
			else
			{
				List<BallType> firstBallList = new List<BallType>();
				firstBallList.Add(firstBall);
				spinner.setBallColours(firstBallList);
				
			}
			
			
		}
	}
	
	/// <summary>
	/// Same lookup chain as Load, but always reads a level file whatever the mode.
	/// </summary>
	public void LoadRandomLevel()
	{
		// Locate our pack list
		string packListToLoad = GetPackListToLoad();
		
		// Get our level pack
		string packToLoad = GetPackToLoad(packListToLoad);
		
		// Get our level
		string levelToLoad = GetLevelToLoad(packToLoad);
		
		// Load it
		LoadLevel(levelToLoad);
	}
	
	string GetPackToLoad(string packListToLoad)
	{
		// Load the list
		TextAsset packList = (TextAsset)Resources.Load(packListToLoad, typeof(TextAsset));
		
		if(packList == null)
		{
			Debug.Log("Could not read pack list.");
			return string.Empty;
		}
		
		StringReader packListReader = new StringReader(packList.text);
		List<string> lines = new List<string>();
		
		if(packListReader == null)
		{
			Debug.Log("Could not read pack list");
			return string.Empty;
		}
		
		string line = packListReader.ReadLine();
		while (line != null)
		{
			lines.Add(line);
			line = packListReader.ReadLine();
		}
		
		// The range check uses the stored levelPack, before Splash or forceFirstLevel replace it.
		if(lines.Count <= levelPack )
		{
			Debug.Log("Cannot cannot load level pack " + levelPack);
			return string.Empty;
		}
		
		// Splash picks any line of the pack list uniformly and stores it back into the static
		// index.
		if(levelType == LevelType.Splash)
		{
			levelPack = UnityEngine.Random.Range(0, lines.Count);
		}
		
		if(forceFirstLevel)
		{
			levelPack = 0;
		}
		
		// The returned pack name is used by GetLevelToLoad as LevelPacks/<name>.
		return lines[(int)levelPack];
	}
	
	string GetLevelToLoad(string packToLoad)
	{
		TextAsset packList = (TextAsset)Resources.Load("LevelPacks/" + packToLoad, typeof(TextAsset));
		
		if(packList == null)
		{
			Debug.Log("Could not read level list.");
			return string.Empty;
		}
		
		StringReader packListReader = new StringReader(packList.text);
		List<string> lines = new List<string>();
		
		if(packListReader == null)
		{
			Debug.Log("Could not read level list");
			return string.Empty;
		}
		
		string line = packListReader.ReadLine();
		while (line != null)
		{
			lines.Add(line);
			line = packListReader.ReadLine();
		}
		
		if(lines.Count <= levelNumber )
		{
			Debug.Log("Cannot cannot load level number " + levelNumber);
			return string.Empty;
		}
		if(levelType == LevelType.Splash)
		{
			levelNumber = UnityEngine.Random.Range(0, lines.Count);
		}
		
		// Clearing the flag here, after both indices were zeroed, makes the forcing last for one
		// load only.
		if(forceFirstLevel)
		{
			levelNumber = 0;
			forceFirstLevel = false;
		}
		
		return lines[(int)levelNumber];
	}
	
	string GetPackListToLoad()
	{
		// Splash and any unlisted mode fall back to the campaign list; only Puzzle uses the puzzle
		// list.
		switch (levelType)
		{
			case LevelType.Campaign:
				return "LevelPacks/CampaignLevelPacks";
			case LevelType.Splash:
				return "LevelPacks/CampaignLevelPacks";
			case LevelType.Puzzle:
				return "LevelPacks/PuzzleLevelPacks";
			default:
				return "LevelPacks/CampaignLevelPacks";
		}
	}
	
	/// <summary>
	/// Lowercase letters are single colours and uppercase letters their doubles; symbols give
	/// special types, and anything else, spaces included, means an empty cell.
	/// </summary>
	static BallType getBallTypeForCharacter(char c)
	{
		
		switch(c)
		{
			case 'r' : return BallType.Red;
				
			case 'R' : return BallType.DoubleRed;
				
			case 'g' : return BallType.Green;
				
			case 'G' : return BallType.DoubleGreen;
				
			case 'b' : return BallType.Blue;
				
			case 'B' : return BallType.DoubleBlue;
				
			case 'y' : return BallType.Yellow;
				
			case 'Y' : return BallType.DoubleYellow;
				
			case 'p' : return BallType.Purple;
				
			case 'P' : return BallType.DoublePurple;
				
			case '*' : return BallType.Black;
				
			case '#' : return BallType.Bomb;
				
			case '@' : return BallType.Indestructable;
				
			case '$' : return BallType.ChainReaction;
			
			case '&' : return BallType.WildCard;
				
			default :  return BallType.None;
		}
	}
	
}
