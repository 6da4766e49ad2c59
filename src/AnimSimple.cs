/*
 * Cycles a SpriteRenderer through the sprite array, showing each sprite for timeBetweenFrames
 * seconds and wrapping back to the first; an empty array disables the component in Start.
 */
using UnityEngine;

public class AnimSimple : MonoBehaviour {

	public Sprite[] sprites;
	public float timeBetweenFrames = 0.5f;

	private SpriteRenderer myRenderer;
	private float time;
	private int index;

	void Start () {
		if (sprites.Length == 0) {
			enabled = false;
			return;
		}
		myRenderer = GetComponent<SpriteRenderer> ();
		time = timeBetweenFrames;
		myRenderer.sprite = sprites [index];
	}

	void Update () {
		time -= Time.deltaTime;
		if (time < 0) {

			time += timeBetweenFrames;
			index = (index + 1) % sprites.Length;

			myRenderer.sprite = sprites[index];
		}
	
	}
}
