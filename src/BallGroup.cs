using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// This class handles all the balls making up a group.
/// A group is a collection of chevrons in a hexagonal pattern.
/// This class is in charge of tracking bounds, rotation, and manipulation of the balls
/// </summary>
public class BallGroup
{
    //The direct dimensions of the balls on the board
    //i.e. a width of 480 means that a column of chevrons is 480 units wide
    private const float GRID_CELL_WIDTH = 240;
    private const float GRID_CELL_HEIGHT = 210;
    private const float BALL_DEPTH = 400;

    //The actual chevron balls making up the group
    private Ball[,] mBalls;

    //The width and height of the ball array
    //NOTE: these are not the actual width/height of the group
    //      to find that you must perform the math manually
    private int mGroupWidth;
    private int mGroupHeight;

    //Misc trackers for this class
    private Vector2 mCenter;
    private Vector2 mPosition;
    private float mRotation;
    private bool mIsMainGroup;
    private Dictionary<BallType, int> mBallCounts;
    private int mNumBalls;
    private Rect mCollisionRect;
    private bool mIsAlive;

    //Reference to the ball manager
    private BallManager mManager;

    private Camera mActiveCamera;

    private Vector2 mVelocity;
    private Vector2 mAcceleration;

    //Vars to track how many cells the array has been offsetted by
    //these are reset when resetOffsets is called
    private int mXOffsetSinceLastReset;
    private int mYOffsetSinceLastReset;

    private bool isRotating;
    private float rotatingRate;

    //Constructor for a group of balls
    public BallGroup(int width, int height, BallManager manager)
    {
        mManager = manager;
        ReMake(width, height);
    }

    public void SetActiveCamera(Camera activeCamera)
    {
        mActiveCamera = activeCamera;
    }


    //This function is responsible for resizing the balls array, and setting it to a new size
    public void ReMake(int width, int height)
    {
        // mCenter, the position, the rotation and the offsets are left as they were. Only the
        // storage and counts are reset.
        mBallCounts = new Dictionary<BallType, int>();
        mBalls = new Ball[width, height];
        mGroupWidth = width;
        mGroupHeight = height;
        mNumBalls = 0;
        mIsMainGroup = false;
        mCollisionRect = new Rect(0, 0, 0, 0);
        mIsAlive = true;
    }

    

    //Main group is the group the main cannon ball is shot at
    //this function assigns it as a main group
    public void SetAsMainGroup()
    {
        mIsMainGroup = true;
    }

    public void SetAsSecondaryGroup()
    {
        mIsMainGroup = false;
    }

    public void SetPosition(Vector2 newPosition)
    {
        mPosition = newPosition;
        MoveBalls();
    }


    public void SetAccelerationTowardsCenter()
    {
        // This is the angle of the group position around the world origin. The acceleration points
        // back toward the origin with magnitude 1000.
        float theta = Mathf.Atan2(mPosition.y, mPosition.x);
        float ax = -Mathf.Cos(theta) * 1000;
        float ay = -Mathf.Sin(theta) * 1000;

        mAcceleration = new Vector2(ax, ay);
    }


    public void SetVelocityAwayFromCenter()
    {
        // The velocity points outward from the origin with speed 1500. Split groups first fly out,
        // then the inward acceleration pulls them back.
        float theta = Mathf.Atan2(mPosition.y, mPosition.x);
        float cx = Mathf.Cos(theta) * 1500; ;
        float cy = Mathf.Sin(theta) * 1500;
        mVelocity = new Vector2(cx, cy);
    }

    public void AddVelocity(Vector2 impactVelocity, bool addPower)
    {

        // The current velocity is reflected and the impact velocity is added. The group is then
        // moved by one frame step so it separates from whatever it hit.
        mVelocity = new Vector2(-mVelocity.x + impactVelocity.x, -mVelocity.y + impactVelocity.y);


        if(addPower)
        mVelocity *= 1.25f;

        SetPosition(new Vector2(mPosition.x + mVelocity.x * Time.deltaTime, mPosition.y + mVelocity.y * Time.deltaTime));
        
    }

    public Vector2 GetPosition()
    {
        return mPosition;
    }

    public float GetRotation()
    {
        return mRotation;
    }

    public void SetRotation(float newRotation)
    {
        //modulus operation for an angle in radians
        mRotation = newRotation % (Mathf.PI * 2);

        //fix for a negative angle
        if (mRotation < 0)
        {
            mRotation = mRotation + (Mathf.PI * 2);
        }

        MoveBalls();
    }

    public int GetNumBalls()
    {
        return mNumBalls;
    }

    //bounding box around group
    //used for coarse collision detection
    public Rect GetBoundingRect()
    {
        return mCollisionRect;
    }


    //returns a dictionary of all the ball types,
    //and the amount of times each appears
    public Dictionary<BallType, int> GetBallCounts()
    {
        return mBallCounts;
    }

    public bool IsMainGroup()
    {
        return mIsMainGroup;
    }

    public bool IsAlive()
    {
        return mIsAlive;
    }

    public int GetWidth()
    {
        return mGroupWidth;
    }

    public int GetHeight()
    {
        return mGroupHeight;
    }

    public Ball[,] GetBalls()
    {
        return mBalls;
    }

    public Vector2 GetVelocity()
    {
        return mVelocity;
    }


    //Returns the distance between the farthest ball and the centre of the group
    public float GetDistanceOfFurthestBallFromCenter()
    {
        float max = 0;
        for (int x = 0; x < mGroupWidth; x++)
        {
            for (int y = 0; y < mGroupHeight; y++)
            {
                if (mBalls[x, y] == null)
                    continue;

                Vector2 ballPos = new Vector2(mBalls[x, y].transform.position.x, mBalls[x, y].transform.position.z);
                float distance = Vector2.Distance(mManager.mMainGroupPos, ballPos);
                if (distance > max)
                {
                    max = distance;
                }
            }
        }

        return max;
    }

