using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

public class User : MonoBehaviour
{
    public static User ins;

    public UserS s;
    public UserCsd csd;

    // The local pawn is the one GameManager controls, so both handles see the same PawnS.
    public Pawn pawn
    {
        get { return GameManager.ins.localCtrl as Pawn; }
    }

    private void Awake()
    {
        ins = this;

        s = PlayerPrefs.HasKey("userS") ? JsonConvert.DeserializeObject<UserS>(PlayerPrefs.GetString("userS")) : new UserS { pawnSs = new List<PawnS> { new PawnS() } };
        csd = PlayerPrefs.HasKey("userCsd") ? JsonConvert.DeserializeObject<UserCsd>(PlayerPrefs.GetString("userCsd")) : new UserCsd();
        RefreshCsd();
    }

    public void SaveAllAndSync()
    {
        if (pawn) { s.pawnSs[0] = pawn.s; }
        RefreshCsd();

        PlayerPrefs.SetString("userS", JsonConvert.SerializeObject(s));
        PlayerPrefs.SetString("userCsd", JsonConvert.SerializeObject(csd));
        PlayerPrefs.Save();
    }

    private void RefreshCsd()
    {
        PawnS pawnS = s.pawnSs[0];
        csd.lv = pawnS.lv;
        csd.gold = pawnS.gold;
        csd.kills = pawnS.kills;
        csd.deaths = pawnS.deaths;
    }
}
