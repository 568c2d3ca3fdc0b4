/*
 * Replaces descendants with prefabs matched by name. Each copy is instantiated at the old object's
 * position and rotation under the same parent, then the old object is destroyed.
 */
using System.Collections.Generic;
using UnityEngine;
using Sirenix.OdinInspector;

public class PrefabChanger : MonoBehaviour {
	public List<Transform> prefabs;
	[Button(ButtonSizes.Small)]
	void Change ()
	{
		Transform[] trs = transform.GetComponentsInChildren<Transform> ();
		for (int i = 0; i < trs.Length; i++)
		{
			Transform tr = trs[i];
			// Objects destroyed earlier in the loop compare equal to null, so their
			// already-removed children are skipped.
			if (tr != null)
			{
				// The name up to the first space selects the prefab, so "Rock (2)" matches "Rock".
				string name = trs [i].name.Split(' ') [0];
				Transform newTr = prefabs.Find (x => x.name == name);
				if (newTr != null)
				{
					GameObject go = Instantiate (newTr.gameObject, tr.position, tr.rotation);
					Transform goTr = go.transform;
					goTr.SetParent (tr.parent);
					goTr.name = newTr.name;
					DestroyImmediate (tr.gameObject);
				}
			}
		}
	}
}
