/*
 * Shows random speech bubbles above the mob. bubbleTime doubles as the visibility timer and as a
 * cooldown: while it is positive the bubble stays up, then hides at zero. Afterwards, each physics
 * step has a randomChance roll to show a new line. While the player lives, lines are random; after
 * death they play once each in order, then stop.
 */
using UnityEngine;

public class MobSpeak : MonoBehaviour {

	public TextMesh text;
	public GameObject bubble;
	private Player player;

	private int deathText = 0;

	/// <summary>
	/// Roughly a 1% chance per physics step of starting a new bubble.
	/// </summary>
	private float randomChance = 0.0095f;
	/// <summary>
	/// Starting at 5 keeps the mob quiet for the first five seconds, since no roll happens while
	/// the timer is positive.
	/// </summary>
	private float bubbleTime = 5f;

	void Start () {
		bubble.SetActive (false);
		player = GameObject.Find ("Player").GetComponent<Player>();
	}
	
	void FixedUpdate () {

		// Raises the odds to 2.5% per step after death. The check on deathText limits this to
		// before the first death line, so later changes to the rate are kept.
		if( player.isPlayerDead && deathText == 0){
			randomChance = 0.025f;
		}

		if (bubbleTime > 0) {

			bubbleTime -= Time.deltaTime;
			if( bubbleTime < 0){
				bubble.SetActive( false );
			}

		} else if (Random.value < randomChance) {

			// Pick a position
			if (Random.value < 0.5) {
				// The bubble and its text get the same x scale so they mirror together.
				bubble.transform.localScale = new Vector3( -1,1,1);
				text.transform.localScale = new Vector3( -1,1,1);

			} else {
				bubble.transform.localScale = new Vector3( 1,1,1);
				text.transform.localScale = new Vector3( 1,1,1);
			}
			// With integer arguments the offset is one of -4 through 1.
			bubble.transform.localPosition = new Vector3( Random.Range(-4,2),0,0);

			if( player.isPlayerDead ){
				// deathText is read and then advanced, so each death line appears at most once and
				// in order. The rate changes trace as 0.025 / 4 = 0.00625, then ×50 = 0.3125, then
				// /50 = 0.00625. After the 25th line, the default case returns before the bubble
				// is shown, so it stays hidden for good.
				switch( deathText++ ){
				case 0: text.text = "We Got Him!"; break;
				case 1: text.text = "Rip His\nHead Off!";break;
				case 2: text.text = "We're\nFinally Safe!";break;
				case 3: text.text = "He Almost\nKilled Us!";break;
				case 4: text.text = "The Vicious\nBeast is Dead!";break;
				case 5: text.text = "We Saved\nThe Town!";break;
				case 6: text.text = "That Was\nClose!";break;
				case 7: text.text = "Good Wins\nAgain!";break;
				case 8: text.text = "That's One\nLess Monster";break;
				case 9: text.text = "It's About\nTime!"; randomChance /= 4f; break;
				case 10: text.text = "Rabble Rabble"; break;
				case 11: text.text = "I'm Hungry"; randomChance *= 50;break;
				case 12: text.text = "Me Too\nLet's Eat"; randomChance /= 50;break;
				case 13: text.text = "You're Still\nReading These?"; break;
				case 14: text.text = "You Can Play\nAgain, Y'Know?"; break;
				case 15: text.text = "What Are You\nWaiting For?"; break;
				case 16: text.text = "Weirdo"; break;
				case 17: text.text = "How Long Can\nWe Keep This Up?"; break;
				case 18: text.text = "Hope You\nHad Fun"; break;

				case 19: text.text = "Thanks For\nPlaying!"; break;
				case 20: text.text = "That's All\nWe Have"; break;
				case 21: text.text = "Seriously,\nRestart Already"; break;
				case 22: text.text = "Is This The\nBest You Can Do?"; break;
				case 23: text.text = "Okay, We're Going\nHome Now"; break;
				case 24: text.text = "Goodbye"; break;

				default: return;
				}

				// Death lines stay up for 1.75 seconds instead of the 3 seconds used for the chase
				// lines.
				bubbleTime = 1.75f;


			} else {
				// The integer range is 0 to 14. Only 14 reaches the default line, and the 'We Want
				// Blood' text appears under two cases, so it is twice as likely.
				switch( Random.Range(0,15)){
				case 0: text.text = "Get Him!";break;
				case 1: text.text = "Kill The\nBeast!";break;
				case 2: text.text = "He's Getting\nAway!";break;
				case 3: text.text = "DEATH!";break;
				case 4: text.text = "We Want\nBlood!";break;
				case 5: text.text = "Destroy Him!";break;
				case 6: text.text = "RAARGHH!";break;
				case 7: text.text = "Slaughter!";break;
				case 8: text.text = "Think Of\nThe Children";break;
				case 9: text.text = "Oh The\nHumanity!";break;
				case 10: text.text = "Hurry Up!";break;
				case 11: text.text = "Outta My Way!";break;
				case 12: text.text = "We Want\nBlood!";break;
				case 13: text.text = "Blood & Guts!";break;
				default: text.text = "Monster Bad\nMob Good"; break;
				}

				bubbleTime = 3f;
			}
			bubble.SetActive( true );
		}
	}
}
