/// <summary>
/// None is 0, so a new input buffer starts empty.
/// </summary>
public enum InputControl
{
	None,
	Up,
	Down,
	Left,
	Right,
	LeftUp,
	LeftDown,
	RightUp,
	RightDown,
	LeftPunch,
	RightPunch,
	Block
}
