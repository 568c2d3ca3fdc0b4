using System.Collections.Generic;
using UnityEngine;

public class Ai : MonoBehaviour
{
    // The weakest of this actor's weapons that is weaker than the given one, or null.
    public SlotItemS GetWeakerWeapon(WeaponBase _weapon)
    {
        List<SlotItemS> siSs = GetComponent<ITransactable>().GetSiSs();
        SlotItemS weakerS = null;

        for (int i = 0; i < siSs.Count; i++)
        {
            var weapon = siSs[i].p as WeaponBase;

            if (weapon && weapon.offensePoint < _weapon.offensePoint && (weakerS == null || weapon.offensePoint < ((WeaponBase)weakerS.p).offensePoint))
            {
                weakerS = siSs[i];
            }
        }

        return weakerS;
    }
}
