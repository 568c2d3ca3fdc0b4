/*
 * Base for scene actors: Awake caches the Transform and PhotonView, and subclasses override the
 * destruction and game-state hooks.
 */
using UnityEngine;

public class Actor : MonoBehaviour
{
    public JLang.LongData fullName = new JLang.LongData();

    [HideInInspector] public PhotonView pView;
    [HideInInspector] public Transform tr;

    protected virtual void Awake()
    {
        tr = transform;
        pView = GetComponent<PhotonView>();
    }

    public virtual void OnDestroy()
    {
    }

    public virtual void OnGameStateChaged(GameManager.State _state)
    {
    }
}
