using System.Collections.Generic;
using UnityEngine;

public static class JMethod
{
    // Re-parents _ins under _attTo, keeping its local rotation and scale.
    public static Transform AttachTo(this GameObject _ins, Transform _attTo, Vector2 _pos)
    {
        Transform tr = _ins.transform;
        tr.SetParent(_attTo, false);
        tr.localPosition = _pos;
        return tr;
    }

    public static Transform AttachTo(this GameObject _ins, Transform _attTo, Vector3 _pos, Vector3 _rot, Vector3 _scale)
    {
        Transform tr = _ins.transform;
        tr.SetParent(_attTo, false);
        tr.localPosition = _pos;
        tr.localEulerAngles = _rot;
        tr.localScale = _scale;
        return tr;
    }

    // Destroys each element (a component's whole GameObject), then empties the list.
    public static void DestroyAndClear<T>(this List<T> _list) where T : Object
    {
        for (int i = 0; i < _list.Count; i++)
        {
            Component comp = _list[i] as Component;
            Object.Destroy(comp ? (Object)comp.gameObject : _list[i]);
        }
        _list.Clear();
    }
}
