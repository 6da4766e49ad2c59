/*
 * Tracks the score as 100 points per whole unit of the player's highest height, plus bonus points
 * kept apart in scoreAddl. On death it merges the two and stores a new high score in PlayerPrefs.
 * It then disables itself, so the final text is written once.
 */
using UnityEngine;

public class ScoreKeeper : MonoBehaviour {

	private int score = 0;
	private int scoreAddl = 0;
	private int topScore = 0;

	private Player player;
	private WorldGen worldGen;

	public UnityEngine.UI.Text textScore;
	public UnityEngine.UI.Text textScoreFinal;

	private float playerMaxY = 0;

	public void AddScore( int amount ){
		scoreAddl += amount;

		UpdateScore ();
	}

	void Start () {
		topScore = PlayerPrefs.GetInt ("TheTopScore");

		player = GameObject.Find ("Player").GetComponent<Player> ();
		worldGen = GameObject.Find (".WorldGen").GetComponent<WorldGen> ();
	}

	void FixedUpdate(){

		if (player.isPlayerDead) {
			enabled = false;
			score += scoreAddl;

			if( score > topScore ){
				topScore = score;
				PlayerPrefs.SetInt( "TheTopScore", topScore);
			}

			textScoreFinal.text = string.Format("Score:   {0}\nHigh Score:   {1}",score, topScore);
		} else {
			if( player.gameObject.transform.position.y > playerMaxY ){
				playerMaxY = player.gameObject.transform.position.y;

				// The cast applies before the multiply: a height of 3.7 gives 3 × 100 = 300.
				score = ((int)playerMaxY * 100 );
				UpdateScore ();
			}
		}
	}

	void UpdateScore(){
		textScore.text = string.Format ("Score:   {0}", score + scoreAddl);
	}

}
