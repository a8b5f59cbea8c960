/*
 * Slides an object along the offset m_Vect3Fwd and back at constant speed. Update acts on a state
 * that InvokeFwdTransition, InvokeBkTransition, SetState and ResetToPrefabPosition change. The
 * path starts wherever the object is when InitTransitionParams runs. Each move snaps to its
 * endpoint once a dot product with the offset shows the endpoint has been reached or passed.
 */
using UnityEngine;

public class TranslateItem : MonoBehaviour 
{
	TranslationState m_eTranslationState;
	SoundManager m_objSoundManager;
	
	Vector3 m_Vect3PrefabPos = Vector3.zero;
	
	// params to adjust the translation from the editor
	[SerializeField]
	Vector3 m_Vect3Fwd = Vector3.zero;
	[SerializeField]
	float m_fFwdTime = 1;
	[SerializeField]
	float m_fBkTime = 1;
	
	// to be initialized by init function
	Vector3 m_Vect3StartPos = Vector3.zero;
	Vector3 m_Vect3EndPos = Vector3.zero;
	Vector3 m_Vect3FwdVel = Vector3.zero;
	Vector3 m_Vect3BkVel = Vector3.zero;
	
	void Awake()
	{
		if( m_objSoundManager == null  )
		{
			GameObject temp = GameObject.Find("SoundManager");
			if( temp != null ) m_objSoundManager = temp.GetComponent<SoundManager>();
		}
	}
	
	void Start()
	{
		m_Vect3PrefabPos = transform.position;
		InitTransitionParams();
	}
	
	void Update()
	{
		if( m_eTranslationState == TranslationState.FWD )
		{			
			transform.position += m_Vect3FwdVel * Time.deltaTime;
			
			StopIfEndReached();			
		}
		else if ( m_eTranslationState == TranslationState.BK )
		{	
			transform.position += m_Vect3BkVel * Time.deltaTime;
			
			StopIfStartReached();		
		}		
	}
			
	void StopIfEndReached()
	{
		// The remaining vector's projection on the offset drops to zero or below once the end is
		// reached or passed, so a large frame step snaps to the end instead of overshooting.
		float fDiffDist = Vector3.Dot(m_Vect3EndPos - transform.position, m_Vect3Fwd);
			
			if( fDiffDist <= 0f )
			{
				transform.position = m_Vect3EndPos;
				
				m_eTranslationState = TranslationState.END;				
			}		
	}

		
	void StopIfStartReached()
	{
		float fDiffDist = Vector3.Dot(transform.position - m_Vect3StartPos, m_Vect3Fwd);		
					
			if( fDiffDist <= 0f )
			{
				transform.position = m_Vect3StartPos;
				
				m_eTranslationState = TranslationState.START;				
			}		
    }
	
	public void InitTransitionParams()
	{
		m_Vect3StartPos = transform.position;
		
		m_Vect3EndPos = m_Vect3StartPos + m_Vect3Fwd;
		// Velocity is offset over time, e.g. offset (0,2,0) over 0.5 s gives (0,4,0) per second;
		// the times must be nonzero.
		m_Vect3FwdVel = m_Vect3Fwd/m_fFwdTime;
		m_Vect3BkVel = -m_Vect3Fwd/m_fBkTime;
	}
	
	/// <summary>
	/// Sets the new transition.
	/// </summary>
	/// <param name='vFwd'> Accepts the Vector value</param>
	public void SetNewTransition(Vector3 vFwd, float fFwdTime, float fBkTime)
	{
		m_Vect3Fwd = vFwd;
		m_fFwdTime = fFwdTime;
		m_fBkTime = fBkTime;
		
		m_eTranslationState = TranslationState.START;
		InitTransitionParams();
	}
	
	/// <summary>
	/// Invokes the forward transition if the state was either start or backwards
	/// </summary>
	public void InvokeFwdTransition()
	{
		if( m_eTranslationState == TranslationState.START 
			|| m_eTranslationState == TranslationState.BK )
		{
			m_eTranslationState = TranslationState.FWD;
			m_objSoundManager.PlaySound(SoundEffect.Menu_Transition);
		}		
	}
	
	/// <summary>
	/// Invokes the back transition if the state was end, forward or start
	/// </summary>
	public void InvokeBkTransition()
	{
		if( m_eTranslationState == TranslationState.END
			|| m_eTranslationState == TranslationState.FWD
			|| m_eTranslationState == TranslationState.START )
		{
			// From START this goes to BK; the next Update moves backward, finds the projection
			// negative and snaps back to START.
			m_eTranslationState = TranslationState.BK;
			m_objSoundManager.PlaySound(SoundEffect.Menu_Transition);
		}		
	}
	
	public void ResetToPrefabPosition()
	{
		// Only the position and state reset; the start and end points stay as last computed.
		transform.position = m_Vect3PrefabPos;
		m_eTranslationState = TranslationState.START;
	}		
	
	public void SetState(TranslationState state)
	{
		m_eTranslationState = state;
	}
}
