/// <summary>
/// Whether the new player's guide is running.
/// </summary>
public class NewPlayerGuide {
	public static bool isOnGuide = false;
}
