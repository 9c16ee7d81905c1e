/*
 * Stand-in for UnityEngine.Object: the base of engine objects, with Unity's null semantics for
 * destroyed objects, Destroy, DontDestroyOnLoad, FindObjectOfType and Instantiate (a deep copy of
 * a prefab object, its children and components, with links inside the copy pointing into it).
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool m_Destroyed;
        string m_Name = "";

        public virtual string name { get { return m_Name; } set { m_Name = value; } }

        public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.m_Destroyed; }
        public static bool operator ==(Object a, Object b)
        {
            bool an = ReferenceEquals(a, null) || a.m_Destroyed, bn = ReferenceEquals(b, null) || b.m_Destroyed;
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object o) { return o is Object other ? this == other : (o == null && m_Destroyed); }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        public static void Destroy(Object obj) { Player.Destroy(obj); }
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject.m_Scene = Player.DontDestroyScene;
        }

        public static Object FindObjectOfType(Type type)
        {
            foreach (GameObject go in Player.AllObjects())
                if (go.activeInHierarchy)
                    foreach (Component c in go.m_Components)
                        if (type.IsInstanceOfType(c) && !c.m_Destroyed) return c;
            return null;
        }

        public static T Instantiate<T>(T original) where T : Object { return (T)Clone(original, null); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Clone(original, parent); }

        /// <summary>
        /// Only GameObjects and components can be copied here: any other Object fails the cast with
        /// an InvalidCastException, while Unity can also instantiate assets such as
        /// ScriptableObjects.
        /// </summary>
        static GameObject CloneRoot(Object o) { return o as GameObject ?? ((Component)o).gameObject; }

        static Object Clone(Object original, Transform parent)
        {
            GameObject source = CloneRoot(original);
            var map = new Dictionary<Object, Object>();
            bool building = Player.s_Building;
            Player.s_Building = true;
            GameObject copy = CopyTree(source, parent, map);
            copy.name = source.name + "(Clone)";
            foreach (var pair in map)
                if (pair.Key is Component c && !(c is Transform))
                    CopyFields(c, (Component)pair.Value, map);
            Player.s_Building = building;
            if (!building) Player.Activate(copy);
            return map[original];
        }

        static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name, source.transform is RectTransform);
            copy.tag = source.tag;
            copy.m_ActiveSelf = source.m_ActiveSelf;
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.CopyFrom(source.transform);
            if (parent != null) copy.transform.SetParent(parent, false);
            foreach (Component c in source.m_Components)
            {
                if (c is Transform) continue;
                Component n = copy.AddComponentInternal(c.GetType());
                map[c] = n;
            }
            foreach (Transform child in source.transform.m_Children.ToArray())
                CopyTree(child.gameObject, copy.transform, map);
            return copy;
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Private fields of game scripts are never copied, even when marked
                    // [SerializeField], which Unity would copy; public fields are copied unless
                    // they are [NonSerialized], readonly or const.
                    bool serialized = f.IsPublic || t.Assembly == typeof(Object).Assembly;
                    if (!serialized || f.IsNotSerialized || f.IsInitOnly || f.IsLiteral) continue;
                    f.SetValue(to, CopyValue(f.GetValue(from), map));
                }
            if (from is Behaviour b) ((Behaviour)to).m_Enabled = b.m_Enabled;
        }

        internal static object CopyValue(object v, Dictionary<Object, Object> map)
        {
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out Object m) ? m : o;
            if (v is Array a)
            {
                Array n = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) n.SetValue(CopyValue(a.GetValue(i), map), i);
                return n;
            }
            if (v is IList list && v.GetType().IsGenericType)
            {
                IList n = (IList)Activator.CreateInstance(v.GetType());
                foreach (object e in list) n.Add(CopyValue(e, map));
                return n;
            }
            if (v is Events.UnityEventBase e2) return e2.CopyFor(map);
            // Any other value, including an instance of a plain class, is shared by reference with
            // the original. Unity instead gives the copy its own deep copy of serializable classes
            // and leaves types it cannot serialize at their defaults.
            return v;
        }

        internal static Delegate RemapDelegate(Delegate d, Dictionary<Object, Object> map)
        {
            if (d.Target is Object t && map.TryGetValue(t, out Object m))
                return Delegate.CreateDelegate(d.GetType(), m, d.Method);
            return d;
        }
    }

    [AttributeUsage(AttributeTargets.Class)] public class DisallowMultipleComponent : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName) { }
        public AddComponentMenu(string menuName, int order) { }
    }
}
