/*
 * Builds GameObjects and prefabs in code and fills their empty inspector fields by reflection
 * before Awake runs. Add creates an inactive object, wires the component and then activates it;
 * Prefab does the same on Engine.NewPrefab and can register the result under a path. Wire walks
 * the component's class chain up to Unity's own types. For each public or [SerializeField] field
 * that is null, it creates a child object, a Unity component, a nested prefab for p_ fields, an
 * empty string, array or collection, or a nested panel that it wires recursively.
 */
using System;
using System.Collections;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The host's part of a scene built in code: what Unity's scene files and the inspector set up.
/// Inspector references that are left empty are filled with new child objects, `p_` fields with
/// new prefabs, before Awake runs.
/// </summary>
public static class SceneBuilder
{
    const BindingFlags instanceFields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

    public static T Add<T>(string _name, Transform _parent = null, bool _isUi = false) where T : Component
    {
        var go = new GameObject(_name);
        // Inactive while wiring, so the component's Awake, which runs on activation, already sees
        // filled fields.
        go.SetActive(false);
        go.transform.SetParent(_parent, false);
        var c = AddWired<T>(go, _isUi);
        go.SetActive(true);
        return c;
    }

    /// <summary>
    /// A prefab; with a Resources path when _path is given (SlotItemS.path is the prefab's name).
    /// </summary>
    public static T Prefab<T>(string _name, bool _isUi = false, string _path = null) where T : Component
    {
        var c = AddWired<T>(Engine.NewPrefab(_name), _isUi);
        if (_path != null) { Resources.Register(_path, c.gameObject); }
        return c;
    }

    static T AddWired<T>(GameObject _go, bool _isUi) where T : Component
    {
        // The RectTransform is added before T, so T is created on a UI object.
        if (_isUi) { _go.AddComponent<RectTransform>(); }
        var c = _go.AddComponent<T>();
        Wire(c, _go.transform);
        return c;
    }

    /// <summary>
    /// Sets a field as the inspector would, private ones included.
    /// </summary>
    public static void Set(object _target, string _field, object _value)
    {
        // Walks up the base types with DeclaredOnly, so private fields of base classes are found
        // too, and the most derived declaration wins. It throws MissingFieldException when no
        // class in the chain declares the name.
        for (var t = _target.GetType(); t != null; t = t.BaseType)
        {
            var f = t.GetField(_field, instanceFields | BindingFlags.DeclaredOnly);
            if (f != null) { f.SetValue(_target, _value); return; }
        }
        throw new MissingFieldException(_target.GetType().Name, _field);
    }

    static void Wire(object _target, Transform _tr)
    {
        // Stops at Unity's assembly, so only game classes have their fields wired.
        for (var t = _target.GetType(); t != null && t.Assembly != typeof(Component).Assembly; t = t.BaseType)
        {
            foreach (var f in t.GetFields(instanceFields | BindingFlags.DeclaredOnly))
            {
                // Skips what the inspector wouldn't show: non-public fields without
                // SerializeField, HideInInspector fields and readonly fields.
                if (!(f.IsPublic || f.IsDefined(typeof(SerializeField))) || f.IsDefined(typeof(HideInInspector)) || f.IsInitOnly) { continue; }
                var ft = f.FieldType;
                var val = f.GetValue(_target);
                // A field that is already set is kept, but a set panel is still walked so that its
                // own null fields get filled.
                if (val != null)
                {
                    if (IsPanel(ft, t)) { Wire(val, _tr); }
                    continue;
                }
                // The order decides overlaps. A p_ component field becomes a prefab before the
                // Unity-component case can give it a child. A game-assembly component without p_
                // is left null. Value types never get here, because their value is never null.
                if (ft == typeof(GameObject)) { val = Child(f.Name, _tr).gameObject; }
                else if (typeof(Component).IsAssignableFrom(ft) && !ft.IsAbstract && f.Name.StartsWith("p_")) { val = Prefab(ft, f.Name); }
                else if (ft == typeof(Transform)) { val = Child(f.Name, _tr); }
                else if (typeof(Component).IsAssignableFrom(ft) && !ft.IsAbstract && ft.Assembly == typeof(Component).Assembly) { val = Child(f.Name, _tr).gameObject.AddComponent(ft); }
                else if (ft == typeof(string)) { val = string.Empty; }
                else if (ft.Assembly == typeof(Component).Assembly && !typeof(UnityEngine.Object).IsAssignableFrom(ft) && ft.GetConstructor(Type.EmptyTypes) != null) { val = Activator.CreateInstance(ft); }
                else if (ft.IsArray) { val = Array.CreateInstance(ft.GetElementType(), 0); }
                else if (typeof(IList).IsAssignableFrom(ft) || typeof(IDictionary).IsAssignableFrom(ft)) { val = Activator.CreateInstance(ft); }
                else if (IsPanel(ft, t)) { val = Activator.CreateInstance(ft); Wire(val, _tr); }
                else { continue; }
                f.SetValue(_target, val);
            }
        }
    }

    // A component's own [Serializable] group of references, such as UiControl.R.
    static bool IsPanel(Type _t, Type _owner)
    {
        // A panel is a class nested in the declaring type, marked Serializable, with a
        // parameterless constructor.
        return _t.DeclaringType == _owner && _t.IsClass && _t.IsDefined(typeof(SerializableAttribute)) && _t.GetConstructor(Type.EmptyTypes) != null;
    }

    static Transform Child(string _name, Transform _parent)
    {
        var go = new GameObject(_name);
        // Every child gets a RectTransform, even under a non-UI parent.
        go.AddComponent<RectTransform>().SetParent(_parent, false);
        return go.transform;
    }

    static Component Prefab(Type _t, string _name)
    {
        // Calls the generic Prefab for a runtime type; the result is wired as UI and is not
        // registered under a path.
        var m = typeof(SceneBuilder).GetMethod(nameof(Prefab), new[] { typeof(string), typeof(bool), typeof(string) }).MakeGenericMethod(_t);
        return (Component)m.Invoke(null, new object[] { _name, true, null });
    }
}
