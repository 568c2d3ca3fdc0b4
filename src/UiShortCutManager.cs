using System.Collections.Generic;
using UnityEngine;

public class UiShortCutManager : MonoBehaviour
{
    public static UiShortCutManager ins;

    // One per equipment slot, in the local controllable's slot order.
    public List<UiShortCutBtn> shortCutBtns = new List<UiShortCutBtn>();

    private void Awake()
    {
        ins = this;
    }

    public void UpdateShortcut(int _idx)
    {
        shortCutBtns[_idx].Init(GameManager.ins.localCtrl.slots[_idx]);
    }
}
