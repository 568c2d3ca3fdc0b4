/*
 * Moves a pooled shell by hand without physics. Init sets its velocity and a random spin and
 * enables Update. Update applies downward acceleration of 6 and returns the shell to the pool
 * after one second.
 */
using UnityEngine;

public class ShellNonPhysics : MonoBehaviour {
	[HideInInspector]
	public Transform tr;
	Vector3 vel;
	Vector3 angVel;
	float t;
	void Awake () {
		tr = transform;
		// Stays disabled until Init, so Update does nothing before then.
		enabled = false;
	}
	void Init (Vector3 _vel) {
		vel = _vel;
		angVel = Random.insideUnitSphere * 300;
		t = 0;
		enabled = true;
	}
	void Update () {
		t += Time.deltaTime;
		if (t > 1f)
		{
			PoolManager.ins.ReturnObjToPoolAndSetParentToPoolRoot (tr);
			return;
		}
		vel += Vector3.down * 6f * Time.deltaTime;
		tr.position += vel * Time.deltaTime;

		transform.rotation *= Quaternion.Euler (angVel * Time.deltaTime);
	}
}
