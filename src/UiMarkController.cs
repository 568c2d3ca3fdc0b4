/*
 * Sits on a target under an Actor and owns that target's UiMark. SetMark asks UiMarkManager for a
 * new mark, and the mark is shown, hidden and destroyed together with this component. For
 * controllable actors it picks ally or enemy by comparing tags with the local player's controller,
 * and creates a mark only for allies. Other actors get a mark of the configured type.
 */
using UnityEngine;

public class UiMarkController : MonoBehaviour
{
	[HideInInspector] public UiMark.Mode mode;
	[HideInInspector] public Camera cam;
	[HideInInspector] public Transform camTr;
	[HideInInspector] public Transform tr;
	[HideInInspector] public Actor actor;
	[HideInInspector] public UiMark uiMark;
	[HideInInspector] public StatS hp;

	public UiMark.Type type = UiMark.Type.Ally;
	public string displayedName;
	public float markOffsetY;

	void Awake()
	{
		tr = transform;
		actor = GetComponentInParent<Actor>();
	}

	void OnEnable()
	{
		if(uiMark)
		{
			uiMark.gameObject.SetActive(true);
		}
	}
	void OnDisable()
	{
		if(uiMark)
		{
			uiMark.gameObject.SetActive(false);
		}
	}

	void OnDestroy()
	{
		if(uiMark)
		{
			Destroy(uiMark.gameObject);
		}
	}

	public void SetMark(bool _isShowAlways = false)
	{
		// No mark is made until a local controller exists.
		if(!GameManager.ins.localCtrl) { return; }

		// Any earlier mark is destroyed first, so repeated calls leave a single mark.
		if(uiMark)
		{
			Destroy(uiMark.gameObject);
		}

		if(actor is Controllable)
		{
			Controllable ctrl = (Controllable)actor;
			hp = ctrl.hp;

			if(actor == GameManager.ins.localCtrl)
			{
				if(UiMarkManager.ins.showLocalCtrlMark)
				{
					type = UiMark.Type.Ally;
				}
				else
				{
					return;
				}
			}
			else
			{
				// Objects tagged H count as enemies whatever the local player's tag is.
				if(CompareTag("H"))
				{
					type = UiMark.Type.Enemy;
				}
				else
				{
					if(CompareTag(GameManager.ins.localCtrl.tag))
					{
						type = UiMark.Type.Ally;
					}
					else
					{
						type = UiMark.Type.Enemy;
					}
				}
			}
			// Enemy controllables get no mark here, and ally marks are always shown; the chosen
			// type stays in the field for later calls.
			bool isAlwaysShown = type == UiMark.Type.Ally;

			if(isAlwaysShown)
			{
				uiMark = UiMarkManager.ins.AddUiMark(this, type, isAlwaysShown);

				ctrl.uiMark = uiMark;
			}
		}
		else
		{
			uiMark = UiMarkManager.ins.AddUiMark(this, type, _isShowAlways);
		}
	}
}
