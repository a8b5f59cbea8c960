/*
 * Moves an object in a straight line while fading its child sprites and texts out, then destroys
 * it. InitTranslateFadeParams sets the lifetime, a constant velocity that covers the given
 * distance in that lifetime, and the fade rate. It also collects the sprites and texts that
 * translateAndFadeOut fades. Update destroys the object once elapsed time reaches the display
 * duration; otherwise it moves and fades it.
 */
using UnityEngine;

public class KeyEffect : MonoBehaviour {

	
	[SerializeField] private float m_fDisplayDuration;
	[SerializeField] private float m_fFadeStartInstant;
	[SerializeField] private Vector3 m_Vect3_TranslateDirn;
	[SerializeField] private float m_fDistance;
	[SerializeField] private float m_fElapsedTime;
	Rigidbody rb;
	[SerializeField] private Vector3 m_Vect3TranslateVelocity;
	private UIButton m_objBg;
	private SpriteText m_txtDamage;
	private Color m_ColBg;
	private Color m_ColTxt;
	private float m_fFadeRate;
	SpriteRoot[] sr;
	SpriteText[] st;

	void Awake() {
		rb = GetComponent<Rigidbody> ();
		if (rb == null) {
			rb = gameObject.AddComponent<Rigidbody>();
		}
		// A kinematic body is not moved by forces or gravity, so position changes come only from
		// this script.
		rb.isKinematic = true;
	}
	void Start () 
	{

	}
	
	void Update () 
	{
		if (m_fElapsedTime >= m_fDisplayDuration) {
			Destroy (transform.gameObject);
		} else {
			translateAndFadeOut ();
		}
		// Time advances after the check, so destruction happens on the first frame that starts at
		// or past the duration.
		m_fElapsedTime += Time.deltaTime;
	}

	public void InitTranslateFadeParams(float fTransDist, float fDispDur, float fFadeStartTimeRatio, Vector3 Dirn){
		m_fDisplayDuration = fDispDur;
		// The fade start is a fraction of the duration: a ratio of 0.5 with a 2 s duration starts
		// fading at 1 s.
		m_fFadeStartInstant = fFadeStartTimeRatio * m_fDisplayDuration;
		m_Vect3_TranslateDirn = Dirn;
		m_fDistance = fTransDist;
		m_fElapsedTime = 0.0f;
		m_Vect3TranslateVelocity = m_fDistance / m_fDisplayDuration * m_Vect3_TranslateDirn;
		sr = transform.GetComponentsInChildren<SpriteRoot> ();
		st = transform.GetComponentsInChildren<SpriteText> ();
		float fMax = 0.0f;
		for(int i=0;i<sr.Length;i++){
			Color tempCol = sr[i].Color;
			if(tempCol.a > fMax){
				fMax = tempCol.a;
			}
		}
		for(int i=0;i<st.Length;i++){
			Color tempCol = st[i].Color;
			if(tempCol.a > fMax){
				fMax = tempCol.a;
			}
		}
		// Chosen so the most opaque child reaches alpha 0 at the end; for example, alpha 1 fading
		// over the last 1 s gives a rate of 1 per second.
		m_fFadeRate = fMax/(m_fDisplayDuration - m_fFadeStartInstant);
	}

	void translateAndFadeOut(){
		if (m_fElapsedTime < m_fDisplayDuration){
			transform.position += m_Vect3TranslateVelocity * Time.deltaTime;
			if(m_fElapsedTime > m_fFadeStartInstant){

				for(int i=0;i<sr.Length;i++){
					Color tempCol = sr[i].Color;
					tempCol.a -= m_fFadeRate *Time.deltaTime;
					sr[i].SetColor(tempCol);
				}
				for(int i=0;i<st.Length;i++){
					Color tempCol = st[i].Color;
					tempCol.a -= m_fFadeRate * Time.deltaTime;
					st[i].SetColor(tempCol);
				}
			}

		}

	}
}
