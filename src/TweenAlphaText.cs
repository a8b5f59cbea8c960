using UnityEngine;

/// <summary>
/// Fades the SpriteText on the same GameObject between from and to.
/// </summary>
public class TweenAlphaText : UITweener
{
	private SpriteText mText;

	[Range(0,1)]public float from = 1f;

	[Range(0,1)]public float to = 0f;

	public SpriteText cachedText { get { if(mText == null)mText = GetComponent<SpriteText>(); return mText; } }

	/// <summary>
	/// Text alpha; the colour's other channels stay.
	/// </summary>
	public float value { get { return cachedText.Color.a; } set { Color c = cachedText.Color; c.a = value; cachedText.SetColor(c); } }

	protected override void OnUpdate (float factor, bool isFinished) { value = Mathf.Lerp(from, to, factor); }

	public override void SetStartToCurrentValue () { from = value; }

	public override void SetEndToCurrentValue () { to = value; }
}
