/// <summary>
/// The fight's one game state. Every state can follow every other; callers set it outright.
/// </summary>
public static class GameStateMachine
{
	private static GameState m_eState = GameState.Init;

	public static void SetState(GameState eState)
	{
		m_eState = eState;
	}

	public static GameState GetState()
	{
		return m_eState;
	}
}
