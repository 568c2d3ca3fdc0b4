using System;
using UnityEngine;

[Serializable]
public class Buff : ICloneable
{
    public float hp;

    public object Clone()
    {
        return MemberwiseClone();
    }

    // Changes the target's hp by hp per stack, within 0..max.
    public void Apply(Controllable _from, Controllable _to, BuffR _buffR, int _stack)
    {
        _to.hp.c = Mathf.Clamp(_to.hp.c + hp * _stack, 0f, _to.hp.m);
    }
}
