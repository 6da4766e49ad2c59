/*
 * Slides this object from where it stands to the moveTo target's x and y over time seconds,
 * keeping its own z, after an optional delay. GameOver.Trigger enables these components.
 */
using UnityEngine;

public class MoveTo : MonoBehaviour {

	public Transform moveTo;
	public float time = 1f;
	public float delay = 0f;
	private Vector3 origin;
	private float currentTime = 0;

	void Start () {
		origin = gameObject.transform.position;
	}

	void Update () {

		if (delay > 0f) {
			
			delay -= Time.deltaTime;
			if( delay <= 0 ){
				delay = 0f;
				// The start point is captured again when the delay ends, so any movement during
				// the delay is not undone.
				origin = gameObject.transform.position;
			}
		} else {
			currentTime += Time.deltaTime;
			Vector3 target = new Vector3 (moveTo.transform.position.x, moveTo.transform.position.y, origin.z );
			// Lerp clamps the fraction at 1, so the object rests on the target once currentTime
			// passes time.
			transform.position = Vector3.Lerp ( origin, target, currentTime / time );
		}

	}
}
