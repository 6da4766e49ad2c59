using UnityEngine;

public class GameOver : MonoBehaviour {

	public MoveTo[] moveTo;

	/// <summary>
	/// Starts every listed mover; each MoveTo runs once enabled.
	/// </summary>
	public void Trigger(){
		foreach (MoveTo move in moveTo) {
			move.enabled = true;
		}
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
