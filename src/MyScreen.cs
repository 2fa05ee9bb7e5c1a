/// <summary>
/// The screen a battle is entered from.
/// </summary>
public enum MyScreen {
	challenge,
	test,
	quick
}
