/*
 * H always opens help. Any other key opens help on the first run, then the main scene afterward.
 */
using UnityEngine;

public class TitleScreen : MonoBehaviour {

	void Start () {
	
	}
	
	void Update () {
	
		if (Input.GetKeyDown (KeyCode.H)) {
			Application.LoadLevel ("help");
		} else if( Input.anyKey ){
			// First run?
			if( PlayerPrefs.GetInt("FirstRun", 1) == 1 ) {
				PlayerPrefs.SetInt("FirstRun", 0);
				Application.LoadLevel ("help");
			} else {
				Application.LoadLevel ("main");
			}
		}
	}
}
