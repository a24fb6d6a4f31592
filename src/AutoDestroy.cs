/*
 * Adds frame time each Update and destroys the GameObject once the total reaches TimeToDestroy
 * seconds; zero destroys it on the first frame.
 */
using UnityEngine;

// Attach to Effect prefabs to have them auto-destroy after a set time
// so you don't have to write special scripts / behaviours to make them disappear.

public class AutoDestroy : MonoBehaviour
{
	public float TimeToDestroy;
	float elapsed;
	
	void Start ()
	{
		elapsed = 0.0f;
	}
	
	void Update ()
	{
        elapsed += Time.deltaTime;
        if (elapsed >= TimeToDestroy)
		{
			Destroy(gameObject);
		}
	}
}
