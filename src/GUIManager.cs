/*
 * Keeps one GUIManager alive across scene loads; the GameObject of any later copy is destroyed in
 * Awake.
 */
using UnityEngine;
using ixmeren.ui.MazeMilitia;

public class GUIManager : MonoBehaviour {
	public static GUIManager Instance;

	void Awake () {
		Utility.InitializeSingleton (ref Instance, this, true);
	}
	
}
