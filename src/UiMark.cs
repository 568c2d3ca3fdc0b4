/*
 * Places one on-screen marker over a world target for the local player's camera, showing its name,
 * distance and health. Init links it to a UiMarkController that supplies the target, name, height
 * offset and health, and then enables it; Awake leaves it disabled. Update positions it according
 * to the mode. The 2D and FPS modes map screen points onto a 1280x720 canvas, and FPS can clamp
 * off-view marks to the edge. Flight sits on the target inside an 18 degree cone and shows an edge
 * arrow outside it. Distance and health text refresh about every 0.2 s.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class UiMark : MonoBehaviour
{
	public enum Mode
	{
		Fps,
		Flight,
		Platformer2D,
	}

	public enum Type
	{
		Ally,
		Enemy,
		Portal,
		Objective,
		Dialogue,
		Quest,
		QuestStarted,
	}

	/// <summary>
	/// When set, FPS marks for targets out of view stay on screen, pinned to the edge.
	/// </summary>
	[SerializeField] protected bool isShowInOffLOS;
	/// <summary>
	/// The angle between the local controller's forward direction and the direction to the target;
	/// only Flight mode refreshes it.
	/// </summary>
	public float losAng;

	[SerializeField] protected GameObject uiRootGo;
	[SerializeField] protected Text txt_targetName;
	[SerializeField] protected Text txt_distance;
	[SerializeField] protected Image img_hpBar;
	[SerializeField] protected Transform tr_normalMark;
	[SerializeField] protected Transform tr_dirMark;

	[HideInInspector] public UiMarkController uiMarkCtrl;
	[HideInInspector] public Transform targetTr;

	protected Controllable localCtrl;
	protected Transform localCtrlTr;
	protected Transform canvasTr;
	protected Transform camTr;
	protected Transform tr;
	protected Camera cam;
	protected CanvasGroup cv;
	protected Mode mode;

	protected float resolRatioInverseX;
	protected float resolRatioInverseY;
	protected float halfScreenW;
	protected float halfScreenH;
	protected float t;
	protected float markOffsetY;

	/// <summary>
	/// When true, a Flight mark whose target has been destroyed removes itself from LockOnMark's
	/// enemy list and destroys its own object.
	/// </summary>
	protected bool isEnemy = true;

	protected virtual void Awake()
	{
		tr = transform;

		if(uiRootGo)
		{
			cv = uiRootGo.GetComponent<CanvasGroup>();
		}

		// The screen-to-canvas factor on each axis against a 1280x720 reference: 0.5 at 2560 wide.
		resolRatioInverseX = 1280f/Screen.width;
		resolRatioInverseY = 720f/Screen.height;
		halfScreenW = Screen.width * 0.5f;
		halfScreenH = Screen.height * 0.5f;

		enabled = false;

	}

	public virtual void Init(Camera _cam, UiMarkController _uiMarkCtrl, Mode _mode, bool _isShownAlways)
	{
		cam = _cam;
		camTr = cam.transform;
		localCtrl = GameManager.ins.localCtrl;

		mode = _mode;
		canvasTr = GetComponentInParent<Canvas>().transform;

		uiMarkCtrl = _uiMarkCtrl;
		markOffsetY = _uiMarkCtrl.markOffsetY;


		targetTr = _uiMarkCtrl.tr;
		name = _uiMarkCtrl.displayedName;


		txt_targetName.text = _uiMarkCtrl.displayedName;
		if(cv != null)
		{
			// Marks that are not always shown start transparent, so Update skips them until OnHit
			// fades them in.
			cv.alpha = (_isShownAlways)? 1 : 0;
		}

		enabled = true;
	}

	public virtual void OnHit()
	{
		StopCoroutine("IEnum_onHit");
		StartCoroutine("IEnum_onHit");
	}

	protected virtual IEnumerator IEnum_onHit()
	{
		// Shows the mark fully for 1.5 s, then fades it out over 0.5 s; calling OnHit again
		// restarts the hold.
		cv.alpha = 1;
		yield return new WaitForSeconds(1.5f);
		float t = 1;
		while(t > 0)
		{
			t -= Time.deltaTime * 2f;
			cv.alpha = t;
			yield return null;
		}
		cv.alpha = 0f;
	}

	protected virtual void Update()
	{
		// Hidden marks skip all placement, so positions are not updated while alpha is about 0;
		// Flight checks this itself after clearing a destroyed target.
		if(mode != Mode.Flight && cv.alpha <= 0.01f)
		{
			return;
		}
		switch(mode)
		{
			case Mode.Platformer2D:
				Vector3 p2s = cam.WorldToScreenPoint(targetTr.position + (Vector3.up * markOffsetY));
				// Screen pixels are offset from the screen centre and scaled to the 1280x720
				// canvas; at 2560x1440, pixel (1920, 1080) lands at (320, 180).
				tr.localPosition = new Vector3((p2s.x - halfScreenW) * resolRatioInverseX, (p2s.y - halfScreenH) * resolRatioInverseY, 0);
				if(uiMarkCtrl.hp != null) { img_hpBar.fillAmount = uiMarkCtrl.hp.c/uiMarkCtrl.hp.m; }
				break;
			case Mode.Fps:
				if(isShowInOffLOS)
				{
					Vector3 p2sIn = cam.WorldToScreenPoint(targetTr.position + Vector3.up * markOffsetY);

					Vector3 vec = new Vector3((p2sIn.x - halfScreenW) * resolRatioInverseX, (p2sIn.y - halfScreenH) * resolRatioInverseY, 0);
					// A negative z means the target is behind the camera, where the projection is
					// mirrored, so the vector is flipped and pushed 1000 units out for the clamps
					// below to pin it to an edge.
					if(p2sIn.z < 0f) { vec = vec.normalized * -1000f; }
					// Limits x to ±600 while keeping the slope: (900, 300) becomes (600, 200).
					if(Mathf.Abs(vec.x) > 600)
					{
						float s = vec.y/vec.x;

						vec.x = Mathf.Clamp(vec.x, -600, 600);
						vec.y = vec.x * s;
					}
					// Then limits y to ±320 along the same line: (600, 400) becomes (480, 320).
					if(Mathf.Abs(vec.y) > 320f)
					{
						float s = vec.x/vec.y;
						vec.y = Mathf.Clamp(vec.y, -320, 320);
						vec.x = vec.y * s;
					}
					tr.localPosition = vec;
				}
				else
				{
					if(camTr.InverseTransformPoint(targetTr.position).z >= 0f)
					{
						Vector3 p2sIn = cam.WorldToScreenPoint(targetTr.position + Vector3.up * markOffsetY);
						tr.localPosition = new Vector3((p2sIn.x - halfScreenW) * resolRatioInverseX, (p2sIn.y - halfScreenH) * resolRatioInverseY, 0);
					}
					else
					{
						// A target behind the camera is moved far above the canvas instead of
						// being hidden.
						tr.localPosition = Vector3.up * 1000f;
					}
				}
				break;
			case Mode.Flight:
				if(targetTr == null)
				{
					if(isEnemy)
					{
						LockOnMark.uiMark_enemies.Remove(this);
						Destroy(gameObject);
					}
					return;
				}

				// This check comes after the null test, so a destroyed target is still cleaned up
				// even while its mark is transparent.
				if(cv.alpha <= 0.01f)
				{
                    return;
				}

				bool isIn = false;

				Vector3 localV3 = camTr.InverseTransformPoint(targetTr.position);
				losAng = Vector3.Angle(localCtrl.tr.forward, targetTr.position - localCtrl.tr.position);
				isIn = localV3.z > 0f && losAng < 18f;
				if(isIn)
				{
					// The direction to the target is projected 30 units in front of the camera and
					// converted to canvas space, so the mark sits over the target whatever its
					// real distance.
					Vector3 posV3 = camTr.position + (targetTr.position - camTr.position).normalized * 30f;

					tr.localPosition = canvasTr.InverseTransformPoint(posV3);
					tr_normalMark.gameObject.SetActive(true);
					tr_dirMark.gameObject.SetActive(false);

					t += Time.deltaTime;
					if(t < 0.2f) { return; }
					t = 0;

					if(isIn)
					{
						if(uiMarkCtrl.hp != null) { img_hpBar.fillAmount = uiMarkCtrl.hp.c/uiMarkCtrl.hp.m; }
						if(txt_distance) { txt_distance.text = Vector3.Distance(targetTr.position, camTr.position).ToString(); }
					}
				}
				else
				{
					Vector3 dirV3 = camTr.position + (targetTr.position - camTr.position).normalized * 30f;
					dirV3 = canvasTr.InverseTransformPoint(dirV3);

					// Outside the cone, the mark rides a 290-unit circle around the canvas centre
					// in the target's direction, and the arrow turns to point outward along that
					// radius.
					tr.localPosition = new Vector3(dirV3.x, dirV3.y, 0f).normalized * 290f;
					tr_dirMark.localRotation = Quaternion.LookRotation(tr.localPosition - Vector3.zero) * Quaternion.Euler(0f, 90f, 90f);

					tr_normalMark.gameObject.SetActive(false);
					tr_dirMark.gameObject.SetActive(true);
				}

				break;
		}
		// Shared throttle: for every mode that reaches this point, the distance and health text
		// update at most every 0.2 s.
		t += Time.deltaTime;
		if(t < 0.2f) { return; }
		t = 0;
		if(txt_distance) { txt_distance.text = Vector3.Distance(targetTr.position, camTr.position).ToString("0.0"); }
		if(img_hpBar && uiMarkCtrl.hp != null) { img_hpBar.fillAmount = uiMarkCtrl.hp.c/uiMarkCtrl.hp.m; }
	}
}
