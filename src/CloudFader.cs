/*
 * Animates 24 cloud objects in two phases. StartFade saves each cloud's resting local position,
 * collapses the cloud to zero scale at the spawn locator, then tweens it back toward its rest spot
 * (pushed forward in z) while growing it, staggered by index. When cloud 23's spawn tween ends,
 * OnCompleteSpawn frees unused assets, sends the middle callback and slides the clouds 1000 units
 * along negative x. When cloud 23's exit tween ends, OnCompleteOut sends the finish callback and
 * destroys this object. Callbacks go out by SendMessage with the configured string as argument.
 */
using UnityEngine;

public class CloudFader : MonoBehaviour
{
	public	GameObject	SpawnLocator;
	/// <summary>
	/// StartFade and OnCompleteSpawn index 0 to 23 with no null checks, so all 24 slots must be
	/// filled.
	/// </summary>
	public	GameObject[]	Cloud = new GameObject[24];
	/// <summary>
	/// Filled by StartFade before the clouds move, and read only as spawn tween targets.
	/// </summary>
	private	Vector3[]	CloudPos = new Vector3[24];

	public	GameObject	MiddleCallBackClass = null;
	public	string		MiddleCallBackMethod = null;
	public	string		MiddleCallBackMessage = null;
	public	GameObject	FinishCallBackClass = null;
	public	string		FinishCallBackMethod = null;
	public	string		FinishCallBackMessage = null;

	void Start()
	{
	}

	void Update()
	{
	}

	public void StartFade()
	{
	    // Positions must be saved before the clouds jump to the locator, because the spawn tween
	    // aims at the saved spot.
	    for( int pi = 0; pi < 24 ; pi++ ){
	        CloudPos[pi] = Cloud[pi].transform.localPosition;

		    Cloud[pi].transform.localScale = new Vector3( 0f, 0f, 1f );
	        Cloud[pi].transform.localPosition = SpawnLocator. transform.localPosition;
	    }

		for( int ii = 0 ; ii < 24 ; ii++ ){
	     	Cloud[ii].active = true;

			// Cloud 10 aims 5 units closer in z, starts at 0.2 s and ends at 1.3 s. Cloud 23
			// starts at 0.46 s, runs 1.36 s and ends at 1.82 s. The end time rises with the index,
			// so cloud 23 ends last.
			iTween.MoveTo( Cloud[ii], iTween.Hash(
	            "position", CloudPos[ii] + new Vector3( 0f, 0f, -0.5f * ii ),
	            "islocal", true,
				"time", 0.9f + 0.02f * ii, "delay", 0.02f * ii,
				"looptype", iTween.LoopType.none,
	            "easetype", iTween.EaseType.easeOutCubic,
				"oncompletetarget", gameObject, "oncomplete", "OnCompleteSpawn", "oncompleteparams", ii
			) );

	        iTween.ScaleTo(Cloud[ii], iTween.Hash(
	           "scale", new Vector3(1.0f, 1.0f, 1.0f),
				"time", 0.9f + 0.02f * ii, "delay", 0.02f * ii,
				"looptype", iTween.LoopType.none,
	           "easetype", iTween.EaseType.easeOutCubic
	        ));
		}

	}


	public void OnCompleteSpawn(int cloudID)
	{
		// Only the last-finishing cloud continues, so the phase switch happens once, after every
		// spawn tween is scheduled to be done.
		if(cloudID != 23) return;
		Resources.UnloadUnusedAssets ();
		System.GC.Collect();

	  	if( MiddleCallBackClass != null && !string.IsNullOrEmpty(MiddleCallBackMethod) ){
	   		MiddleCallBackClass.SendMessage( MiddleCallBackMethod, MiddleCallBackMessage, SendMessageOptions.DontRequireReceiver );
	  	}

	    Vector3 p = new Vector3( -1000.0f, 0f, 0f );

		for( int ii = 0 ; ii < 24 ; ii++ ){
		    Cloud[ii].active = true;
			// The target is taken from each cloud's position at this moment. Delays grow by 0.03
			// s, so cloud 23 (0.69 s delay, 1.89 s end) again finishes last.
			iTween.MoveTo( Cloud[ii], iTween.Hash(
                	"position", Cloud[ii].transform.localPosition + p,
					"islocal", true,
					"time", 1.2f, "delay", 0.03f * ii,
					"looptype", iTween.LoopType.none,
                	"easetype", iTween.EaseType.easeInCubic,
					"oncompletetarget", gameObject, "oncomplete", "OnCompleteOut", "oncompleteparams", ii
			) );
		}
	}


	public void OnCompleteOut(int cloudID)
	{
	    if(cloudID != 23) return;

	  	if( FinishCallBackClass != null && !string.IsNullOrEmpty(FinishCallBackMethod) ){
			FinishCallBackClass.SendMessage( FinishCallBackMethod, FinishCallBackMessage, SendMessageOptions.DontRequireReceiver );
	  }
	// The finish message is sent before the destroy, while the receiver can still read this
	// object.
	Destroy( gameObject );
	}

}
