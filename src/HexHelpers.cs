using System.Collections.Generic;
using UnityEngine;

public class HexHelpers {
	
	/*
		Get the 6 hexagons that makes a point, sorted clockwise starting from the top left.
	*/
    public static List<Vector2> GetSuccessors(Vector2 point)
	{
		Vector2 point2 = new Vector2((int)point.x, (int)point.y); // floor

		Vector2 left = new Vector2(point2.x - 1, point2.y);
		Vector2 right = new Vector2(point2.x + 1, point2.y);
		
		int offset = (int)point2.y % 2 - 1;
		Vector2 topLeft = new Vector2(point2.x + offset, point2.y - 1);
		Vector2 topRight = new Vector2(point2.x + offset + 1, point2.y - 1);
		Vector2 bottomLeft = new Vector2(point2.x + offset, point2.y + 1);
		Vector2 bottomRight = new Vector2(point2.x + offset + 1, point2.y + 1);

		List<Vector2> result = new List<Vector2>();
		
		result.Add(topLeft);
		result.Add(topRight);
		result.Add(right);
		result.Add(bottomRight);
		result.Add(bottomLeft);
		result.Add(left);
		
		return result;
	}
	
	/// <summary>
	/// Returns the in-bounds, occupied neighbours that are not in alreadySeen. The match is on
	/// exact float equality, so the entries in alreadySeen must be whole numbers.
	/// </summary>
	static List<Vector2> GetNonNullSuccessors(Ball[,] balls, int x, int y, List<Vector2> alreadySeen)
	{
		List<Vector2> successors = GetSuccessors(new Vector2(x, y));
		List<Vector2> result = new List<Vector2>();
		for(int i = 0; i < successors.Count; i++)
		{
			Vector2 currentPoint = successors[i];
			
			// Bounds check
			if(currentPoint.x < 0 || currentPoint.y < 0 || currentPoint.x > balls.GetLength(0) - 1 || currentPoint.y > balls.GetLength(1) - 1) continue;
			
			// Check in our 'already seen' list
			bool alreadyIn = false;
			
			for(int p = 0; p < alreadySeen.Count; p++)
			{
				if(currentPoint.x == alreadySeen[p].x) // Check each axis
				{
					if(currentPoint.y == alreadySeen[p].y)
					{
						alreadyIn = true;
						break;
					}
				}
			}
			
			// Skip if in the 'seen' list
			if(alreadyIn) continue;
			
			// If a ball is in that position, add to result
			if(balls[(int)currentPoint.x, (int)currentPoint.y] != null)
			{
				result.Add(currentPoint);
			}
		}
		
		return result;
	}
	
	public static List<Vector2> GetSameColouredSuccessors(Ball[,] balls, Vector2 point, BallType colourToCheck, List<Vector2> alreadySeen)
	{
		List<Vector2> result = new List<Vector2>();
		
		List<Vector2> successors = GetNonNullSuccessors(balls, (int)point.x, (int)point.y, alreadySeen);
		
		for(int i = 0; i < successors.Count; i++)
		{
			if(CheckIfPointIsOfColour(balls, successors[i], colourToCheck))
				result.Add(successors[i]);
		}
		
		return result;
	}
	
	/*
		Gets the closest empty position to the classified positon
		Use this incase a ball collides into a spot that's already occupied between the updates
	*/
	
	public static Vector2 GetClosestFreePoint(Ball[,] balls, Vector2 point)
	{
		// We found the position!
		if(CheckIfPointIsFree(balls, point)) return point;
		
		List<Vector2> alreadySeen = new List<Vector2>();
		List<Vector2> opened = new List<Vector2>();
		alreadySeen.Add(point);
		List<Vector2> successors = GetSuccessors(point);
		alreadySeen.AddRange(successors);
		opened.AddRange(successors); // Add to the list we're checking eventually
		
		
		int runs = 0;
		
		while(true)
		{
			if(runs > 200) // This should never occur, just incase
			{
				Debug.Log("bail");
				return new Vector2(0, 0);
			}
			
			Vector2 current = opened[0];
			opened.RemoveAt(0);
			
			if(CheckIfPointIsFree(balls, current)) return current;
			
			bool hasChildren = false;

			List<Vector2> currentSuccessors = GetSuccessors(current);
			for(int i = 0; i < currentSuccessors.Count; i++)
			{
				bool alreadyFound = false;
				for(int p = 0; p < alreadySeen.Count; p++)
				{
					if((int)alreadySeen[p].x == (int)currentSuccessors[i].x && (int)alreadySeen[p].y == (int)currentSuccessors[i].y)
						alreadyFound = true;
				}
				
				if(alreadyFound) continue;
				
				hasChildren = true;
				opened.Add(currentSuccessors[i]);
				alreadySeen.Add(currentSuccessors[i]);
			}
			
			if(hasChildren)runs++;
		}
	}
	
	/*
		Check if a point is out of bounds or if a ball does not exist at that position. Returns true if so.
	*/
	static bool CheckIfPointIsFree(Ball[,] balls, Vector2 point)
	{
		int width = balls.GetLength(0);
		int height = balls.GetLength(1);
		
		// Bounds check
		if(point.x > width - 1 || point.y > height - 1 || point.x < 0 || point.y < 0) return true;
		
		if(balls[(int)point.x, (int)point.y] == null) return true;
		
		return false;
	}
	