    //This version of the above function differs in that it finds the furthest specific ball type from the centre
    public Vector2 GetDistanceOfFurthestBallFromCenter(BallType colour)
    {
        float max = 0;
        Vector2 point = Vector2.zero;
        for (int x = 0; x < mGroupWidth; x++)
        {
            for (int y = 0; y < mGroupHeight; y++)
            {
                if (mBalls[x, y] == null)
                    continue;

                if (mBalls[x, y].GetColour() != colour)
                    continue;

                Vector2 ballPos = new Vector2(mBalls[x, y].transform.position.x, mBalls[x, y].transform.position.z);
                float distance = Vector2.Distance(mManager.mMainGroupPos, ballPos);
                if (distance > max)
                {
                    max = distance;
                    point = new Vector2(x, y);
                }
            }
        }

        return point;
    }

    //Sets a group to rotate, but only puzzle type group levels
    public void SetGroupToRotate()
    {
        if (IsMainGroup())
            return;

        // The rate is only picked once. It is a random value between -0.05 and 0.05 and stays
        // fixed while rotating.
        if (!isRotating)
        {
            isRotating = true;
            rotatingRate = Random.Range(-.05f, .05f);
        }
    }

    //get the rotation rate of a randomly rotating group for puzzle mode
    public float GetGroupRotationRate()
    {
        return rotatingRate;
    }

    //This function samples the grid of balls and finds the closest X/Y grid value for a given world space position
    private Vector2 GetGridPositionForPoint(Vector2 worldPoint)
    {
        //Get the position of the point relative to the centre of the group
        float relX = worldPoint.x - mPosition.x;
        float relY = worldPoint.y - mPosition.y;

        //Rotate the point
        double s = Mathf.Sin(-mRotation);
        double c = Mathf.Cos(-mRotation);
        double rotX = relX * c - relY * s;
        double rotY = relX * s + relY * c;

        //Shift the point to take into account the centre of the group
        rotX += mCenter.x * GRID_CELL_WIDTH;
        rotY += mCenter.y * GRID_CELL_HEIGHT;

        //Find the Y grid value for this point using height
        int pointY = Mathf.RoundToInt((float)(rotY / GRID_CELL_HEIGHT));

        //Calculate the total x offset based on the Y value
        float shift = GetXOffsetForYValue(pointY);

        //Find the X grid value for this point using width and the offset
        int pointX = Mathf.RoundToInt((float)((rotX - shift) / GRID_CELL_WIDTH));

        //Return a point to the found grid spot
        return new Vector2(pointX, pointY);
    }

    //This function calculates the offset based on the Y value a specific Xvalue needs to be shifted by
    //due to the hex pattern being used
    private float GetXOffsetForYValue(float y)
    {
        // Odd rows sit half a cell (120 of the 240 cell width) to the right, giving the hex
        // pattern. Abs makes negative rows follow the same parity: y = 3 gives 120, y = -1 gives
        // 120, and y = -2 gives 0.
        return Mathf.Abs(y) % 2 * 120.0f;
    }

    //This function gets called when a new ball shot from the cannon has collided with the group
    //it takes in the ball, and the grid spot the ball collided with
    //NOTE: the group must be resized to accomadate any extra space needed at this point
    public void AddBall(Ball b, int x, int y)
    {
        //New array sizes. These variables are resized depending on the direction of the cell insertion
        int newWidth = mGroupWidth;
        int newHeight = mGroupHeight;

        //Amounts for the array to be shifted in the needed directions by
        //used for insertion outside the current array bounds
        int xShiftAmount = 0;
        int yShiftAmount = 0;

        //If the x or y value being inserted is out of the array dimensions,
        //resize the array in the needed direction
        if (x < 0 || y < 0 || x >= mGroupWidth || y >= mGroupHeight)
        {
            //resize the array correctly if needed
            if (x >= mGroupWidth)
                newWidth = x + 1;

            if (y >= mGroupHeight)
                newHeight = y + 1;

            if (x < 0)
            {
                xShiftAmount = -x;
                newWidth += xShiftAmount;
            }

            if (y < 0)
            {
                // The row shift is rounded up to an even number so every existing row keeps its
                // odd or even parity, and with it its 120 unit offset. For y = -1 the shift is 1 +
                // 1 = 2, for y = -2 it is 2 + 0 = 2, and for y = -3 it is 3 + 1 = 4. One extra
                // empty row may be added as a result.
                yShiftAmount = -y + -y % 2;
                newHeight += yShiftAmount;
            }

            //copy the balls from the original array to the new
            Ball[,] newBalls = new Ball[newWidth, newHeight];
            for (int i = 0; i < mGroupWidth; i++)
            {
                for (int j = 0; j < mGroupHeight; j++)
                {
                    newBalls[i + xShiftAmount, j + yShiftAmount] = mBalls[i, j];
                }
            }

            mGroupWidth = newWidth;
            mGroupHeight = newHeight;
            // The center moves by the same number of cells as the contents. Because of this,
            // MoveBalls leaves every existing ball at the same world position after the array
            // grows.
            mCenter = new Vector2(mCenter.x + xShiftAmount, mCenter.y + yShiftAmount);
            mBalls = newBalls;

            // These totals let callers re-map grid coordinates they stored before the array grew
            // to the left or downward. They build up until ResetOffsets is called.
            mXOffsetSinceLastReset += xShiftAmount;
            mYOffsetSinceLastReset += yShiftAmount;
        }



        // in the worst of all cases, a ball object could exist here due to a bug in collision detection
        // this pushes stray balls to their nearest neighbour without overlapping other balls
        if (mBalls[x + xShiftAmount, y + yShiftAmount] != null)
        {
            // The target cell is taken, so the ball goes to the nearest free cell instead. That
            // path calls AddBall again, so any further array growth follows the same rules.
            PutBallInNearestSpace(b, x + xShiftAmount, y + yShiftAmount);
        }
        else
        {
            AddBallToColourArray(b);
            mBalls[x + xShiftAmount, y + yShiftAmount] = b;
        }
    }


