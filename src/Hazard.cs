using UnityEngine;

public class Hazard : MonoBehaviour {

	/// <summary>
	/// Not read by the shown code; any hazard contact kills the player.
	/// </summary>
	public bool canJumpOn = false;
}
