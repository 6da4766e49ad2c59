/*
 * Holds one flag for platform undersides, which Player reads on head hits.
 */
using UnityEngine;

public class Platform : MonoBehaviour {

	public bool solidBottom = false;
}
