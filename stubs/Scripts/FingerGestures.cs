// Stand-in for the FingerGestures input library: only its swipe direction enum is used.
public class FingerGestures
{
	public enum SwipeDirection
	{
		Right,
		Up
	}
}
