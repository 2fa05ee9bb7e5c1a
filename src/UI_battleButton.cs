/// <summary>
/// Whether a battle button is held.
/// </summary>
public class UI_battleButton {
	public static bool buttonIsPressed = false;
}
