/*
 * Data holder read by Player when a bonus is collected.
 */
using UnityEngine;

public class Bonus : MonoBehaviour {

	public string type;
	public AudioClip audio;
}