    //This function is called when a chain reaction needs to be handled
    //This can be due to a chain reaction power up being used,
    //or because a bomb explosion happened
    public void ChainReact(BallType colour)
    {
        if (!Ball.IsColour(colour))
            return;

        if (mBalls == null)
            return;

        // Reverse iteration is not needed for correctness here, because removal only nulls the
        // slot.
        for (int x = mBalls.GetLength(0) - 1; x >= 0; x--)
        {
            for (int y = mBalls.GetLength(1) - 1; y >= 0; y--)
            {
                Ball ball = mBalls[x, y];
                
                if (ball == null)
                    continue;

                if (!Ball.IsColour(ball.GetColour()))
                    continue;
                    
                //Once we find a ball with the matching colour to the explosion,
                //kill it
                if (ball.AreColoursEqual(colour))
                {
                    // The animation is started while the ball object is still alive, before
                    // RemoveBall kills it.
                    mManager.showChainReactAnim(ball.ball);
                    RemoveBall(x, y);
                }
            }
        }
    }


    //This function is used to remove all balls inside a bombs radius
    public void KillBallsWithinBombRadius(Vector3 bombPosition)
    {
        if (mBalls == null)
            return;

        for (int x = 0; x < mBalls.GetLength(0); x++ )
        {
            for (int y = 0; y < mBalls.GetLength(1); y++ )
            {
                Ball ball = mBalls[x, y];

                //Compare distances, don't remove ball if it doesn't have lightning like properties (indestructable or black),
                //and is not inside the bomb's radius
                if (ball != null && Vector3.Distance(bombPosition, ball.transform.position) < 500 
                    && ball.GetColour() != BallType.Black && ball.GetColour() != BallType.Indestructable)
                {
                    // The ball is removed first, so it is already out of the array when the next
                    // bomb is detonated. A chain reaction cannot find it again.
                    RemoveBall(x, y);

                    //Chain the bombs together if one explodes
                    if (ball.GetColour() == BallType.Bomb)
                    {
                        mManager.DetonateBomb(ball);
                    }
                }
            } 
        }
    }


    //this function is used to find the given wildcard ball, and change it to 
    //the being passed colour
    public void SwitchWildCardToColour(Ball wildCard, BallType colour)
    {
        for (int x = 0; x < mGroupWidth; x++)
        {
            for (int y = 0; y < mGroupHeight; y++)
            {
                if (mBalls[x, y] != null)
                {
                    Ball ball = mBalls[x, y];
                    
                    // The ball is matched by world x and z position, not by reference. This
                    // depends on exact float equality with a ball placed by MoveBalls.
                    if (wildCard.ball.transform.position.x == ball.ball.transform.position.x)
                    {
                        if (wildCard.ball.transform.position.z == ball.ball.transform.position.z)
                        {
                            RemoveBall(x, y);
                            Ball newBall = mManager.GetNewBall(colour);
                            newBall.scaleUp();
                            // AddBall runs on a cell that was just emptied, so it does not resize
                            // or shift the array.
                            AddBall(newBall, x, y);

                            return;
                        }
                    }
                }
            }
        }
    }


    //this function switches all the balls of a group to a different colour
    public void SwitchAllBallColours()
    {
        for (int x = 0; x < mGroupWidth; x++)
        {
            for (int y = 0; y < mGroupHeight; y++)
            {
                if (mBalls[x, y] != null && mBalls[x, y].GetColour() != BallType.Black)
                {
                    mBalls[x, y].SetColour(LevelLoader.GetRandomBallType());
                }
            }
        }
    }


    //small util function used to find the grid position of an exact ball object
    //and remove it
    public void RemoveBallByBall(Ball ballToRemove)
    {
        for (int x = 0; x < mGroupWidth; x++)
        {
            for (int y = 0; y < mGroupHeight; y++)
            {
                if (mBalls[x, y] != null)
                {
                    Ball ball = mBalls[x, y];

                    if (ballToRemove.ball.transform.position.x == ball.ball.transform.position.x)
                    {
                        if (ballToRemove.ball.transform.position.z == ball.ball.transform.position.z)
                        {
                            RemoveBall(x, y);
                            return;
                        }
                    }
                }
            }
        }
    }


    //removes the black ball from a cluster group
    public void RemoveBlackBall()
    {
        for (int x = mBalls.GetLength(0) - 1; x >= 0; x--)
        {
            for (int y = mBalls.GetLength(1) - 1; y >= 0; y--)
            {
                if (mBalls[x, y] != null && mBalls[x, y].GetColour() == BallType.Black)
                {
                    // This goes around RemoveBall on purpose, because RemoveBall refuses black
                    // balls.
                    RemoveBallFromColourArray(mBalls[x, y]);
                    mBalls[x, y].Kill();
                    mBalls[x, y] = null;
                }
            }
        }
    }

    //this function kills the ball at a certain array position after checking it is valid to do so
    public void RemoveBall(int x, int y)
    {
        // RemoveBall never removes black balls. RemoveBlackBall and Destroy are the only paths
        // that kill them.
        if (mBalls[x, y] == null)
            return;

        //Don't kill black balls
        BallType colour = mBalls[x, y].GetColour();
        if (colour == BallType.Black)
            return;

        RemoveBallFromColourArray(mBalls[x, y]);
        mBalls[x, y].Kill();
        mBalls[x, y] = null;
    }

    //removes all balls that aren't black
    public void RemoveAllBalls()
    {
        for (int x = mBalls.GetLength(0) - 1; x >= 0; x--)
        {
            for (int y = mBalls.GetLength(1) - 1; y >= 0; y--)
            {
                if (mBalls[x, y] != null && mBalls[x, y].GetColour() != BallType.Black) 
                {
                   RemoveBall(x, y);
                }
            }
        }
    }

    //only counts for matching level
    //pops all balls outside the columns set to contain the correct balls
    //whose colour appears more than once
    public void RemoveAllNonMatchingBalls()
    {
        Debug.Log("Deleting Excess");
        for (int x = mBalls.GetLength(0) - 1; x >= 0; x--)
        {
            for (int y = mBalls.GetLength(1) - 1; y >= 0; y--)
            {
                if (mBalls[x, y] != null && mBalls[x, y].GetColour() != BallType.Black && mBalls[x, y].GetColour() != BallType.Indestructable)
                {
                    // Columns 5 to 7 are left untouched. Elsewhere, a ball is removed only while
                    // its colour count is above 1, so every colour keeps at least one ball.
                    if (x <= 4 || x > 7)
                    {
                        // The count drops as balls are removed, so the last ball of a colour found
                        // in the scan survives.
                        if (mBallCounts[mBalls[x, y].GetColour()] > 1)
                        {
                            RemoveBall(x, y);
                        }
                    }
                }
            }
        }
    }

