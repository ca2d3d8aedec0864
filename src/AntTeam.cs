/// <summary>
/// The two sides of the prototype ant scripts (AntScript, OrderScript).
/// </summary>
public enum AntTeam
{
	BLUE, RED
}
