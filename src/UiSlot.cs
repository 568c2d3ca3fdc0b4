/*
 * Acts as a drop target for item icons (UiSlotItem): it moves the dropped item from the owner of
 * the icon's current slot to this slot's owner through ITransactable.Transact. It then moves,
 * splits, merges or destroys icons to match the returned TransactionInfo. A drop is ignored if it
 * has no icon, comes from the same slot, or holds an item that can't be dragged. Owners other than
 * Container also reject an item whose type does not match. A stack above 1 dropped on an index of
 * 1000 or more asks for an amount first; other drops move the full quantity at once. For
 * Controllable owners, the item's uiSlotIdx, ctrl.slots and shortcut buttons are kept in step.
 * Init must run before any drop.
 */
using Sirenix.OdinInspector;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;

using Random = UnityEngine.Random;

public class UiSlot : MonoBehaviour, IDropHandler
{

    /// <summary>
    /// Values under 1000 are used directly as indices into the owner's slots and shortcut buttons.
    /// Exactly 1000 makes a drop look for the first empty slot of matching type. The quantity popup
    /// only appears from 1000 up.
    /// </summary>
    public int uiSlotIdx;
    public Transform uiSlotItemRoot;

    /// <summary>
    /// The receiving side of each transaction; OnDrop also checks whether it is a Container, which
    /// skips the type check, or a Controllable, which gets the equipment bookkeeping.
    /// </summary>
    [HideInInspector] public ITransactable uiSlotOwner;
    [HideInInspector] public UiSlotLi uiSlotLi;
    /// <summary>
    /// May be null, in which case the type check is skipped.
    /// </summary>
    protected Slot slot;

    /// <summary>
    /// Each read runs a fresh GetComponentsInChildren and builds a new list.
    /// </summary>
    protected List<UiSlotItem> usis => GetComponentsInChildren<UiSlotItem>().ToList();

    /// <summary>
    /// Falls back to this transform, so icons always have a parent to attach to.
    /// </summary>
    public void Awake()
    {
        if(!uiSlotItemRoot)
        {
            uiSlotItemRoot = this.transform;
        }
    }

    public void Init(ITransactable _slotOwner, Slot _slot, UiSlotLi _uiSlotLi = null)
    {
        this.slot = _slot;
        this.uiSlotLi = _uiSlotLi;
        this.uiSlotOwner = _slotOwner;
    }

