using UnityEngine;

namespace Soomla.Store.Example {

	/// <summary>
	/// The in-app store of the menu, on the PoliceStore object.
	/// </summary>
	public class PoliceStoreInApp : MonoBehaviour {

		/// <summary>
		/// Opens the store panel that CanvasMenu.Start closes with "storeClose".
		/// </summary>
		public void OpenStore()
		{
			GameObject.Find("Canvas").GetComponent<Animator>().Play("storeOpen");
		}
	}
}
