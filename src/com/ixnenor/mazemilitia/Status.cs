/*
 * Shows Photon's detailed connection state in the Text on the same GameObject and refreshes it
 * every frame.
 */
using UnityEngine;
using UnityEngine.UI;
namespace com.ixnenor.mazemilitia
{
	public class Status : MonoBehaviour
	{
		public Status ()
		{
		}
		void Update()
		{
			GetComponent<Text>().text = "Status:" + PhotonNetwork.connectionStateDetailed;
		}
	}
}
