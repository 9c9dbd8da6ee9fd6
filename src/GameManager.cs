/// <summary>
/// Holds a static last played level ID that stays across scene loads.
/// </summary>
public class GameManager
{
	public static int LastPlayedLevelID;
}
