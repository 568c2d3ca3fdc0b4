/*
 * Ping-pongs one color property of this renderer's material between col0 and col1, one second each
 * way.
 */
using UnityEngine;

public class MatEffect : MonoBehaviour {
	[SerializeField] string property;
	[SerializeField] Color col0;
	[SerializeField] Color col1;
	int property_;
	float t;
	Material mat;
	void Start () {
		property_ = Shader.PropertyToID (property);
		// Renderer.material returns this renderer's own material instance, so shared users are
		// unaffected.
		mat = GetComponent<Renderer>().material;
	}
	void Update () {
		t += Time.deltaTime;
		float val = Mathf.PingPong(t, 1.0f);
		mat.SetColor(property_, Color.Lerp(col0, col1, val));
	}
}
