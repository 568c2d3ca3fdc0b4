using UnityEngine;

// Journal tab. No quest data exists yet, so it only keeps whose journal it shows.
public class UiQuest : MonoBehaviour
{
    public static UiQuest ins;
    [HideInInspector] public Pawn pawn;

    private void Awake()
    {
        ins = this;
    }

    public void SetUiQuestLis(Pawn _pawn)
    {
        pawn = _pawn;
    }
}
