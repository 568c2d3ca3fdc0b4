// Stand-in for UnityEngine.Object (Unity engine is not available here): destroyed-as-null identity, Instantiate, Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string objectName;

        public virtual string name { get => objectName; set => objectName = value; }

        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static bool operator ==(Object x, Object y) => IsNull(x) ? IsNull(y) : ReferenceEquals(x, y);
        public static bool operator !=(Object x, Object y) => !(x == y);
        public static implicit operator bool(Object exists) => !IsNull(exists);

        public static T Instantiate<T>(T original) where T : Object => (T)new Cloner().Clone(original, false, default, default);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)new Cloner().Clone(original, true, position, rotation);

        // Carried out at the end of the frame (Engine.Step).
        public static void Destroy(Object obj) => Engine.toDestroy.Add(obj);

        public static void DestroyImmediate(Object obj)
        {
            if (obj)
            {
                obj.DestroyNow();
            }
        }

        internal virtual void DestroyNow() => destroyed = true;

        public static T[] FindObjectsOfType<T>() where T : Object =>
            Engine.scene.FindAll(o => o is T && (o as GameObject ?? ((Component)o).gameObject).activeInHierarchy).ConvertAll(o => (T)o).ToArray();
    }

    // Instantiate: copies a GameObject hierarchy and the fields Unity (or Odin) would serialize, remapping inner references.
    sealed class Cloner
    {
        static readonly Dictionary<(Type, bool), List<FieldInfo>> fieldCache = new Dictionary<(Type, bool), List<FieldInfo>>();
        readonly Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
        readonly List<Component> sources = new List<Component>();

        internal Object Clone(Object original, bool place, Vector3 position, Quaternion rotation)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            Transform root = Shell(source, null);
            sources.ForEach(from => CopyFields(from, map[from], IsOdin(from.GetType())));
            root.name = source.name + "(Clone)";
            root.localPosition = place ? position : source.transform.position;
            root.localRotation = place ? rotation : source.transform.rotation;
            // Awake/OnEnable only once every field of the copy is set.
            root.go.RefreshTree();
            return (Object)map[original];
        }

        Transform Shell(GameObject source, Transform parent)
        {
            var go = new GameObject(source.name) { layer = source.layer, tag = source.tag, activeField = source.activeField };
            map[source] = go;
            foreach (Component c in source.components)
            {
                map[c] = go.AddRaw(c.GetType());
                sources.Add(c);
            }
            go.transform.parentField = parent;
            parent?.children.Add(go.transform);
            source.transform.children.ForEach(child => Shell(child.go, go.transform));
            return go.transform;
        }

        static bool IsOdin(Type t) => t != null && (t.FullName == "Sirenix.OdinInspector.SerializedMonoBehaviour" || IsOdin(t.BaseType));

        // Types Unity serializes: primitives, structs, strings, Objects, [Serializable] classes, 1-D arrays and List<> of them.
        static bool UnitySerializable(Type t, bool element = false)
        {
            // Every value type passes this test, while Unity serializes a custom struct only when
            // it carries [Serializable].
            if (t.IsValueType || t == typeof(string) || t.Assembly == typeof(Object).Assembly || typeof(Object).IsAssignableFrom(t))
            {
                return true;
            }
            if (!element && (t.IsArray && t.GetArrayRank() == 1 || t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)))
            {
                return UnitySerializable(t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0], true);
            }
            return !t.IsAbstract && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(IEnumerable).IsAssignableFrom(t);
        }

        // Public or [SerializeField] fields of the whole class hierarchy; engine stand-ins: all but internal ones.
        static List<FieldInfo> Fields(Type type, bool odin)
        {
            if (!fieldCache.TryGetValue((type, odin), out var list))
            {
                fieldCache[(type, odin)] = list = new List<FieldInfo>();
                for (Type t = type; t != typeof(object); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        // Readonly fields pass this filter and are copied into the clone, while
                        // Unity's serializer skips readonly fields, so a Unity clone keeps
                        // whatever its constructor or initializer set there.
                        if (!f.IsDefined(typeof(NonSerializedAttribute), false) && !typeof(Delegate).IsAssignableFrom(f.FieldType) && (t.Assembly == typeof(Object).Assembly ? !f.IsAssembly
                            : (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && (odin || UnitySerializable(f.FieldType))))
                        {
                            list.Add(f);
                        }
                    }
                }
            }
            return list;
        }

        void CopyFields(object from, object to, bool odin) => Fields(from.GetType(), odin).ForEach(f => f.SetValue(to, Copy(f.GetValue(from), odin)));

        object Copy(object value, bool odin)
        {
            object copy = null;
            // A null field stays null, and a plain object met twice in one clone is found in map
            // and shared; Unity's own serializer, for a field without [SerializeReference], fills
            // a null [Serializable] class field with a new instance and gives each field its own
            // copy.
            if (value == null || value is Delegate || value is string || value.GetType().IsValueType || map.TryGetValue(value, out copy))
            {
                return value is Delegate ? null : copy ?? value;
            }
            Type type = value.GetType();
            if (value is Object)
            {
                return value;
            }
            if (value is Array array)
            {
                Array a = Array.CreateInstance(type.GetElementType(), array.Length);
                map[value] = a;
                for (int i = 0; i < a.Length; i++)
                {
                    a.SetValue(Copy(array.GetValue(i), odin), i);
                }
                return a;
            }
            map[value] = copy = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null
                ? Activator.CreateInstance(type, true) : RuntimeHelpers.GetUninitializedObject(type);
            if (value is IDictionary dictionary)
            {
                foreach (DictionaryEntry e in dictionary)
                {
                    ((IDictionary)copy)[Copy(e.Key, odin)] = Copy(e.Value, odin);
                }
            }
            else if (value is IList list)
            {
                foreach (object e in list)
                {
                    if (!(e is Delegate))
                    {
                        ((IList)copy).Add(Copy(e, odin));
                    }
                }
            }
            else
            {
                CopyFields(value, copy, odin);
            }
            return copy;
        }
    }
}