    //Helper function for the addBall function,
    //used to find the new closest free spot to the grid position a ball
    //has collided into
    private void PutBallInNearestSpace(Ball b, int x, int y)
    {
        Vector2 freePoint = HexHelpers.GetClosestFreePoint(mBalls, new Vector2(x, y));
        AddBall(b, (int)freePoint.x, (int)freePoint.y);
    }

    //This function is used to move the physical balls around based on if the group
    //has moved or rotated
    private void MoveBalls()
    {
        //reset the collision rectangle
        mCollisionRect = new Rect(0, 0, 0, 0);

        double s = Mathf.Sin(mRotation);
        double c = Mathf.Cos(mRotation);

        for (int x = 0; x < mGroupWidth; x++)
        {
            for (int y = 0; y < mGroupHeight; y++)
            {
                if (mBalls == null)
                {
                    return;
                }

                Ball ball = mBalls[x, y];

                if (ball != null)
                {
                    //calculate the physical X and Y positions for the balls being moved
                    float relX = (x - mCenter.x) * GRID_CELL_WIDTH + GetXOffsetForYValue(y);
                    float relY = (y - mCenter.y) * GRID_CELL_HEIGHT;

                    //convert the points to world space, factoring in the rotation and position of the group
                    double rotX = relX * c - relY * s;
                    double rotY = relX * s + relY * c;
                    rotX += mPosition.x;
                    rotY += mPosition.y;

                    //assign the ball the new position
                    ball.ball.transform.position = new Vector3((float)rotX, BALL_DEPTH, (float)rotY);

                    //Modify the collision rectangle with the new ball points
                    ModifyCollisionRect((float)rotX, (float)rotY);
                }
            }
        }
    }


    //with a new physical x and y of a ball, compare the new ball's x and y
    //to the rect, and modify it if its any bigger than the existing rect
    private void ModifyCollisionRect(float ballX, float ballY)
    {
        // The half cell sizes (120 = 240/2 and 105 = 210/2) pad each ball centre out to the edges
        // of its cell.
        float rectXLeft = ballX - 120;
        float rectXRight = ballX + 120;
        float rectYTop = ballY - 105;
        float rectYBottom = ballY + 105;

        // An all-zero rect means the rect is still empty, so the first ball sets all four edges. A
        // group whose padded bounds land exactly on zero on every edge would be treated as empty
        // again.
        if (mCollisionRect.xMax == 0 && mCollisionRect.xMin == 0
            && mCollisionRect.yMin == 0 && mCollisionRect.yMax == 0)
        {
            mCollisionRect.xMax = rectXRight;
            mCollisionRect.xMin = rectXLeft;
            mCollisionRect.yMax = rectYBottom;
            mCollisionRect.yMin = rectYTop;
        }
        else
        {
            if (rectXLeft < mCollisionRect.xMin)
                mCollisionRect.xMin = rectXLeft;

            if (rectXRight > mCollisionRect.xMax)
                mCollisionRect.xMax = rectXRight;

            if (rectYBottom > mCollisionRect.yMax)
                mCollisionRect.yMax = rectYBottom;

            if (rectYTop < mCollisionRect.yMin)
                mCollisionRect.yMin = rectYTop;
        }        
    }

    //This function is responsible for updating a secondary group
    //movement, offscreen indicators, and acceleration is handled here
    public void Update() 
    {
        if (!mIsMainGroup)
        {
            // This only runs on frames whose rendered count is a multiple of 20. Recentring and
            // re-aiming the acceleration therefore happen about every 20 frames, not every frame.
            if (Time.renderedFrameCount % 20 < 1)
            {
                //Readjust the center so it points to the center cannon ball of the group using the centroid
                CalculateCenter();
                SetAccelerationTowardsCenter();
            }
            
            //Move the group and update velocity based on the accel, velocity, and time values
            SetPosition(new Vector2(mPosition.x + mVelocity.x * Time.deltaTime, mPosition.y + mVelocity.y * Time.deltaTime));
            mVelocity = new Vector2(mVelocity.x + mAcceleration.x * Time.deltaTime, mVelocity.y + mAcceleration.y * Time.deltaTime);

            // This is frame-rate-scaled damping. At deltaTime = 1/60, gamma = 1 - 0.7/60 ≈ 0.988,
            // so about 1.2% of the speed is lost each frame.
            float gamma = 1.0f - Time.deltaTime * 0.7f;
            mVelocity = new Vector2(mVelocity.x * gamma, mVelocity.y * gamma);
            displayOffscreenIndicators();
        }
    }


    //This function is responsible for checking the screen bounds 
    //compared to the location of the balls 
    public void displayOffscreenIndicators() 
    {
        for (int x = 0; x < mGroupWidth; x++)
        {
            for (int y = 0; y < mGroupHeight; y++)
            {
                Ball ball = mBalls[x, y];

                if (ball != null)
                {
                    //get the new screen bounds
                    Vector3 topLeftPos = mActiveCamera.ScreenToWorldPoint(new Vector3(0, 0, 0));
                    Vector3 botRightPos = mActiveCamera.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 0));

                    //get the z value for the indictor and ball positions
                    //they're the same so we just compare it twice
                    bool displayed = false;
                    if (ball.ball.transform.position.z < topLeftPos.z)
                    {
                        //set the position of the indicator to compensate for moving off screen 
                        Vector3 pos = ball.offscreenIndicator.transform.position;
                        ball.offscreenIndicator.transform.position = new Vector3(pos.x, pos.y, topLeftPos.z);
                        ball.offscreenIndicator.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 180));
                        ball.showOffscreenIndicator();
                        displayed = true;
                    }
                    else if (ball.ball.transform.position.z > botRightPos.z)
                    {
                        //set the position of the indicator to compensate for moving off screen 
                        Vector3 pos = ball.offscreenIndicator.transform.position;
                        ball.offscreenIndicator.transform.position = new Vector3(pos.x, pos.y, botRightPos.z);
                        ball.offscreenIndicator.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
                        ball.showOffscreenIndicator();
                        displayed = true;
                    }

