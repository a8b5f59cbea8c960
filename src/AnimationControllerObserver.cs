/*
 * Abstract Unity component whose subclasses must implement four callbacks; only RipCondition
 * returns a value, a bool.
 */
using UnityEngine;

public abstract class AnimationControllerObserver : MonoBehaviour {

	public abstract void StateSet (CharacterState state, AnimationController objAC);
	public abstract void Collided();
	public abstract void OnHitFrame(AnimationController objAC);
	public  abstract bool RipCondition();
}
