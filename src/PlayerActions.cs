/// <summary>
/// Indices into AnimationController.animInfoList, which is indexed by CharacterState.
/// </summary>
public enum PlayerActions
{
	INTRO = (int)CharacterState.Intro
}