                    if (ball.ball.transform.position.x < topLeftPos.x)
                    {
                        //set the position of the indicator to compensate for moving off screen 
                        Vector3 pos = ball.offscreenIndicator.transform.position;
                        ball.offscreenIndicator.transform.position = new Vector3(topLeftPos.x, pos.y, pos.z);
                        ball.offscreenIndicator.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, -90));
                        ball.showOffscreenIndicator();
                        displayed = true;
                    }
                    else if (ball.ball.transform.position.x > botRightPos.x)
                    {
                        //set the position of the indicator to compensate for moving off screen 
                        Vector3 pos = ball.offscreenIndicator.transform.position;
                        ball.offscreenIndicator.transform.position = new Vector3(botRightPos.x, pos.y, pos.z);
                        ball.offscreenIndicator.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 90));
                        ball.showOffscreenIndicator();
                        displayed = true;
                    }

                    if(!displayed)
                        ball.hideOffscreenIndicator();
                }
            } 
        }
    }

    //this function finds the centroid
    //and adjusts the group's center and movement values
    public void CalculateCenter()
    {
        //Record the current center before it's changed
        Vector2 prevCenter = new Vector2(mCenter.x, mCenter.y);

        //local vars to help calc centre
        int count = 0;
        float xMean = 0;
        float yMean = 0;
        bool isCenterBall = false;

        //loop through every ball grid position, find all the means
        for (int x = 0; x < mGroupWidth; x++)
        {
            for (int y = 0; y < mGroupHeight; y++)
            {
                if (mBalls[x, y] != null)
                {
                    // A black ball pins the center to its own cell, and the mean is not used. If
                    // there are several black balls, the last one scanned wins.
                    if (mBalls[x, y].GetColour() == BallType.Black)
                    {
                        mCenter = new Vector2(x, y);
                        isCenterBall = true;
                    }

                    // Odd rows count half a cell further right, matching the 120/240 offset used
                    // in MoveBalls. The mean is then the true centroid in cell units.
                    float shift = (y % 2) * 0.5f;
                    float xPos = x + shift;
                    float yPos = y;

                    count++;
                    xMean += xPos;
                    yMean += yPos;
                }
            }
        }


        if (!isCenterBall)
        {
            //find the mean x/y
            mCenter = new Vector2(xMean / count, yMean / count);
        }

        //find the difference of the old and new centers
        Vector2 diffMeans = mCenter - prevCenter;

        //Convert the values to be used in world space
        Vector2 worldSpaceDiffMeans = new Vector2(diffMeans.x * GRID_CELL_WIDTH, diffMeans.y * GRID_CELL_HEIGHT);
        //Turn it by the group's rotation, as MoveBalls does
        float s = Mathf.Sin(mRotation);
        float c = Mathf.Cos(mRotation);
        worldSpaceDiffMeans = new Vector2(worldSpaceDiffMeans.x * c - worldSpaceDiffMeans.y * s, worldSpaceDiffMeans.x * s + worldSpaceDiffMeans.y * c);

        //Get the position of the group
        Vector2 currentPos = GetPosition();

        //Update the position of the group to fit the new center
        Vector2 newPos = currentPos + worldSpaceDiffMeans;

        // The position is moved by the same world amount as the center. Because of this, the
        // balls' world placement stays the same, and MoveBalls is not needed here.
        mPosition = newPos;

    }


    //helper functions to change the colour dictionary
    //this function decrements a double ball instead of removing it and recounting the total
    private void SwitchDoubleToSingleInColourArray(Ball b)
    {
        //Remove the current ball colour
        BallType originalColour = b.GetColour();
        BallType newColour = b.GetSingleColourForDoubleColour(originalColour);
        mBallCounts[originalColour] -= 1;
        // Entries that reach zero are deleted, so ContainsKey means at least one ball of that
        // colour is present.
        if (mBallCounts[originalColour] < 1)
        {
            mBallCounts.Remove(originalColour);
        }

        //if the new colour exists in the array or not
        if (!mBallCounts.ContainsKey(newColour))
        {
            mBallCounts[newColour] = 1;
        }
        else
        {
            mBallCounts[newColour] += 1;
        }
    }

    //this function removes a specific ball colour, and removes a count from the dictionary
    private void RemoveBallFromColourArray(Ball b)
    {
        // The total count always drops, but black and indestructible balls never touch the colour
        // dictionary.
        mNumBalls--;

        //special types of balls such as black, indestructable don't get counted
        if (b.GetColour() != BallType.Black && b.GetColour() != BallType.Indestructable)
        {
            //make sure the dictionary contains this ball's colours
            if (mBallCounts.ContainsKey(b.GetColour()))
            {
                mBallCounts[b.GetColour()] -= 1;

                if (mBallCounts[b.GetColour()] < 1)
                {
                    mBallCounts.Remove(b.GetColour());
                }
            }
        }
    }


    //this function removes a count from num balls
    public void decCount()
    {
        mNumBalls--;
    }

    //this function adds a colour count to the dictionary for the given ball,
    // if a ball adheres to it
    public void AddBallToColourArray(Ball b)
    {
        mNumBalls++;

        //as above ignore special ball types
        if (b.GetColour() != BallType.Black && b.GetColour() != BallType.Indestructable)
        {
            if (!mBallCounts.ContainsKey(b.GetColour()))
            {
                mBallCounts[b.GetColour()] = 1;
            }
            else
            {
                mBallCounts[b.GetColour()] += 1;
            }
        }
    }

    //the main function for conventional collision detection
    public CollisionData CheckCollision(BallGroup otherGroup)
    {
        // The cheap rectangle overlap test filters pairs before the per-ball scan. Touching edges
        // still count as overlapping.
        if (CoarseCheck(otherGroup))
        {
            return DetailedCheck(otherGroup);
        }

        return new CollisionData() { didCollisionOccur = false };
    }


    //performs a detailed check against all the balls making a group
    //this is more precise, but also takes up more cycles
    //its only run if a coarse check is made first
    private CollisionData DetailedCheck(BallGroup otherGroup)
    {
        for (int x = 0; x < mGroupWidth; x++)
        {
            for (int y = 0; y < mGroupHeight; y++)
            {
                if (mBalls[x, y] != null)
                {
                    CollisionData coll = otherGroup.OneBallCollisionCheck(mBalls[x, y]);

                    if (coll.didCollisionOccur)
                    {
                        // The scan returns the first contact found and does not look for the
                        // closest one.
                        return coll;
                    }
                }
            }
        }

        return new CollisionData() { didCollisionOccur = false };
    }


    //A collision function that checks a ball against 
    //a close grid region of a group using a normal circle collision check
    public CollisionData OneBallCollisionCheck(Ball ball)
    {
        //Get the position of the new ball
        Vector2 ballPos = new Vector2(ball.ball.transform.position.x, ball.ball.transform.position.z);

        //Calculate the group grid position of the ball
        Vector2 gridPos = GetGridPositionForPoint(ballPos);
        int gridX = (int)gridPos.x;
        int gridY = (int)gridPos.y;


        //Calculate the max and min x grid values of the group based on the position of the ball
        int minX = Mathf.Clamp(gridX - 2, 0, mGroupWidth);
        int maxX = Mathf.Clamp(gridX + 2, 0, mGroupWidth);

        int minY = Mathf.Clamp(gridY - 2, 0, mGroupHeight);
        int maxY = Mathf.Clamp(gridY + 2, 0, mGroupHeight);


        for (int x = minX; x < maxX; x++)
        {
            for (int y = minY; y < maxY; y++)
            {
                //Perform collision check between the moving ball, and the group balls
                if (mBalls[x, y] != null)
                {
                    Ball otherBall = mBalls[x, y];

                    //calculate the distance between the two balls
                    Vector3 otherBallPos = otherBall.ball.transform.position;
                    Vector3 myBallPos = ball.ball.transform.position;

                    float dist = Vector3.Distance(otherBallPos, myBallPos);

                    // Balls collide when their centres are closer than 220 units, which is a
                    // little under one cell width.
                    if (dist < GRID_CELL_WIDTH - 20)
                    {
                        return new CollisionData() { object1 = otherBall, object2=ball, didCollisionOccur=true };
                    }

                }
            }
        }

        return new CollisionData() { didCollisionOccur = false };
    }


    //Coarse check is a special collision check that uses bounding rect collision
    //if two objects collide in a coarse check they are more likely to hit
    //this check is not 100% accurate
    private bool CoarseCheck(BallGroup otherGroup)
    {
        Rect myBoundingBox = GetBoundingRect();
        Rect otherBoundingBox = otherGroup.GetBoundingRect();

        if (myBoundingBox.yMax < otherBoundingBox.yMin)
            return false;

        if (myBoundingBox.yMin > otherBoundingBox.yMax)
            return false;

        if (myBoundingBox.xMax < otherBoundingBox.xMin)
            return false;

        if (myBoundingBox.xMin > otherBoundingBox.xMax)
            return false;

        return true;
    }


    //Main popping function
    //each group must be checked for conventional matching
    //this function performs that
    public bool Pop(Ball starterBall, BallType colourToCheck)
    {

        //Get the position of the ball that started the pop procedure
        Vector2 ballPos = new Vector2(starterBall.ball.transform.position.x, starterBall.ball.transform.position.z);

        //Calculate the group grid position of the ball
        Vector2 gridPos = GetGridPositionForPoint(ballPos);
        int gridX = (int)gridPos.x;
        int gridY = (int)gridPos.y;

        //Calculate the connecting ball list based on the x and y starting values
        List<Vector2> connList = HexHelpers.GetConnectedList(mBalls, new Vector2(gridX, gridY), colourToCheck);



        if (LevelLoader.levelType == LevelType.Matching)
        {
            //Matching mode doesn't care about pairs of colours, or pops
            //it just removes anything that was clicked on
            //if there are no balls, skip all this - saves time, and allows for the autoshot feature
            if (connList.Count > 1)
            {

                for (var i = 1; i < connList.Count; i++)
                {
                    int x = (int)connList[i].x;
                    int y = (int)connList[i].y;

                    if (mBalls[x, y] != null)
                    {
                        //if a ball is a double
                        if (mBalls[x, y].IsDoubleColour())
                        {
                            //Remove the current ball, and instead of switching colours
                            //switch colours based on it's half without removing from the array
                            SwitchDoubleToSingleInColourArray(mBalls[x, y]);
                            // The count is moved to the single colour before the ball changes,
                            // because the helper reads the ball's current colour.
                            mBalls[x, y].ChangeDoubleColourToSingleColour(true);
                        }
                        else
                        {
                            mManager.showPopAnim(mBalls[x, y].ball);
                            RemoveBall(x, y);
                        }
                    }
                }

                return true;
            }
        }
        else
        {
            //We must have 3 or more balls connected to proceed with destruction
            if (connList.Count > 2)
            {
                // In the non-matching modes at least 3 connected balls are needed. Double-coloured
                // balls lose one colour instead of being removed, and indestructible balls stay.
                for (int i = 0; i < connList.Count; i++)
                {
                    int x = (int)connList[i].x;
                    int y = (int)connList[i].y;

                    if (mBalls[x, y] != null)
                    {
                        //if a ball is a double
                        if (mBalls[x, y].IsDoubleColour())
                        {
                            //Remove the current ball, and instead of switching colours
                            //switch colours based on it's half without removing from the array
                            SwitchDoubleToSingleInColourArray(mBalls[x, y]);
                            mBalls[x, y].ChangeDoubleColourToSingleColour(true);
                        }
                        else if (mBalls[x, y].GetColour() != BallType.Indestructable)
                        {
                            mManager.showPopAnim(mBalls[x, y].ball);
                            RemoveBall(x, y);
                        }
                    }
                }

                return true;
            }
        }

        return false;
    }

    //this function is used to return the 
    //highest combo count contained in the group
    public int GetMaxComboCount()
    {
        int curMax = 1;
        for (int x = 0; x < mGroupWidth; x++)
        {
            for (int y = 0; y < mGroupHeight; y++)
            {
                if (mBalls[x, y] != null)
                {
                    if (mBalls[x, y].GetComboCount() > curMax)
                        curMax = mBalls[x, y].GetComboCount();
                }
            }
        }

        return curMax;
    }

    //resets a combo count for all balls
    public void ResetComboCount()
    {
        for (int x = 0; x < mGroupWidth; x++)
        {
            for (int y = 0; y < mGroupHeight; y++)
            {
                if (mBalls[x, y] != null)
                {
                    mBalls[x, y].SetComboCount(1);
                }
            }
        }
    }


    //This function uses the post match control procedures to yield split groups from a larger group
    public void PerformDisconnectionCheck()
    {
        List<List<Vector2>> largestGroupList = new List<List<Vector2>>();

        // The main group keeps what is connected to its center cell. For other groups, the first
        // ball found column by column is used as the anchor.
        if (mIsMainGroup)
        {
            //Go through each ball, starting at the main group's center point 
            largestGroupList = HexHelpers.GetAllUnconnectedBalls(mBalls, (int)mCenter.x, (int)mCenter.y);
        }
        else
        {
            int x = 0;
            int y = 0;
            bool foundGroup = false;

            for (int i = 0; i < mGroupWidth; i++)
            {
                foundGroup = false;
                for (int j = 0; j < mGroupHeight; j++)
                {
                    if (mBalls[i, j] != null)
                    {
                        x = i;
                        y = j;
                        foundGroup = true;
                        break;
                    }
                }

                if (foundGroup)
                        break;
            }

            // An empty group leaves the list empty, and nothing is split.
            if(foundGroup)
                largestGroupList = HexHelpers.GetAllUnconnectedBalls(mBalls, x, y);
        }


        for (var i = 0; i < largestGroupList.Count; i++)
        {

            if (largestGroupList[i] == null)
                continue;

            if (largestGroupList[i].Count<1)
                continue;
            
            int topLeftX = (int)largestGroupList[i][0].x;
            int topLeftY = (int)largestGroupList[i][0].y;
            int botRightX = topLeftX;
            int botRightY = topLeftY;

            //Find the top left and bottom right grid positions
            for (var j = 0; j < largestGroupList[i].Count; j++)
            {
                Vector2 ballPos = largestGroupList[i][j];
                if (ballPos.x < topLeftX)
                {
                    topLeftX = Mathf.RoundToInt(ballPos.x);
                }

                if (ballPos.y < topLeftY)
                {
                    topLeftY = Mathf.RoundToInt(ballPos.y);
                }

                if (ballPos.x > botRightX)
                {
                    botRightX = Mathf.RoundToInt(ballPos.x);
                }

                if (ballPos.y > botRightY)
                {
                    botRightY = Mathf.RoundToInt(ballPos.y);
                }
            }

            //Hexagonal padding buffer
            if (topLeftY % 2 != 0)
            {
                topLeftY--;
                botRightY--;
            }

            BallGroup newGroup = new BallGroup(botRightY - topLeftY + 1, botRightX - topLeftX + 1, mManager);

            Vector2 centerPos = new Vector2(0, 0);

            //Move balls to the new group
            for (var j = 0; j < largestGroupList[i].Count; j++)
            {
                Vector2 ballPos = largestGroupList[i][j];

                Ball ball = mBalls[(int)ballPos.x, (int)ballPos.y];
                if (ball == null)
                    continue;

                // The split group gets new balls with a combo count one higher. The old balls are
                // then removed from this group.
                Ball newBall = mManager.GetNewBall(ball.GetColour());
                newBall.SetComboCount(ball.GetComboCount() + 1);

                newGroup.AddBall(newBall, (int)ballPos.x - topLeftX, (int)ballPos.y - topLeftY);

                centerPos += new Vector2(ball.ball.transform.position.x, ball.transform.position.z);
                RemoveBall((int)ballPos.x, (int)ballPos.y);
            }

            // This is the average world position of the moved balls, which becomes the new group's
            // position.
            centerPos /= largestGroupList[i].Count;
            // The center must be set from the grid before SetPosition, which lays out the balls
            // around it.
            newGroup.CalculateCenter();
            newGroup.SetPosition(centerPos);
            // The new group takes this group's rotation so the pieces do not visibly turn when
            // they split.
            newGroup.SetRotation(GetRotation());

            int newComboCount = newGroup.GetMaxComboCount();
            // All balls in the split piece share its highest combo count.
            newGroup.SetAllComboCounts(newComboCount);

            newGroup.SetVelocityAwayFromCenter();
            newGroup.SetAccelerationTowardsCenter();
            if (LevelLoader.levelType == LevelType.Cluster)
            {
                //puzzle mode - rotate secondary group
                newGroup.SetGroupToRotate();
            }

            mManager.AddNewGroup(newGroup);

            if (IsMainGroup())
            {
                //in matching mode, the remaining group need to be checked for bad balls
                if (LevelLoader.levelType == LevelType.Matching)
                {
                    RemoveAllNonMatchingBalls();
                }
            }
        }

    }

    //this function updates all the combo counts to a given value
    //it is called after each group is split on a match
    public void SetAllComboCounts(int val)
    {
        for (int x = 0; x < mGroupWidth; x++)
        {
            for (int y = 0; y < mGroupHeight; y++)
            {
                if (mBalls[x, y] != null)
                {
                    mBalls[x, y].SetComboCount(val);
                }
            }
        }
    }

    //This function is used to attach two groups together after a collision
    //two things need to be handled
    //the groups must be aligned after a collision, and the bigger group is
    //used as the new storage
    public void Attach(BallGroup group2, CollisionData collObj)
    {
        AlignGroupsRotationToThisGroup(group2, collObj);
        // The balls are re-gridded using this group's transform, so group2 must already be
        // aligned. Otherwise GetGridPositionForPoint would round them into the wrong cells.
        AddGroupsBallsToThisGroup(group2);
        // Recentring and then MoveBalls snaps all the balls, old and new, onto this group's grid.
        CalculateCenter();
        MoveBalls();

        //Reset the acceleration if this wasn't a main group
        if (!IsMainGroup())
        {
            SetAccelerationTowardsCenter();
        }
    }

    //This function makes a secondary group rotation match a main group
    //for post collision attachement
    private void AlignGroupsRotationToThisGroup(BallGroup group2, CollisionData collObj)
    {
        float group2Rotation = group2.GetRotation();
        float group1Rotation = GetRotation();

        //there are six points on a hexagon
        float area = (float)Mathf.PI / 3;

        
        float minRotation = 1000;
        float closestRot = 0;

        //calculate the 6 angles of a hexagon using radians, and compare the difference
        //of each angle against the angle of the group. The narrowest difference
        //is selected as the angle for the group
        for (int i = 0; i < 6; i++)
        {
            // These are the six rotations 60° (π/3) apart that leave a hex grid lined up with this
            // group. The one nearest group2's angle needs the smallest turn.
            float theta = (float)(group1Rotation + i * area) % ((float)Mathf.PI * 2);
            float error = MathHelper.GetDistanceBetweenAngles(theta, group2Rotation);
            if (error < minRotation)
            {
                minRotation = error;
                closestRot = theta;
            }
        }


        // This is the contact point before group2 turns. The difference from the point read after
        // SetRotation is used to translate group2 back.
        Vector2 meetingPoint1 = new Vector2(collObj.object1.transform.position.x, collObj.object1.transform.position.z);
        group2.SetRotation(closestRot);

        //Some offsetting issues can arise from rotation, so we need to recompensate for that
        //based on the meeting point of the secondary group to the main group
        Vector2 meetingPoint2 = new Vector2(collObj.object1.transform.position.x, collObj.object1.transform.position.z);
        Vector2 shift = meetingPoint1 - meetingPoint2;
        group2.SetPosition(group2.GetPosition() + shift);
    }


    //This function removes the secondary group, and adds it's balls to the main group
    //only called from attach after matching
    private void AddGroupsBallsToThisGroup(BallGroup group2)
    {
        Ball[,] group2Balls = group2.GetBalls();
        for (int x = 0; x < group2.mGroupWidth; x++)
        {
            for (int y = 0; y < group2.mGroupHeight; y++)
            {
                if (group2Balls[x, y] != null)
                {
                    Ball ball = group2Balls[x, y];

                    Vector2 ballPos = new Vector2(ball.ball.transform.position.x, ball.ball.transform.position.z);
                    Vector2 gridPos = GetGridPositionForPoint(ballPos);

                    // A fresh pooled ball takes each slot. This group does not hold on to group2's
                    // ball objects.
                    Ball newBall = BallManager.ballPool.GetBallFromPool(ball.GetColour());
                    newBall.SetComboCount(ball.GetComboCount());
                    // Grid positions can be negative or past the edges. AddBall grows the array to
                    // fit them.
                    AddBall(newBall, (int)gridPos.x, (int)gridPos.y);
                }
            }
        }
    }


    //This function destroys the group, primarly for game over situations or main groups in levels
    public void Destroy()
    {
        for (int x = 0; x < mGroupWidth; x++)
        {
            for (int y = 0; y < mGroupHeight; y++)
            {
                if (mBalls[x, y] != null)
                {
                    mBalls[x, y].Kill();
                }
            }
        }

        // After this, mBalls is null. Any method that loops over mGroupWidth and indexes the array
        // must not be called.
        mIsAlive = false;
        mBalls = null;
        mBallCounts = null;
    }


    //Resets the offset variables of a group after the main group control procedures are made
    public void ResetOffsets()
    {
        mXOffsetSinceLastReset = 0;
        mYOffsetSinceLastReset = 0;
    }

    //interesting helper functions to return the grid offset values
    //before the reset is triggered
    public int GetXOffsetSinceLastReset()
    {
        return mXOffsetSinceLastReset;
    }

    public int GetYOffsetSinceLastReset()
    {
        return mYOffsetSinceLastReset;
    }

    //runs second random group checks until a match is found, finds the closest match to centre
    public bool RandomModeGroupCheck()
    {
        //Make a decision about matching. The rule for random matching is to have at least two balls of a colour in the group
        //here we decide what group to attack based on the existence of two of one colour in priority of blue, green, red, purple, yellow
        BallType colourToCheck = BallType.Black;

        // Black means no colour was found. Colours are tried in a fixed priority, and a colour
        // needs a count of at least 2.
        if (mBallCounts.ContainsKey(BallType.Blue) && mBallCounts[BallType.Blue] > 1)
        {
            colourToCheck = BallType.Blue;
        }
        else if (mBallCounts.ContainsKey(BallType.Green) && mBallCounts[BallType.Green] > 1)
        {
            colourToCheck = BallType.Green;
        }
        else if (mBallCounts.ContainsKey(BallType.Red) && mBallCounts[BallType.Red] > 1)
        {
            colourToCheck = BallType.Red;
        }
        else if (mBallCounts.ContainsKey(BallType.Purple) && mBallCounts[BallType.Purple] > 1)
        {
            colourToCheck = BallType.Purple;
        }
        else if (mBallCounts.ContainsKey(BallType.Yellow) && mBallCounts[BallType.Yellow] > 1)
        {
            colourToCheck = BallType.Yellow;
        }

        //Get the furthest ball of the both colours
        Vector2 furthestBall = GetDistanceOfFurthestBallFromCenter(colourToCheck);
        List<Vector2> connList = new List<Vector2>();

        //See if there is anything for the ball in terms of the rest of the group
        //i.e. are there matching balls in this area of the group?
        List<Vector2> sameSuccessors = HexHelpers.GetSameColouredSuccessors(mBalls, furthestBall, colourToCheck, connList);

        //Remove the ball if it is the same colour as another
        //base it off of the grid position for the ball
        if (sameSuccessors.Count > 0)
        {
            // RemoveBall ignores black cells, so the method can return true without removing
            // anything.
            RemoveBall((int)furthestBall.x, (int)furthestBall.y);
            return true;
        }

        return false;
    }

}
