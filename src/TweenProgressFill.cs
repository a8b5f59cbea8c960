/*
 * Drives a UIProgressBar's Value from the tweener's factor by interpolating between from and to.
 * It also adds helpers that switch this object or its parent on or off, and one that restarts the
 * tween from its beginning.
 */
using UnityEngine;

public class TweenProgressFill : UITweener
{
	private UIProgressBar mSprite;
	/// <summary>
	/// Start value.
	/// </summary>
	[Range(0,1)]public float from = 1f;
	
	/// <summary>
	/// End value.
	/// </summary>
	[Range(0,1)]public float to = 1f;

	/// <summary>
	/// Cached progress bar.
	/// </summary>
	public UIProgressBar cachedSprite { get { if(mSprite == null)mSprite = GetComponent<UIProgressBar>(); return mSprite; } }
	
	/// <summary>
	/// Tween's current value.
	/// </summary>
	public float value { get { return cachedSprite.Value; } set { cachedSprite.Value = value; } }

	/// <summary>
	/// Factor 0 gives from and factor 1 gives to; for example, with from 0.2, to 0.8 and factor
	/// 0.5, the bar is set to 0.5.
	/// </summary>
	protected override void OnUpdate (float factor, bool isFinished) { value = Mathf.Lerp(from, to, factor); }

	[ContextMenu("Set 'From' to current value")]
	public override void SetStartToCurrentValue () { from = 0f; }

	[ContextMenu("Set 'To' to current value")]
	public override void SetEndToCurrentValue () { to = 0f; }

	[ContextMenu("Assume value of 'From'")]
	void SetCurrentValueToStart ()	{ from = value; }

	[ContextMenu("Assume value of 'To'")]
	void SetCurrentValueToEnd () { to = value; }
	
	public void DisableParent()
	{
		this.transform.parent.gameObject.SetActive(false);
	}

	public void EnableParent()
	{
		this.transform.parent.gameObject.SetActive(true);
	}

	public void DisableSelf()
	{
		this.gameObject.SetActive(false);
	}

	public void EnableSelf()
	{
		this.gameObject.SetActive(true);
	}

	public void PlayAnimation()
	{
		// The object is activated and the component enabled before resetting, so the tween can
		// then run from its start position.
		EnableSelf();
		enabled = true;
		ResetToBeginning();
		PlayForward();
	}
}
