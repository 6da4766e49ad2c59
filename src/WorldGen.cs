/*
 * Builds the endless vertical level. It lays out a floor row, pre-fills levels with arrangements
 * up to 15, then keeps about ten levels ahead of the camera. Each new arrangement is queued, and
 * the oldest one is destroyed whenever a new one is added. currentLevel counts platform rows
 * generated; it drives the difficulty tier that both arrangement choice and CameraControl use. Two
 * background copies leapfrog upward as the camera rises.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class WorldGen : MonoBehaviour {

	public GameObject cameraObj;
	public GameObject prefabPlatformStandard;
	public GameObject prefabBackground;

	public AudioClip audioSoundtrack;

	/// <summary>
	/// Measured in platform rows, each platformDistance units apart.
	/// </summary>
	public float currentLevel = 0;
	private float backgroundUnits = 0;

	private int screenUnits = 16;
	private float platformDistance = 1.5f;
	private float startHeight = -2.5f;
	public GameObject[] backgrounds = new GameObject[2];

	private Queue<GameObject> usedArrangements = new Queue<GameObject>();

	[System.Serializable]
	public struct ArrangementInfo {

		public enum Type {
			Easy,
			Medium,
			Hard,
			Brutal,
			Impossible
		};

		public Type type;
		public int levels;
		public GameObject prefabArrangement;
	}

	public ArrangementInfo[] arrangements;

	void Start () {

		// Create the backgrounds
		backgrounds[0] = Instantiate( prefabBackground, new Vector3(0,0,10), Quaternion.identity ) as GameObject;
		backgrounds[1] = Instantiate( prefabBackground, new Vector3(0,0,10), Quaternion.identity ) as GameObject;
		// The full sprite height; the second background sits exactly one height above the first.
		backgroundUnits = backgrounds[0].GetComponent<SpriteRenderer> ().bounds.extents.y * 2;
		backgrounds [1].transform.position += new Vector3 (0, backgroundUnits, 0);
		Debug.Log ("backgroundUnits = " + backgroundUnits);

		if (prefabPlatformStandard != null) {
			
			// With 16 units the floor tiles are centred at x = -7.5 through 7.5, one unit apart.
			float x = -(screenUnits / 2f) + 0.5f;
			for (int count=0; count < screenUnits; count++) {
				Instantiate (prefabPlatformStandard, new Vector3 (x, startHeight, 5), Quaternion.identity);
				x += 1;
			}

			while( currentLevel < 15){
				GenerateNextLevel();
			}
		}

		SoundManager.instance.Startup ();	
	}

	void Update () {

		Vector3 pos = cameraObj.transform.position;
		int cameraLevel = (int) (pos.y / platformDistance);

		// Generate more environment as we go
		if (currentLevel - cameraLevel < 10) {
			DestroyLastLevel();
			GenerateNextLevel();
		}

		// Update background
		for (int i = 0; i < backgrounds.Length; i++) {
			if( cameraObj.transform.position.y - backgrounds[i].transform.position.y > backgroundUnits){
				// A background the camera has passed by more than one height jumps up two heights,
				// above its partner.
				backgrounds[i].transform.position += new Vector3( 0, backgroundUnits * 2, 0 );
			}
		}
	}

	public ArrangementInfo.Type GetCurrentLevel(){

		// Tier thresholds in rows: above 60 Medium, above 120 Hard, above 180 Brutal, above 280
		// Impossible.
		if (currentLevel > 280) {
			return ArrangementInfo.Type.Impossible;
		} else if (currentLevel > 180) {
			return ArrangementInfo.Type.Brutal;
		} else if (currentLevel > 120) {
			return ArrangementInfo.Type.Hard;
		} else if (currentLevel > 60) {
			return ArrangementInfo.Type.Medium;
		}

		return ArrangementInfo.Type.Easy;
	}

	private void GenerateNextLevel(){

		// Pick an arrangement
		ArrangementInfo.Type type = GetCurrentLevel();

		int count = 0;
		for (int i = 0; i < arrangements.Length; i++) {
			if( arrangements[i].type == type ){
				count++;
			}
		}

		// A tier with no arrangements falls back to Easy.
		if( count == 0 ) {
			type = ArrangementInfo.Type.Easy;
			count = 1;
		}


		// This fails only when the array is empty, which sets currentLevel to 9999 and so ends the
		// fill loop in Start.
		if (count <= arrangements.Length ) {
			// choice picks the n-th arrangement of the chosen type, counting down as matching
			// entries are passed.
			int choice = Random.Range(0, count );

			for (int i = 0; i < arrangements.Length; i++) {
				if( arrangements[i].type == type ){

					if( choice-- == 0){
						// Instantiate 
						float y = (arrangements[i].levels / 2f + currentLevel) * platformDistance + startHeight + platformDistance;
						GameObject obj = Instantiate (arrangements[i].prefabArrangement, new Vector3( 0, y, 5 ), Quaternion.identity ) as GameObject;
						obj.GetComponent<Arrangement>().Build();
						currentLevel += arrangements[i].levels;

						// Enqueue for destruction
						usedArrangements.Enqueue(obj);

						break;
					}
				}
			}

		} else {
			currentLevel = 9999;
		}
	}

	private void DestroyLastLevel(){
		// The queue is first in, first out, so the oldest arrangement, lowest on screen, is
		// removed first.
		if (usedArrangements.Count > 0) {
			GameObject obj = usedArrangements.Dequeue ();
			DestroyObject (obj);
		}
	}
}