    public void OnDrop(PointerEventData eventData)
    {

        if (eventData.selectedObject == null)
        {
            return;
        }


        var droppedUsi = eventData.selectedObject.GetComponent<UiSlotItem>();

        if(droppedUsi == null)
        {
            return;
        }


        // Dropping an icon on its own slot does nothing.
        if(droppedUsi.uiSlot == this)
        {
            return;
        }


        if (!droppedUsi.siS.p.canDragUSI)
        {
            return;
        }



        var droppedSiS = droppedUsi.siS;



        if (slot != null)
        {
            // Container owners accept any slot type; all other owners need the item's slotType to
            // equal this slot's type.
            if (uiSlotOwner is Container)
            {

            }
            else
            {
                if (droppedSiS.p.slotType != slot.type)
                {
                    Jui.ins.ShowToast(Jui.Type.Error, JLang.Get("Type not matched", "장착할수없는 타입입니다."), 1.5f, true, true);
                    return;
                }
            }
        }



        //수량에 따른 분기
        int quantity = ActorStatic.GetQuantity(droppedSiS);

        // Only stacks of more than one dropped on index 1000 or higher ask for an amount; e.g.
        // quantity 5 at index 1000 opens the slider, while quantity 5 at index 3 moves all 5.
        bool quantifyActive = false;
        if(quantity > 1)
        {
            quantifyActive = true;
        }

        if (uiSlotIdx < 1000)
        {
            quantifyActive = false;
        }

        if (quantifyActive)
        {
            Jui.ins.ShowPopupSlide(JLang.Get("Set quantity", "수량을 입력하세요."), quantity, () =>
            {

                // The slider value is truncated, so 2.7 moves 2.
                int val = (int)Jui.ins.sliderVal;




                // The transaction goes from the source icon's slot owner to this slot's owner. A
                // weight-limit failure shows a toast and stops before any icon changes.
                TransactionInfo tInfo = droppedUsi.uiSlot.uiSlotOwner.Transact(uiSlotOwner, droppedSiS, val);

                if (tInfo.isExceedMassCapa)
                {
                    Jui.ins.ShowToast(Jui.Type.Error, JLang.Get("Weight exceeded.", "무게 초과"), 1.5f, true, true);
                    return;
                }



                // With no merge, the dragged icon itself moves here if nothing stays behind. If
                // part stays, a copy of the icon takes the moved part and is registered in
                // UiPlayer.ins.usis, and the original keeps the remainder below.
                if (tInfo.siSToBeStacked == null)
                {
                    if (tInfo.siSToBeRemained == null)
                    {
                        droppedUsi.Init(tInfo.siSToBeMoved, this);
                    }
                    else
                    {
                        var newUsi = Instantiate(droppedUsi);
                        newUsi.Init(tInfo.siSToBeMoved, this);


                        UiPlayer.ins.usis.Add(newUsi);
                    }


                }
                else
                {
                    // On a merge, the icon already here is refreshed; the dragged icon is
                    // destroyed only when the whole amount moved.
                    var stackedUsi = usis.Find(x => x.siS == tInfo.siSToBeStacked);
                    stackedUsi.UpdateUI();

                    if (tInfo.isTransactAll)
                    {
                        Destroy(droppedUsi.gameObject);
                    }
                    //quantityUI 만 갱신
                }



                // The dragged icon takes the remaining part and, through Init, stays bound to its
                // original slot.
                if (tInfo.siSToBeRemained != null)
                {

                    droppedUsi.rectTr.SetParent(uiSlotItemRoot);
                    droppedUsi.rectTr.anchoredPosition = Vector2.zero;
                    droppedUsi.rectTr.anchorMax = new Vector2(0.5f, 0.5f);
                    droppedUsi.rectTr.anchorMin = new Vector2(0.5f, 0.5f);
                    droppedUsi.Init(tInfo.siSToBeRemained, droppedUsi.uiSlot);

                }


                //장착하는 경우
                var ctrl = uiSlotOwner as Controllable;
                int slotIdx = uiSlotIdx;
                // On a Controllable owner, index 1000 also equips the moved item into the first
                // empty slot of matching type, if one exists, and refreshes that shortcut.
                if (ctrl != null && slotIdx == 1000)
                {
                    var emptySlot = ctrl.slots.Find(x => x.type == droppedSiS.p.slotType && x.si == null);
                    if (emptySlot != null)
                    {
                        slotIdx = ctrl.slots.IndexOf(emptySlot);

                        droppedSiS.uiSlotIdx = slotIdx;

                        ctrl.slots[droppedSiS.uiSlotIdx].SetSlotItemInThisSlot(ctrl, droppedSiS, null);
                        UiShortCutManager.ins.UpdateShortcut(droppedSiS.uiSlotIdx);
                    }


                }



                UiPlayer.ins.UpdateUI();
            },
            () =>
            {
                return;
            });
            // The popup's answer moves the icon and sets its list; nothing moves before it.
            return;


        }

        else
        {
            var owner = droppedSiS.owner;
            // Full-amount path: the whole quantity moves in one transaction, with owner captured
            // before it runs.
            TransactionInfo tInfo = droppedUsi.uiSlot.uiSlotOwner.Transact(uiSlotOwner, droppedSiS, ActorStatic.GetQuantity(droppedSiS));


            if (tInfo.isExceedMassCapa)
            {
                Jui.ins.ShowToast(Jui.Type.Error, JLang.Get("Weight exceeded.", "무게 초과"), 1.5f, true, true);
                return;
            }

            if (uiSlotOwner is Controllable)
            {

                var ctrl = (Controllable)uiSlotOwner;
                int slotIdx = uiSlotIdx;
                // 1000 resolves to the first empty matching slot; if none exists, slotIdx stays
                // 1000 and the item is unequipped below.
                if (slotIdx == 1000)
                {
                    var emptySlot = ctrl.slots.Find(x => x.type == droppedSiS.p.slotType && x.si == null);
                    if (emptySlot != null)
                    {
                        slotIdx = ctrl.slots.IndexOf(emptySlot);
                    }
                }




                if (slotIdx < 1000)
                {
                    // Both sides are equipment slots, so they swap. Any icon here goes to the
                    // source slot, the source slot and its shortcut take this slot's item, and the
                    // dropped item takes the target index. If the source shortcut held an item,
                    // that item is written into the target slot and shortcut. E.g. A in slot 0
                    // dropped on slot 2 holding B: slot 0 gets B, slot 2 gets shortcut 0's former
                    // item.
                    if (droppedSiS.uiSlotIdx < 1000)
                    {

                        var usis = this.usis;
                        if (usis.Count > 0)
                        {
                            usis[0].MoveTo(droppedUsi.uiSlot);
                        }

                        //쇼크컷 변경해줘야함.
                        var si = UiShortCutManager.ins.shortCutBtns[droppedSiS.uiSlotIdx].si;
                        ctrl.slots[droppedSiS.uiSlotIdx].si = slot.si;

                        UiShortCutManager.ins.shortCutBtns[droppedSiS.uiSlotIdx].si = slot.si;

                        UiShortCutManager.ins.UpdateShortcut(droppedSiS.uiSlotIdx);

                        droppedSiS.uiSlotIdx = slotIdx;


                        //새로 스왑됫다.
                        if (si)
                        {
                            ctrl.slots[droppedSiS.uiSlotIdx].si = si;

                            UiShortCutManager.ins.shortCutBtns[droppedSiS.uiSlotIdx].si = si;

                            UiShortCutManager.ins.UpdateShortcut(droppedSiS.uiSlotIdx);
                        }


                    }
                    else
                    {

                        // The item came from outside the equipment slots, so it is placed at the
                        // resolved index through SetSlotItemInThisSlot.
                        droppedSiS.uiSlotIdx = slotIdx;


     

                        ctrl.slots[droppedSiS.uiSlotIdx].SetSlotItemInThisSlot(ctrl, droppedSiS, null);

                        UiShortCutManager.ins.UpdateShortcut(droppedSiS.uiSlotIdx);
                    }

                }
                else
                {
                    // An equipped item dropped on a non-equipment slot of its own controllable is
                    // removed from its slot first.
                    ctrl.TryRemoveSiFromSlotByUiPlayer(droppedSiS);
                    droppedSiS.uiSlotIdx = slotIdx;

                }




            }
            else
            {
                // When the receiver is not a Controllable, the owner captured before Transact must
                // be a Controllable for this cast; it unequips the item before the index is
                // updated.
                var ctrl = (Controllable)owner;
                ctrl.TryRemoveSiFromSlotByUiPlayer(droppedSiS);
                droppedSiS.uiSlotIdx = uiSlotIdx;
            }






            // Merged into this slot's stack: that icon shows the sum and the dragged one is spent.
            if (tInfo.siSToBeStacked != null)
            {
                usis.Find(x => x.siS == tInfo.siSToBeStacked).UpdateUI();
                Destroy(droppedUsi.gameObject);
            }
            else
            {
                // Otherwise the dragged icon is rebound to this slot and centred on its item root.
                droppedUsi.uiSlot = this;

                droppedUsi.rectTr.SetParent(uiSlotItemRoot);
                droppedUsi.rectTr.anchoredPosition = Vector2.zero;
                droppedUsi.rectTr.anchorMax = new Vector2(0.5f, 0.5f);
                droppedUsi.rectTr.anchorMin = new Vector2(0.5f, 0.5f);
                droppedUsi.UpdateUI();
            }

            UiPlayer.ins.UpdateUI();
        }

        //슬롯 갱신



        if(droppedUsi.uiSlotLi)
        {
            // Reached only on the full-amount path. The list the icon came from and the list it
            // joins each redraw, so both equip labels change.
            droppedUsi.uiSlotLi.UpdateUi();
        }

        droppedUsi.uiSlotLi = this.uiSlotLi;

        if (droppedUsi.uiSlotLi)
        {
            droppedUsi.uiSlotLi.UpdateUi();
        }
    }

}
