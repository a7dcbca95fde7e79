/// <summary>
/// The game's system state. Loading comes first: the state before the main menu.
/// </summary>
public enum SystemState {
	/// <summary>
	/// The game starts here and switches to MainMenu after about five seconds.
	/// </summary>
	Loading,
	Play,
	/// <summary>
	/// PlayEnd follows Play after a death, and a tap from PlayEnd starts Play again.
	/// </summary>
	PlayEnd,
	MainMenu,
	Pause
}
