using System.Collections.Generic;
using UnityEngine;

// Skill list row of one equipped item: one UiSkillLiSlot child per socket.
public class UiSkillLi : MonoBehaviour
{
    [HideInInspector] public UiSkillLiSlot selectedSlot;
    [HideInInspector] public SlotItem si;

    List<UiSkillLiSlot> _slots;

    // Found on first use, so the child slots can read it from their own Awake.
    public List<UiSkillLiSlot> slots
    {
        get
        {
            if (_slots == null) { _slots = new List<UiSkillLiSlot>(GetComponentsInChildren<UiSkillLiSlot>()); }
            return _slots;
        }
    }

    // Shows the socketed skills of the item, found among its owner's things by path.
    public void Init(SlotItem _si)
    {
        si = _si;
        for (int i = 0; i < slots.Count; i++)
        {
            SlotItemS skillS = null;
            if (si && i < si.s.socketeds.Count && !string.IsNullOrEmpty(si.s.socketeds[i]))
            {
                string path = si.s.socketeds[i];
                skillS = ((ITransactable)si.s.owner).GetSiSs().Find(x => x.path == path);
            }
            slots[i].Init(skillS, i);
        }
    }
}
