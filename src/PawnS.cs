using System;
using System.Collections.Generic;
using Newtonsoft.Json;

[Serializable]
public class PawnS
{
    public int lv = 1;
    public float gold;
    public int kills;
    public int deaths;
    public int skillPoint;
    public List<int> skins = new List<int>();
    public List<SlotItemS> thingSs = new List<SlotItemS>();

    // Deep copy; the items are duplicated on their own so that they keep their prefabs.
    public PawnS Duplicate()
    {
        PawnS pawnS = JsonConvert.DeserializeObject<PawnS>(JsonConvert.SerializeObject(this));
        pawnS.thingSs = thingSs.ConvertAll(x => x.Duplicate());
        return pawnS;
    }
}
