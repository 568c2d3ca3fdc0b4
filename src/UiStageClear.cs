/*
 * Shows a stage-clear ranking screen. Awake hides the popup and texts and publishes the instance
 * through ins. ToggleOn lowers the first BGM source, sets the message and starts a coroutine that
 * reveals the camera, popup and texts. From then on, each Update_ call moves the owners of up to
 * three records onto ranking slots. OnClick_next disconnects from Photon and shows a full-screen
 * ad.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using PN = PhotonNetwork;

public class UiStageClear : MonoBehaviour
{
	public static UiStageClear ins;
	
	[SerializeField] Camera cam;
	[SerializeField] Text txt_mainMsg;
	[SerializeField] Text txt_waitOther;
	[SerializeField] Transform rankPopupRoot;
	[SerializeField] Transform[] rankingRoots;

	[SerializeField] string sortingLayerOnToggleOn;
	[SerializeField] AudioClip ac_onToggleOn;

	void Awake()
	{
		txt_mainMsg.gameObject.SetActive(false);
		txt_waitOther.gameObject.SetActive(false);
		rankPopupRoot.gameObject.SetActive(false);
		ins = this;
		print("오브젝트 붙일 칸 준비...");
	}
	public void ToggleOn(string _msg, Controllable _ctrl)
	{
		SceneControl.ins.r.aSources_bgm[0].volume = 0.15f;
		txt_mainMsg.text = _msg;
		StartCoroutine(IEnum_checkAllRecords(_ctrl));
	}
	IEnumerator IEnum_checkAllRecords(Controllable _ctrl)
	{
		cam.gameObject.SetActive(true);
		rankPopupRoot.gameObject.SetActive(true);
		txt_mainMsg.gameObject.SetActive(true);
		txt_waitOther.gameObject.SetActive(true);

		yield return null;
	}
	public void Update_()
	{
		if (!rankPopupRoot.gameObject.activeSelf)
			return;

		// Caps placement at three slots, so with five records only records 0 to 2 are placed;
		// rankingRoots needs at least that many entries.
		int count = Mathf.Min(GameManager.ins.records.Count, 3);
		for(int i=0; i < count; i++)
		{
			var ctrl = GameManager.ins.GetExposedCtrls().Find(x => x.pView.ownerId == GameManager.ins.records[i].ownerPId);
			// A record whose owner has left keeps its place empty.
			if (ctrl == null) continue;
			rankingRoots[i].Find("txt_name").GetComponent<Text>().text = ctrl.uiMarkCtrl.displayedName;
			var root = rankingRoots[i].Find("root");
			ctrl.Toggle(false);
			// Each Update_ call schedules another move, so the controllable settles onto its
			// slot's pose 0.2 seconds after being hidden.
			LeanTween.delayedCall(0.2f, () =>
			{
				ctrl.tr.position = root.position;
				ctrl.tr.rotation = root.rotation;
			});
		}
	}
	public void OnClick_next()
	{
		print("to next...");
		PN.Disconnect();
		App.ins.ShowFullScreenAd();
	}
}
