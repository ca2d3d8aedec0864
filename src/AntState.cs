/// <summary>
/// What an ant of the prototype ant scripts is doing (AntScript).
/// </summary>
public enum AntState
{
	IDLE, MOVING, ATTACKING
}
