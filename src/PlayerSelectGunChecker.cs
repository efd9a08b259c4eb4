/*
 * On start, activates the child found by the name of the equipped primary gun; if no child
 * matches, nothing changes.
 */
using UnityEngine;

using torrelio.ui.mazemilitia;

public class PlayerSelectGunChecker : MonoBehaviour {

	// Use this for initialization
	void Start () {
	

		Transform ch = gameObject.transform.FindChild(DataManager.Instance.Gamedata.equipedPrimaryGunName);



		if(ch != null){
			
			ch.gameObject.SetActive(true);
		}


	}
}
