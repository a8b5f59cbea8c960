using UnityEngine;

public class InputTapController : MonoBehaviour
{

	private bool	bDoubleTap;				// Active when double tap occured,off when timeout occured. timeout can be set using doubleTapInterval public property
	
	public bool		IsDoubleTap{get{return bDoubleTap;}
								set{bDoubleTap = value;}	
	}
	
	private float doubleTapTimer;
	private float tapTimer;					// Counter to check for  consecutive taps and interval 			
	
	private float maxTapInterval	= 0.8F;	// If two taps occur with in this interval, 
	private float doubleTapInterval	= 0.8F;	// Make sure you give enough time for this to require tap /double tap
	
	
	// Update is called once per frame
	void Update () {
		CheckForTapsAndDoubleTaps();
		
	}
	public void CheckForTapsAndDoubleTaps()
	{
		// The double-tap flag stays true for one frame only.
		bDoubleTap = false;
		doubleTapTimer	= doubleTapTimer > 0 ? doubleTapTimer - Time.deltaTime : 0;
		tapTimer 		= tapTimer		 > 0 ? tapTimer 	  - Time.deltaTime : 0;
		
		if (Input.touchCount == 1) {
			
			switch(Input.GetTouch(0).phase) 
		     { 
					
		     case TouchPhase.Began: 
					 
			     tapTimer = maxTapInterval;
				 break; 
				
			case TouchPhase.Ended:
				
			    // The first quick tap starts the double-tap window; a second quick tap ending
			    // inside that window fires the double tap.
			    if (tapTimer > 0) { // Valid Taps
					if(doubleTapTimer == 0){
						doubleTapTimer = doubleTapInterval;
						
					} else {
						OnDoubleTap (); 
						doubleTapTimer = 0;
					}
                } 
				break; 
			}
		}
		
	}

    void OnDoubleTap ()
    { 
		bDoubleTap = true;
    }

}
