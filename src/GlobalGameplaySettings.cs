/// <summary>
/// Groups float constants for gameplay tuning; being const, they are read from anywhere without an
/// instance.
/// </summary>
public class GlobalGameplaySettings{
	
    public const float ACCELERATION_AMOUNT = 1000f;
	
	public const float POP_IMPULSE = 1500f;
	
	public const float COLLISION_DISTANCE = 220f;
	
	public const float DAMPING_AMOUNT = 0.3f;
	
	public const float PER_SECOND_ROTATION_LIMIT = 10f;
	
	public const float BOMB_RADIUS = 500f;
}
