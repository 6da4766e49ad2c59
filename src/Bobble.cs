using UnityEngine;

public class Bobble : MonoBehaviour {

	private float angle;
	public float intensity = 1f;
	public float speed = 1f;

	void Start () {
	
	}

	void Update () {


		// Position is moved by the change in the sine value each frame, so the object swings
		// around its start point by the intensity.
		float before = Mathf.Sin (angle) * intensity;
		angle += Time.deltaTime * speed;
		float y = Mathf.Sin (angle) * intensity - before;

		transform.position += new Vector3 ( 0f,  y , 0);
	
	}
}
