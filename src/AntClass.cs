/// <summary>
/// The kinds of ant of the prototype ant scripts (AntScript, MatchScript).
/// </summary>
public enum AntClass
{
	FORAGER
}
