using UnityEngine;

public class CamLayerCull : MonoBehaviour {
	[SerializeField] float[] culls;
	// Use this for initialization
	void Awake () {
		// A zero entry makes that layer fall back to the camera's far clip plane.
		GetComponent<Camera> ().layerCullDistances = culls;
	}
}
