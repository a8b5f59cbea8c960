/*
 * Moves a floating indicator along a direction while fading every child sprite and text, then
 * deactivates it. Awake records each child's starting alpha. InitTranslateFadeParams must run
 * before each display: it restores those alphas and derives a velocity and a fade rate from the
 * distance and duration. Update then moves and fades the indicator each frame until the elapsed
 * time reaches the duration.
 */
using UnityEngine;

public class damageIndicator : MonoBehaviour
{
	[SerializeField] float		m_fDisplayDuration ;
	[SerializeField] Vector3	m_Vect3_TranslateDirn ;
	[SerializeField] float		m_fDistance ;
	[SerializeField] float		m_fElapsedTime ;
	[SerializeField] Vector3	m_Vect3TranslateVelocity ;
	
	UIButton	  m_objBg ;
	SpriteText    m_txtDamage ;
	Color		  m_ColBg ;
	Color		  m_ColTxt ;
	float		  m_fFadeRate ;

	SpriteRoot[] sr;
	SpriteText [] st;
	float[] alphaSr;
	float[] alphaSt;

	void Awake()
	{
		// Children are gathered once here, so sprites or texts added later are neither faded nor
		// restored.
		sr = transform.GetComponentsInChildren<SpriteRoot>();
		st = transform.GetComponentsInChildren<SpriteText>();
		alphaSr = new float[sr.Length];
		alphaSt = new float[st.Length];
		
		for(int i = 0; i < sr.Length; i++){
			Color spriteColor = sr[i].Color;
			alphaSr[i] = spriteColor.a;
		}
		
		for(int i = 0; i < st.Length; i++){
			Color spriteColor = st[i].Color;
			alphaSt[i] = spriteColor.a;
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		if( m_fElapsedTime >= m_fDisplayDuration )
		{
			gameObject.SetActive( false ) ;
		}
		else
		{
			translateAndFadeOut() ;						
		}
		// Time is added after the check, so deactivation happens on the first frame that starts
		// with the elapsed time at or past the duration.
		m_fElapsedTime += Time.deltaTime ;
	}

	public void InitTranslateFadeParams( float fTransDist, float fDispDur, Vector3 Dirn ) 
	{
		m_fDisplayDuration		= fDispDur;
		m_Vect3_TranslateDirn	= Dirn ;
		m_fDistance				= fTransDist ;
		m_fElapsedTime			= 0.0f ;
		// Example: a distance of 2 over a duration of 0.5 gives a speed of 4 along Dirn, so the
		// full distance is covered only when Dirn has length 1.
		m_Vect3TranslateVelocity= ( m_fDistance / m_fDisplayDuration ) * m_Vect3_TranslateDirn ;

		for(int i = 0; i < sr.Length; i++){
			sr[i].Color = new Color(sr[i].Color.r, sr[i].Color.g, sr[i].Color.b, alphaSr[i]);
		}
		
		for(int i = 0; i < st.Length; i++){
			st[i].Color = new Color(st[i].Color.r, st[i].Color.g, st[i].Color.b, alphaSt[i]);
		}

		float	fMaxAlpha = 0.0f ;
		Color	colSpr ;
		for(int i = 0; i < sr.Length; i++)
		{
			colSpr = sr[i].Color ;
			if( colSpr.a > fMaxAlpha )
			{
				fMaxAlpha = colSpr.a ;
			}
		}
		
		for(int i = 0; i < st.Length; i++)
		{
			colSpr = st[i].Color ;
			if( colSpr.a > fMaxAlpha )
			{
				fMaxAlpha = colSpr.a ;
			}
		}
		
		// The rate comes from the highest starting alpha, so the most opaque element reaches zero
		// at the end. For example, a maximum alpha of 0.8 over 2 seconds fades by 0.4 per second,
		// and fainter elements drop below zero earlier.
		m_fFadeRate				= fMaxAlpha / m_fDisplayDuration ; // 100% / fDispDur
	}

	void translateAndFadeOut()
	{	
		if( m_fElapsedTime < m_fDisplayDuration )
		{
			transform.position += m_Vect3TranslateVelocity * Time.deltaTime ;

			Color colSpr ;
			for(int i = 0; i < sr.Length; i++)
			{
				colSpr = sr[i].Color ;
				colSpr.a -= m_fFadeRate * Time.deltaTime ;
				sr[i].SetColor( colSpr ) ;
			}
			
			for(int i = 0; i < st.Length; i++)
			{
				colSpr = st[i].Color ;
				colSpr.a -= m_fFadeRate * Time.deltaTime ;
				st[i].SetColor( colSpr ) ;
			}
		}
	}
}
