/*
 * Helper for MonoBehaviour singletons: the first caller claims the reference and can optionally
 * survive scene loads, while the whole GameObject of any later caller is destroyed.
 */
using UnityEngine;

namespace ixmeren.ui.MazeMilitia
{
	public class Utility  {

		public static void InitializeSingleton<T>(ref T singletonInstance,T scriptInstance, bool dontDestroyOnLoad=false) where T : MonoBehaviour{
			// Unity's bool test treats a destroyed object as false, so a destroyed earlier
			// instance is replaced rather than blocking the new one.
			if (!singletonInstance) {
				singletonInstance = scriptInstance;

				if (dontDestroyOnLoad) {
					GameObject.DontDestroyOnLoad (scriptInstance.gameObject);
				}
			} else {
				GameObject.Destroy (scriptInstance.gameObject);
			}
		}

	}
}
