/*
 * Points an arrow from the controlled object toward the safety zone centre, shows the distance
 * against the zone radius, and raises an alarm while the object is outside the zone. Awake leaves
 * the component hidden and disabled. Update relies on Init having stored the controller and the
 * zone first.
 */
using UnityEngine;
using UnityEngine.UI;

public class UiCompass : MonoBehaviour
{
	public static UiCompass ins;
	public Transform target;

	[SerializeField] GameObject root;
	[SerializeField] Transform arrow;
	[SerializeField] Text txt_msg;
	[SerializeField] Text txt_dist;
	[SerializeField] UiAlarm uiAlarm;

	Controllable ctrl;
	SaftyZone saftyZone;
	float t;
	float t0;
	Vector3 diff;

	void Awake()
	{
		ins = this;
		enabled = false;
		Toggle(false);
	}

	public void Init(Controllable _ctrl, bool _isOn)
	{
		ctrl = _ctrl;
		saftyZone = SaftyZone.ins;
		enabled = _isOn;
		txt_msg.text = JLang.Get("Safty zone", "안전지대");
	}

	public void Toggle(bool _isOn)
	{
		root.SetActive(_isOn);
		enabled = _isOn;
	}

	void Update()
	{
		t += Time.deltaTime;
		if(t > 0.05f)
		{
			t = 0f;

			// The zone centre is taken at the controller's own height, so the arrow and the
			// distance stay horizontal.
			Vector3 saftyV3 = new Vector3(saftyZone.tr.position.x, ctrl.tr.position.y, saftyZone.tr.position.z);
			diff = saftyV3 - ctrl.tr.position;
			Vector3 localV3 = ctrl.tr.InverseTransformDirection(diff);
			arrow.rotation = Quaternion.Euler(-20, 0, 0) * Quaternion.LookRotation(localV3);
		}

		t0 += Time.deltaTime;
		if(t0 > 0.2f)
		{
			t0 = 0f;

			float dist = diff.magnitude;
			txt_dist.text = Mathf.Round(dist) + " / " + saftyZone.radius + "M";

			if(dist > saftyZone.radius)
			{
				// The alarm, colour and text change only when the object crosses the radius, not
				// on every check.
				if(!uiAlarm.isOn)
				{
					uiAlarm.Toggle(true);
					txt_msg.color = Color.red;
					txt_msg.text = JLang.Get("Danger", "안전지대 벗어남");
				}
			}
			else if(uiAlarm.isOn)
			{
				uiAlarm.Toggle(false);
				txt_msg.color = Color.white;
				txt_msg.text = JLang.Get("Safty zone", "안전지대");
			}
		}
	}
}
