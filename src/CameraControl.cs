/*
 * Scrolls the camera upward every frame at a speed tied to the difficulty tier that WorldGen
 * reports. It speeds up to catch a followed object that gets far above it. When the player is
 * missing, dead, or demo is set, the base speed drops to a slow 0.25.
 */
using UnityEngine;

public class CameraControl : MonoBehaviour {

	private const float ascentSpeed_easy = 0.5f;
	private const float ascentSpeed_medium = 1f;
	private const float ascentSpeed_hard = 1.5f;
	private const float ascentSpeed_brutal = 2f;
	private const float ascentSpeed_impossible = 3f;

	public GameObject objectToFollow;
	private float ascentSpeed = ascentSpeed_easy;
	private Player player;
	private WorldGen worldGen;
	public bool demo = false;

	private WorldGen.ArrangementInfo.Type currentLevel = WorldGen.ArrangementInfo.Type.Easy;

	void Start () {
	
		GameObject playerObj = GameObject.Find ("Player");
		if (playerObj != null) {
			player = playerObj.GetComponent<Player> ();
		}

		worldGen = GameObject.Find ( ".WorldGen" ).GetComponent<WorldGen> ();

	}

	void Update () {

		// This is set again every frame, so once the player dies the base speed stays at 0.25.
		if ( player == null || player.isPlayerDead || demo ) {
			ascentSpeed = 0.25f;
		}

		float newAscentSpeed = ascentSpeed;
		if (objectToFollow != null) {

			// Follow an object that is going higher
			if (objectToFollow.transform.position.y - transform.position.y > 1f) {
				newAscentSpeed = 3f;

				// Surprise!
				if (objectToFollow.transform.position.y - transform.position.y > 3f) {
					newAscentSpeed = 10f;
				}

			}
			
		}

		transform.position += new Vector3(0, newAscentSpeed * Time.deltaTime);

		// Tier changes are applied only while the player is alive, and only once per change,
		// because currentLevel records the last applied tier.
		if (worldGen != null && player != null ) {

			WorldGen.ArrangementInfo.Type newLevel = worldGen.GetCurrentLevel ();
			if( newLevel != currentLevel && !player.isPlayerDead){

				Debug.Log ("Increasing difficulty to " + newLevel + " (current level: " + worldGen.currentLevel + ")" );

				switch( newLevel ){
				// Easy keeps the starting speed already held by ascentSpeed.
				case WorldGen.ArrangementInfo.Type.Easy:
					break;
				case WorldGen.ArrangementInfo.Type.Medium:
					ascentSpeed = ascentSpeed_medium;
					break;
				case WorldGen.ArrangementInfo.Type.Hard:
					ascentSpeed = ascentSpeed_hard;
					break;
				case WorldGen.ArrangementInfo.Type.Brutal:
					ascentSpeed = ascentSpeed_brutal;
					break;
				case WorldGen.ArrangementInfo.Type.Impossible:
					ascentSpeed = ascentSpeed_impossible;
					break;
				}

				currentLevel = newLevel;
			}
		}
	}

}
