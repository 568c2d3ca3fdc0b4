/*
 * A pawn that caches its Rigidbody after the base Awake and plays animation cross-fades when asked
 * through a networked call.
 */
using UnityEngine;

public class PawnHuman : Pawn
{
    [HideInInspector] public Rigidbody rg;

    protected override void Awake()
    {
        base.Awake();

        rg = GetComponent<Rigidbody>();
    }

    [PunRPC]
    protected void Rpc_animCrossFade(string _stateName, float _duration, int _layer)
    {
        anim.CrossFade(_stateName, _duration, _layer);
    }
}
