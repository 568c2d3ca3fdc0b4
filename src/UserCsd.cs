using System;

// Profile data shown to the player.
[Serializable]
public class UserCsd
{
    public string nick = "Player";
    public int lv;
    public float gold;
    public int kills;
    public int deaths;
}
