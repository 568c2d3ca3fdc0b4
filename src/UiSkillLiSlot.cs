/*
 * Runs one skill socket in a skill list: it shows a skill icon and writes that skill's path into
 * the socketeds list of the item selected in the list, at this slot's index. A drag starts in
 * OnBeginDrag, which records the source on the shared UiSkillLi. The target's OnDrop flags that
 * source as dropped. The source's OnEndDrag then empties the slot if no slot flagged it. Dropping
 * an inventory skill icon is accepted only when the selected item's thing type is among the
 * skill's required types. Awake needs this slot to be in uiSkillLi.slots already.
 */
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;

using Random = UnityEngine.Random;

public class UiSkillLiSlot : MonoBehaviour, IDropHandler, IBeginDragHandler, IDragHandler, IEndDragHandler, IPointerClickHandler
{

    /// <summary>
    /// Found in Awake from the parent and shared by all slots of the list: it holds the dragged
    /// slot (selectedSlot), the slot list, and the selected item si whose socketeds list these
    /// slots edit.
    /// </summary>
    UiSkillLi uiSkillLi;

    [SerializeField] Image img_icon;
    RectTransform rt_icon;

    public SlotItemS siS;

    Vector2 dragStartPos;
    Transform dragStartRoot;

    /// <summary>
    /// OnBeginDrag sets this false on the drag source, and any OnDrop that sees the source as
    /// selectedSlot sets it true; OnEndDrag reads it to decide whether to empty the source.
    /// </summary>
    [HideInInspector] public bool isIconDropedOnSlot;

    /// <summary>
    /// This slot's position in uiSkillLi.slots, also used as its index into socketeds; IndexOf
    /// gives -1 if the slot is not in the list when Awake runs.
    /// </summary>
    int uiSkillSlotIdx;



    private void Awake()
    {
        uiSkillLi = GetComponentInParent<UiSkillLi>();
        uiSkillSlotIdx = uiSkillLi.slots.IndexOf(this);
        rt_icon = img_icon.rectTransform;



    }

    /// <summary>
    /// With a non-null _siS, uiSkillLi.si must be set, because its socketeds list is edited. Every
    /// other entry holding the same path is blanked first, so afterwards the skill sits only at
    /// _idx; e.g. ["a","b",""] with path "a" at 2 becomes ["","b","a"]. Passing null only hides the
    /// icon and leaves socketeds as they are.
    /// </summary>
    public void Init(SlotItemS _siS, int _idx)
    {
        siS = _siS;

        if(siS != null)
        {
            img_icon.gameObject.SetActive(true);
            img_icon.sprite = siS.p.icon;

            for(int i = 0; i < uiSkillLi.si.s.socketeds.Count; i++)
            {
                if (uiSkillLi.si.s.socketeds[i] == _siS.path) 
                {
                    uiSkillLi.si.s.socketeds[i] = string.Empty;
                }
            }

            uiSkillLi.si.s.socketeds[_idx] = siS.path;
        }
        else
        {
            img_icon.gameObject.SetActive(false);
            img_icon.sprite = null;
        }



    }

    public void OnDrop(PointerEventData eventData)
    {

        // The source is flagged before anything else, so its OnEndDrag, which runs after this
        // drop, keeps its icon.
        if (uiSkillLi.selectedSlot)
        {
            uiSkillLi.selectedSlot.isIconDropedOnSlot = true;
        }

        // With no selectedObject the drop is taken as a move from another skill slot, using
        // uiSkillLi.selectedSlot as the source.
        if (eventData.selectedObject == null)
        {
            if (uiSkillLi.selectedSlot)
            {
                Init(uiSkillLi.selectedSlot.siS, uiSkillSlotIdx);
            }


            //중복 제거
            for (int i = 0; i < uiSkillLi.slots.Count; i++)
            {
                // Any other slot still showing the same SlotItemS is emptied; its Init(null) only
                // hides the icon, since the Init above already moved the path in socketeds.
                if (uiSkillLi.slots[i] != this)
                {
                    if (uiSkillLi.slots[i].siS == this.siS)
                    {
                        uiSkillLi.slots[i].Init(null, uiSkillSlotIdx);
                    }
                }
            }
        }

        else
        {
            var usi = eventData.selectedObject.GetComponent<UiSlotItem>();
            // Only a skill's icon goes into a skill slot.
            if (usi == null || !(usi.siS.p is Skill))
            {
                return;
            }
            var skill = ((Skill)usi.siS.p);

            // If the list has no selected item, a toast asks for one to be equipped first and
            // nothing changes.
            if (uiSkillLi.si) 
            {
                var thing = (Thing)uiSkillLi.si;

                // An empty requiredThingTypes list rejects every item.
                bool canEquip = skill.requiredThingTypes.Exists(x => x == thing.type);

                if (canEquip)
                {

                    Init(usi.siS, uiSkillSlotIdx);
                    //중복 제거
                    for (int i = 0; i < uiSkillLi.slots.Count; i++)
                    {
                        if (uiSkillLi.slots[i] != this)
                        {
                            if (uiSkillLi.slots[i].siS == this.siS)
                            {
                                uiSkillLi.slots[i].Init(null, uiSkillSlotIdx);
                            }
                        }
                    }
                }

                else
                {
                    Jui.ins.ShowToast(Jui.Type.Error, JLang.Get("Invalid equipment type", "스킬을 장착할 수 없는 장비타입입니다."), 2f, false, true);
                }

                
            }
            else
            {
                Jui.ins.ShowToast(Jui.Type.Error, JLang.Get("Equip a item in the inventory tap first.", "인벤토리탭에서 장비를 먼저 장착하세요."), 2f, false, true);
            }
  


        }

                  

    }

    /// <summary>
    /// Stores the icon's position and parent, then moves it under the hierarchy root so it is drawn
    /// above the other slots while it follows the pointer.
    /// </summary>
    public void OnBeginDrag(PointerEventData eventData)
    {
        
        uiSkillLi.selectedSlot = this;
        this.dragStartPos = rt_icon.position;
        this.dragStartRoot = rt_icon.parent;

        rt_icon.SetParent(rt_icon.root);
        uiSkillLi.selectedSlot.isIconDropedOnSlot = false;
    }

    public void OnDrag(PointerEventData eventData)
    {

        rt_icon.position = Input.mousePosition;
    }

    /// <summary>
    /// The icon always snaps back to its slot. If no slot flagged the drop, the drag counts as
    /// removing the skill, so this slot is emptied.
    /// </summary>
    public void OnEndDrag(PointerEventData eventData)
    {
        rt_icon.SetParent(dragStartRoot);
        rt_icon.position = dragStartPos;


        if (!uiSkillLi.selectedSlot.isIconDropedOnSlot)
        {
            Init(null, uiSkillSlotIdx);

            // Init(null) leaves socketeds untouched, so the entry is blanked here, and only when
            // an item is selected.
            if (uiSkillLi.si == null) return;
            uiSkillLi.si.s.socketeds[uiSkillSlotIdx] = string.Empty;            
        }



    }

    public void OnPointerClick(PointerEventData eventData)
    {
    }

}
