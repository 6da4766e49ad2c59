/*
 * Turns an arrangement prefab's child locators into real objects, picking the object type from
 * each child's name prefix. Build is called by WorldGen right after it instantiates an
 * arrangement. Platforms are always created, bonuses and hazards only by chance. Each locator is
 * then switched off, and whatever was spawned is parented under this arrangement, so destroying
 * the arrangement also removes it.
 */
using UnityEngine;

public class Arrangement : MonoBehaviour {

	public GameObject prefabPlatformStandard;
	public GameObject prefabPlatformPassThru;
	public GameObject[] prefabBonuses;
	public GameObject[] prefabHazards;

	public void Build(){

		// The child count is read before the loop; new objects are parented to this same transform
		// during the loop, so they land past this count and are not processed as locators.
		int count = transform.childCount;
		for (int i = 0; i < count; i++) {
			
			GameObject child = transform.GetChild (i).gameObject;
			GameObject newObj = null;

			// Determine what object type we are and make the object
			if( child.name.StartsWith( "Standard")){
				newObj = Instantiate( prefabPlatformStandard, child.transform.position, Quaternion.identity) as GameObject;
			} else if (child.name.StartsWith ("PassThru")) {
				newObj = Instantiate( prefabPlatformPassThru, child.transform.position, Quaternion.identity) as GameObject;

			} else if ( child.name.StartsWith( "Bonus")){

				// Each bonus locator spawns a random bonus prefab only a quarter of the time, and
				// half of those are mirrored horizontally.
				if( Random.value < 0.25f ){
					newObj = Instantiate( prefabBonuses[ Random.Range(0, prefabBonuses.Length) ], child.transform.position, Quaternion.identity) as GameObject;
					// Flip it randomly
					if( Random.value < 0.5f){
						newObj.transform.localScale = new Vector3(-1,1,1);
				    }
				}

			} else if ( child.name.StartsWith( "Hazard")){

				// Hazard locators spawn a random hazard prefab three times out of four.
				if( Random.value < 0.75f ){
					newObj = Instantiate( prefabHazards[ Random.Range(0, prefabHazards.Length) ], child.transform.position, Quaternion.identity) as GameObject;
				}
			} 

			// Disable the locator
			child.SetActive(false);

			if( newObj != null ){
				// Set the object as a child
				newObj.transform.parent = transform;

			} else Debug.Log("No obj for child " + child.name);
		}
	
	}
	
}
