/*
 * Labels one equipment slot row with its slot type title, what is equipped and its max tier;
 * UpdateUi redraws it and is also called by UiSlot after drops. Awake finds the child UiSlot that
 * Init later indexes, so Init must come after Awake.
 */
using Sirenix.OdinInspector;
using Sirenix.Serialization;
using UnityEngine;
using UnityEngine.UI;

using Random = UnityEngine.Random;

public class UiSlotLi : MonoBehaviour
{
    public Text txt_title;
    public Text txt_maxLv;
    public Text txt_tpye;

    public UiSlotItem p_uiSlotItem;

    [HideInInspector] public Slot slot;
    [HideInInspector] public UiSlot uiSlot;

    private void Awake()
    {
        uiSlot = GetComponentInChildren<UiSlot>();
    }


    public void Init(int _idx, Slot _slot)
    {
        slot = _slot;

        uiSlot.uiSlotIdx = _idx;

        txt_title.text = JLang.ToStr(SlotItemManagerStatic.GetInfo(slot.type).name);

        UpdateUi();
    }


    public void UpdateUi()
    {
        // An empty slot shows the empty text instead of an item name.
        if (slot.si)
        {
            txt_tpye.text = JLang.ToStr(slot.si.fullName) + JLang.Get(" equiped", " 장착중");
        }
        else
        {
            txt_tpye.text = JLang.Get("Empty", "비어있음");
        }

        // A maxLv of zero or less hides the tier text.
        if(slot.maxLv <= 0)
        {
            txt_maxLv.text = string.Empty;
        }
        else
        {
            txt_maxLv.text = JLang.Get("Max tier", "최대티어") + ". " + slot.maxLv.ToString();
        }

    }



}
