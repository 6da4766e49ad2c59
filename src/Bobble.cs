using UnityEngine;

public class Bobble : MonoBehaviour {

	private float angle;
	public float intensity = 1f;
	public float speed = 1f;

	void Start () {
	
	}

	void Update () {


		// Position is moved by the sine value each frame rather than set, so the object drifts by
		// a running sum of offsets.
		angle += Time.deltaTime * speed;
		float y = Mathf.Sin (angle) * intensity;

		transform.position += new Vector3 ( 0f,  y , 0);
	
	}
}
