/*
 * Reads and writes typed entries in an item state's datas; quantity and mass both come from the
 * Quantity entry.
 */
using System.Collections.Generic;

public static class ActorStatic
{
    public static ActorData Get(List<ActorData> _datas, ActorData.Type _type)
    {
        return _datas.Find(x => x.type == _type);
    }

    // No Quantity data means a single item.
    public static int GetQuantity(SlotItemS _siS)
    {
        var quantity = Get(_siS.datas, ActorData.Type.Quantity);
        // The float val is truncated to an int.
        return quantity == null ? 1 : (int)quantity.val;
    }

    public static void SetQuantity(SlotItemS _siS, int _quantity)
    {
        var quantity = Get(_siS.datas, ActorData.Type.Quantity);

        if (quantity == null)
        {
            quantity = new ActorData { type = ActorData.Type.Quantity };
            _siS.datas.Add(quantity);
        }

        quantity.val = _quantity;
    }

    public static float GetMass(SlotItemS _siS)
    {
        // Mass is per unit, so 5 rounds of 0.1 weigh 0.5.
        return _siS.mass * GetQuantity(_siS);
    }
}
