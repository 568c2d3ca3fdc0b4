/*
 * Drops every descendant transform onto the surface below it by raycasting straight down, then
 * adds offset and sets its rotation. Rotation can face the surface normal, tilted by angXOffset,
 * and can get a random yaw.
 */
using UnityEngine;
using Sirenix.OdinInspector;

public class ChildrenSetter : MonoBehaviour {
	[SerializeField] bool isAlignNormal;
	[SerializeField] float angXOffset;
	[SerializeField] Vector3 offset;
	[SerializeField] bool isRandRot = true;
	public void Set () {
		Transform[] trs = GetComponentsInChildren<Transform> ();
		Debug.Log (trs.Length);
		for (int i = 0; i < trs.Length; i++)
		{
			// GetComponentsInChildren also returns this object's own transform, so it is skipped
			// here.
			if (trs [i].gameObject != gameObject)
			{
				Transform tr = trs [i];

				RaycastHit hit;
				// The ray starts 100 units above the object and is 300 long, so hits up to 200
				// below it count; mask 1 hits only layer 0.
				if (Physics.Raycast (tr.position + Vector3.up * 100, Vector3.down, out hit, 300, 1))
				{ 
					tr.position = hit.point + offset;
					if (isAlignNormal)
					{
						if (isRandRot)
						{
							tr.rotation =  Quaternion.LookRotation (hit.normal) * Quaternion.Euler (angXOffset, 0, 0) * Quaternion.Euler(0, Random.Range(0.0f, 360.0f), 0);
						}
						else
						{
							tr.rotation =  Quaternion.LookRotation (hit.normal) * Quaternion.Euler (angXOffset, 0, 0);
						}
					}
					else
					{
						// With neither alignment nor random rotation, the existing rotation is
						// kept.
						if (isRandRot)
						{
							tr.rotation =  Quaternion.Euler (angXOffset, Random.Range(0.0f, 360.0f), 0);
						}
					}
				}
			}
		}
	}
}
