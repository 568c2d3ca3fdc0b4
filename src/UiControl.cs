/*
 * Passes the local player's input and camera to the controlled object every frame and drives the
 * player HUD: health and stamina bars, damage and buff flashes, and the interact button. Awake
 * hides the component. Init picks touch input on Android and keyboard and mouse elsewhere, prefers
 * the third-person camera, and starts the interactable scan. OnAfterCtrlSSetted must run before
 * the first UI refresh, because UpdateUI reads the stored hp. Most button handlers forward
 * straight to the controller.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using Sirenix.OdinInspector;
using Sirenix.Serialization;

public class UiControl : SerializedMonoBehaviour
{
	/// <summary>
	/// Set in both Awake and Init, so it points at the instance that was initialised most recently.
	/// </summary>
	public static UiControl ins;
	public R r;
	[SerializeField] protected bool checkInteractable;
	[SerializeField] protected float uiUpdateInterval = 0.3f;

	[SerializeField] public JInput sensor;
	[SerializeField] public JInput touch;
	[SerializeField] public JInput keyboardAndMouse;

	[HideInInspector] public Interactable interactable;
	[HideInInspector] public Thing holdingPickup;
	[HideInInspector] public Cam curCam;
	[HideInInspector] public JInput curInput;

	/// <summary>
	/// When false, Update still steps the controller and the camera, but with zero move and look.
	/// </summary>
	[HideInInspector] public bool isUpdateLocalInput = true;

	protected Controllable ctrl;
	protected SlotItem si;
	protected Coroutine routine_dmg;
	protected Coroutine routine_buff;
	protected Interactable lastInteractable;
	protected RaycastHit hit;
	protected StatS hp;
	protected StatS stamina;
	protected float t;

	protected virtual void Awake()
	{
		ins = this;
		gameObject.SetActive(false);
		enabled = false;
		r.btn_aim.gameObject.SetActive(false);
	}

	public virtual void Init(Controllable _ctrl, Cam _fpsCam = null, Cam _tpsCam = null)
	{
		gameObject.SetActive(true);
		enabled = true;

		// Reassigned here so that the instance being initialised becomes the current one, even if
		// another instance ran Awake later.
		ins = this;

		ctrl = _ctrl;
		ctrl.control = this;

		switch(Application.platform)
		{
			case RuntimePlatform.Android: curInput = touch; break;
			default: curInput = keyboardAndMouse; break;
		}

		// If neither camera is passed, curCam keeps its earlier value, and the camera Init call
		// below uses that value.
		if(_tpsCam != null) { curCam = _tpsCam; }
		else if(_fpsCam != null) { curCam = _fpsCam; }

		curInput.Init(this);
		curCam.Init(_ctrl, curInput);

		if(checkInteractable)
		{
			// Stopping by name before starting keeps a single scan running across repeated Init
			// calls.
			StopCoroutine("IEnum_checkInteractable");
			StartCoroutine("IEnum_checkInteractable");
		}
	}

	public virtual void OnAfterCtrlSSetted()
	{
		hp = ctrl.hp;
		stamina = ctrl.stamina;
	}

	public virtual void Toggle(bool _isOn)
	{
		r.pn_ctrl.SetActive(_isOn);
		r.pn_shortcut.SetActive(_isOn);
	}

	protected virtual void Update()
	{
		float delT = Time.deltaTime;
		t += delT;
		// The UI refresh is throttled while input runs every frame; with the default 0.3 it
		// happens about three times a second.
		if(t > uiUpdateInterval)
		{
			t = 0;
			UpdateUI(uiUpdateInterval);
		}

		curInput.UpdateInput(delT);

		// This reads the flag on the static instance, which need not be this one.
		if(ins.isUpdateLocalInput)
		{
			ctrl.ApplyInput(curInput.move, curInput.look, delT);
			curCam.UpdateCam(false, curInput.move, curInput.look, delT);
		}
		else
		{
			ctrl.ApplyInput(Vector2.zero, Vector2.zero, delT);
			curCam.UpdateCam(false, Vector2.zero, Vector2.zero, delT);
		}
	}

	protected virtual void UpdateUI(float _delT)
	{
		// hp must already be set by OnAfterCtrlSSetted. Stamina may be absent, so only stamina is
		// null-checked.
		r.img_hpBar.fillAmount = hp.c/hp.m;
		if(stamina != null)
		{
			r.img_staminaBar.fillAmount = stamina.c/stamina.m;
		}
	}
	protected virtual void OnEnable()
	{
		// Before Init there is no controller, so enabling does nothing. After Init it clears any
		// buff overlay and restarts the scan, which OnDisable stops.
		if(ctrl == null) { return; }
		StopBuffEffect();
		if(checkInteractable)
		{
			StopCoroutine("IEnum_checkInteractable");
			StartCoroutine("IEnum_checkInteractable");
		}
	}
	protected virtual void OnDisable()
	{
		if(ctrl == null) { return; }
		if(checkInteractable)
		{
			StopCoroutine("IEnum_checkInteractable");
		}
	}

	/// <summary>
	/// Runs every 0.3 s and casts a 0.1 radius sphere 2 units along the camera's view against the
	/// Interactable layer only.
	/// </summary>
	protected virtual IEnumerator IEnum_checkInteractable()
	{
		Transform camTr = curCam.camTr;
		while(true)
		{
			// While a pickup is held, the scan pauses and the current highlight stays as it is.
			if(holdingPickup)
			{
				print("installable이 있다...");
			}
			else
			{
				if(Physics.SphereCast(camTr.position, 0.1f, camTr.forward, out hit, 2f, 1 << (int)Layer.Interactable))
				{
					interactable = hit.collider.GetComponent<Interactable>();
				}
				else
				{
					interactable = null;
				}

				if(interactable)
				{
					// The highlight and the button change only when the target changes; the new
					// target is switched on before the old one is switched off.
					if(lastInteractable != interactable)
					{
						r.btn_interact.SetActive(true);

						interactable.Toggle(true);
						if(lastInteractable != null)
						{
							lastInteractable.Toggle(false);
						}
						lastInteractable = interactable;
					}
				}
				else
				{
					if(lastInteractable != null)
					{
						lastInteractable.Toggle(false);
						lastInteractable = null;
					}
					if(r.btn_interact.activeSelf)
					{
						r.btn_interact.SetActive(false);
					}
				}
			}
			yield return new WaitForSeconds(0.3f);

		}
	}

	public virtual void ApplyDmgEffect()
	{
		if(r.img_hpBar)
		{
			r.img_hpBar.fillAmount = ctrl.hp.c/ctrl.hp.m;
		}
		// Restarting cancels a fade in progress, so every hit starts again at full alpha.
		if(routine_dmg != null) { StopCoroutine(routine_dmg); }
		routine_dmg = StartCoroutine("IEnum_applyDmgEffect");
	}

	protected virtual IEnumerator IEnum_applyDmgEffect()
	{
		r.cr_dmg.gameObject.SetActive(true);
		// Fades from 1 to 0 at 2.5 per second, which takes about 0.4 s.
		float t0 = 1;
		while(t0 > 0)
		{
			t0 -= Time.deltaTime * 2.5f;
			r.cr_dmg.SetAlpha(t0);
			yield return null;
		}
		r.cr_dmg.gameObject.SetActive(false);
	}

	public virtual void ApplyBuffEffect(Color _color, float _duration = 1f)
	{
		StopBuffEffect();
		// A coroutine cannot start on an inactive object, so the buff is skipped while the HUD is
		// hidden.
		if(gameObject.activeSelf)
		{
			routine_buff = StartCoroutine(IEnum_applyBuffEffect(_color, _duration));
		}
	}
	public virtual void StopBuffEffect()
	{
		if(routine_buff != null)
		{
			StopCoroutine(routine_buff);
			routine_buff = null;
			r.cr_buff.gameObject.SetActive(false);
		}
	}

	protected virtual IEnumerator IEnum_applyBuffEffect(Color _color, float _duration)
	{
		r.cr_buff.SetColor(_color);
		r.cr_buff.gameObject.SetActive(true);
		float t0 = 0;
		// This is the rate that moves t0 from 0 to 1 in _duration seconds; for example, a 2 s buff
		// advances 0.5 per second.
		float durationI = 1f/_duration;
		float alphaFactor = _color.a;
		while(t0 < 1)
		{
			t0 += Time.deltaTime * durationI;
			// The curve shapes the overlay over the buff's length, and the colour's own alpha sets
			// the peak.
			r.cr_buff.SetAlpha(ACurveManager.ins.riseAndFall.Evaluate(t0) * alphaFactor);
			yield return null;
		}

		r.cr_buff.gameObject.SetActive(false);
	}
	public virtual void Toggle_btn0_0(bool _isOn)
	{
		ctrl.ToggleBtnSlotItem(0, _isOn);
	}
	public virtual void Toggle_btn0_1(bool _isOn)
	{
		ctrl.ToggleBtnSlotItem(0, _isOn, null, 1);
	}
	public virtual void Toggle_btn0_2(bool _isOn)
	{
		ctrl.ToggleBtnSlotItem(0, _isOn, null, 2);
	}

	public virtual void Toggle_btn1_0(bool isOn)
	{
		if(LockOnMark.lockedOnActor)
		{
			// The current lock-on target, if there is one, goes to slot 1 along with the press;
			// the returned slot item is kept in si.
			si = ctrl.ToggleBtnSlotItem(1, isOn, LockOnMark.lockedOnActor);
		}
		else
		{
			si = ctrl.ToggleBtnSlotItem(1, isOn);
		}
	}
	public virtual void Toggle_accel(bool _isOn)
	{
		ctrl.ToggleAccel(_isOn);
	}
	public virtual void Toggle_decel(bool _isOn)
	{
		ctrl.ToggleDecel(_isOn);
	}
	public virtual void Toggle_boost(bool _isOn)
	{
		ctrl.ToggleBoost(_isOn);
	}
	public virtual void Toggle_sprint(bool _isOn)
	{
		ctrl.ToggleSprint(_isOn);
	}
	public virtual void Toggle_crouch(bool _isOn)
	{
		ctrl.ToggleCrouch(_isOn);
	}

	public virtual void Toggle_brake(bool isOn)
	{
	}

	public virtual void OnClick_interact()
	{
		// Acts on the last scanned interactable, then clears the highlight state, so the next scan
		// that still sees the object turns the highlight and button back on.
		interactable.OnInteract(GameManager.ins.localCtrl);
		lastInteractable.Toggle(false);
		lastInteractable = null;
		r.btn_interact.SetActive(false);
	}

	/// <summary>
	/// Asks every client, through the rider's network view, to run the ride-out for this vehicle's
	/// view id; the controller is cast to Ride to reach the rider.
	/// </summary>
	public virtual void OnClick_getOut()
	{
		((Ride)ctrl).rider.pView.RPC("Rpc_rideOut", PhotonTargets.All, ctrl.pView.viewID);
	}

	public virtual void Evade()
	{
		ctrl.Evade();
	}

	public virtual void Dash()
	{
		ctrl.Dash();
	}

	public virtual void Jump()
	{
		ctrl.Jump();
	}
	public virtual void Reload()
	{
		ctrl.Reload();
	}
	public virtual void ToLastCheckPoint()
	{
		ctrl.ToLastCheckPoint();
	}

	/// <summary>
	/// HUD scene references, grouped into one serialized block that is assigned in the inspector.
	/// </summary>
	[System.Serializable]
	public class R
	{
		public GameObject pn_ctrl;
		public GameObject pn_shortcut;
		public Image img_hpBar;
		public Image img_staminaBar;
		public CanvasRenderer cr_dmg;
		public CanvasRenderer cr_buff;
		public Image[] attackBtnImgs;
		public Image img_hand;
		public Text txt_speed;
		public GameObject btn_interact;
		public GameObject btn_aim;
		public Transform tr_JoysticOuter;
		public Transform tr_JoysticInner;
	}
}
