/*
 * Describes the loaded stage, with its mode, player cap and title, and exposes it through a static
 * instance set in Awake.
 */
using UnityEngine;

public class Stage : MonoBehaviour
{
    public static Stage ins;

    public Mode mode;
    public int maxPlayerCnt = 8;
    public JLang.LongData title;

    private void Awake()
    {
        ins = this;
    }

    public enum Mode
    {
        Normal,
        Tutorial,
        BattleRoyal
    }
}