	/*
		Gets a list of balls connected
	*/
	public static List<Vector2> GetConnectedList(Ball[,] balls, Vector2 point, BallType colourToLookFor)
	{
		int x = Mathf.FloorToInt(point.x);
		int y = Mathf.FloorToInt(point.y);
		
		// Bounds check
		if(x > balls.GetLength(0) - 1 || y > balls.GetLength(1) - 1 || x < 0 || y < 0) return new List<Vector2>();

		if(balls[x, y] == null || !balls[x, y].AreColoursEqual(colourToLookFor))
			return new List<Vector2>();
		
		List<Vector2> opened = new List<Vector2>();
		List<Vector2> closed = new List<Vector2>(); // Closed will contain our result
		
		closed.Add(new Vector2(x, y));
		opened.AddRange(GetSameColouredSuccessors(balls, point, colourToLookFor, closed));
		closed.AddRange(GetSameColouredSuccessors(balls, point, colourToLookFor, closed));
		
		while(opened.Count > 0)
		{
			Vector2 current = opened[0];
			opened.RemoveAt(0);
			
			// Get the succesors on the current node
			opened.AddRange(GetSameColouredSuccessors(balls, current, colourToLookFor, closed));
			
			// Add the started node
			closed.AddRange(GetSameColouredSuccessors(balls, current, colourToLookFor, closed));
		}
		
		return closed;
	}
	
	/// <summary>
	/// Same flood fill, but any occupied cell connects regardless of colour. There is no bounds
	/// check, so point must lie inside the array.
	/// </summary>
	public static List<Vector2> GetConnectedListWithoutColour(Ball[,] balls, Vector2 point)
	{
		int x = (int)point.x;
		int y = (int)point.y;
		
		if(balls[x, y] == null)
			return new List<Vector2>();
		
		List<Vector2> opened = new List<Vector2>();
		List<Vector2> closed = new List<Vector2>(); // Closed will contain our result
		closed.Add(new Vector2(x, y));
		List<Vector2> succ = GetNonNullSuccessors(balls, x, y, closed);
		
		opened.AddRange(succ);
		closed.AddRange(succ);
		
		while(opened.Count > 0)
		{
			Vector2 current = opened[0];
			opened.RemoveAt(0);
			
			// Get the succesors on the current node
			List<Vector2> successors = GetNonNullSuccessors(balls, (int)current.x, (int)current.y, closed);
			opened.AddRange(successors);
			
			// Add the started node
			closed.AddRange(successors);
		}
		
		return closed;
	}
	
	/// <summary>
	/// Returns the occupied groups that are not connected to the seed cell, for example groups cut
	/// off after a pop. Fewer than 2 balls returns an empty list.
	/// </summary>
	public static List<List<Vector2>> GetAllUnconnectedBalls(Ball[,] balls, int seedX, int seedY)
	{
		if(GetNumOfBalls(balls) < 2)
			return new List<List<Vector2>>();
			
		List<Vector2> marked = GetConnectedListWithoutColour(balls, new Vector2(seedX, seedY));
		List<List<Vector2>> result = new List<List<Vector2>>();

		for(int x = 0; x < balls.GetLength(0); x++)
		{
			for(int y = 0; y < balls.GetLength(1); y++)
			{
				// marked grows as groups are found, so no group is reported twice. An empty cell
				// that is not marked still yields an empty list added to result, so callers may
				// receive empty groups.
				bool seen = false;
				
				for(int i = 0; i < marked.Count; i++)
				{
					Vector2 current = marked[i];
					
					if((int)current.x == x && (int)current.y == y)
					{
						seen = true;
						break;
					}
				}
				
				if(!seen)
				{
					List<Vector2> connectedList = GetConnectedListWithoutColour(balls, new Vector2(x, y));
					marked.AddRange(connectedList);
					result.Add(connectedList);
				}
			}
		}

		return result;
	}
	
	/// <summary>
	/// Out-of-bounds and empty cells never match any colour.
	/// </summary>
	static bool CheckIfPointIsOfColour(Ball[,] balls, Vector2 point, BallType colourToCheck)
	{
		int x = (int)point.x;
		int y = (int)point.y;
		
		// Bounds checl
		if(x < 0 || y < 0 || x > balls.GetLength(0) - 1 || y > balls.GetLength(1) - 1) return false;
		
		if(balls[x, y] == null) return false;
		return balls[x, y].AreColoursEqual(colourToCheck);
	}
	
	public static int GetNumOfBalls(Ball[,] balls)
	{
		int result = 0;
		for(int x = 0; x < balls.GetLength(0); x++)
		{
			for(int y = 0; y < balls.GetLength(1); y++)
			{
				if(balls[x, y] != null)
				{
					result++;
				}
			}
		}
		return result;
	}
	
	/// <summary>
	/// Every occupied cell in column-major order, with no grouping by connection despite the name.
	/// </summary>
	public static List<Vector2> GetPositionsOfBallsInGroup(Ball[,] balls)
	{
		List<Vector2> result = new List<Vector2>();
		
		for(int x = 0; x < balls.GetLength(0); x++)
		{
			for(int y = 0; y < balls.GetLength(1); y++)
			{
				if(balls[x, y] != null)
				{
					result.Add(new Vector2(x, y));
				}
			}
		}
		
		return result;
	}
}
