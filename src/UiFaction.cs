/*
 * Shows the faction picker and, once the player confirms with yes, passes the chosen faction to
 * the callback given to Show and hides the picker.
 */
using UnityEngine;

public class UiFaction : MonoBehaviour
{
	public static UiFaction ins;
	public GameObject uiRootGo;

	System.Action<Faction> onSelected;

	void Awake()
	{
		ins = this;
	}

	public void Show(System.Action<Faction> _onSelected)
	{
		onSelected = _onSelected;
		uiRootGo.SetActive(true);
	}

	public void OnClick_selectFaction(int _factionIdx)
	{
		// The button's index is cast directly to Faction, so it has to match the enum's values.
		Faction faction = (Faction) _factionIdx;
		FactionInfo factionInfo = FactionManager.ins.GetFactionInfo(faction);
		Jui.ins.ShowPopupYesNo(
			JLang.Get("Do you want to select " + JLang.ToStr(factionInfo.title), JLang.ToStr(factionInfo.title) + "을(를) 선택하시겠습니까?")
			, () => 
			{
				if(onSelected != null)
				{
					onSelected(faction);
				}
				uiRootGo.SetActive(false);
			}, null
		);
	}
}
