using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

public class User : MonoBehaviour
{
    public static User ins;

    public UserS s;

    private UserCsd _csd;

    // The profile mirrors the first pawn's data whenever it is read.
    public UserCsd csd
    {
        get { RefreshCsd(); return _csd; }
    }

    // The local pawn is the one GameManager controls, so both handles see the same PawnS.
    public Pawn pawn
    {
        get { return GameManager.ins.localCtrl as Pawn; }
    }

    private void Awake()
    {
        ins = this;

        s = PlayerPrefs.HasKey("userS") ? JsonConvert.DeserializeObject<UserS>(PlayerPrefs.GetString("userS")) : new UserS { pawnSs = new List<PawnS> { new PawnS() } };
        _csd = PlayerPrefs.HasKey("userCsd") ? JsonConvert.DeserializeObject<UserCsd>(PlayerPrefs.GetString("userCsd")) : new UserCsd();
    }

    public void SaveAllAndSync()
    {
        if (pawn) { s.pawnSs[0] = pawn.s; }

        PlayerPrefs.SetString("userS", JsonConvert.SerializeObject(s));
        PlayerPrefs.SetString("userCsd", JsonConvert.SerializeObject(csd));
        PlayerPrefs.Save();
    }

    private void RefreshCsd()
    {
        PawnS pawnS = pawn ? pawn.s : s.pawnSs[0];
        _csd.lv = pawnS.lv;
        _csd.gold = pawnS.gold;
        _csd.kills = pawnS.kills;
        _csd.deaths = pawnS.deaths;
    }
}
