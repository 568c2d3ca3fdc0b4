/*
 * Forwards a UI button click to App.ins to show a full-screen ad.
 */
using UnityEngine;
public class AddTest : MonoBehaviour {
	public void OnClick_fullScreenAd ()
	{
		App.ins.ShowFullScreenAd ();
	}

}
