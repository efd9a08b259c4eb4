// Stand-in for Unity's UnityEngine.Object (the engine cannot run here).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Base of every engine object: a name, and a destroyed state that makes it equal null.
    /// </summary>
    public class Object
    {
        [NonSerialized] internal string nameValue = "";
        [NonSerialized] internal bool destroyed;
        static readonly Dictionary<Type, FieldInfo[]> copiedFields = new Dictionary<Type, FieldInfo[]>();

        /// <summary>A component shares its GameObject's name.</summary>
        public string name
        {
            get { return Owner.nameValue; }
            set { Owner.nameValue = value; }
        }

        internal virtual Object Owner => this;

        public override string ToString() => destroyed ? "null" : name + " (" + GetType().FullName + ")";

        /// <summary>
        /// Plain reference equality in this stub, so a destroyed object does not Equals null;
        /// Unity's Equals treats a destroyed object as equal to null, as its == operator does.
        /// </summary>
        public override bool Equals(object other) => base.Equals(other);

        public override int GetHashCode() => base.GetHashCode();

        public static bool operator ==(Object a, Object b)
        {
            bool aGone = a is null || a.destroyed;
            bool bGone = b is null || b.destroyed;
            return aGone || bGone ? aGone && bGone : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;

        /// <summary>Destroys the object at the end of the current frame.</summary>
        public static void Destroy(Object obj)
        {
            if (obj)
            {
                Engine.doomed.Add(obj);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj is GameObject go)
            {
                go.DestroyTree();
            }
            else if (obj is Component c)
            {
                c.Remove();
            }
            else
            {
                obj.destroyed = true;
            }
        }

        /// <summary>Keeps the object's root GameObject when another scene loads.</summary>
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go)
            {
                // Marks the root even when target sits under a parent, so the whole hierarchy
                // survives the load; Unity keeps only root GameObjects and just warns when given a
                // child.
                go.Root.kept = true;
            }
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return Instantiate(original, null);
        }

        /// <summary>
        /// Copies a GameObject hierarchy with its components' fields, [Serializable] classes of
        /// the game as new instances; references into the copied hierarchy point at the copies.
        /// Other objects are cloned as they are.
        /// </summary>
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source is null)
            {
                Object clone = (Object)original.MemberwiseClone();
                clone.nameValue = original.nameValue + "(Clone)";
                return (T)clone;
            }
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject copy = source.Duplicate(parent, map);
            foreach (KeyValuePair<object, object> pair in map)
            {
                if (pair.Key is Component c)
                {
                    foreach (FieldInfo field in CopiedFields(c.GetType()))
                    {
                        field.SetValue(pair.Value, Remap(field.GetValue(c), map));
                    }
                }
            }
            copy.nameValue = source.nameValue + "(Clone)";
            if (!Engine.building)
            {
                copy.Refresh();
            }
            return (T)map[original];
        }

        /// <summary>Components (or GameObjects) of active GameObjects.</summary>
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return Engine.objects.Cast<Object>().Concat(Engine.components).OfType<T>()
                .Where(o => (o as GameObject ?? (o as Component).gameObject).activeInHierarchy).ToArray();
        }

        static FieldInfo[] CopiedFields(Type type)
        {
            if (!copiedFields.TryGetValue(type, out FieldInfo[] fields))
            {
                var list = new List<FieldInfo>();
                for (Type t = type; t != typeof(Object) && t != null; t = t.BaseType)
                {
                    // Every instance field is copied, private ones without SerializeField
                    // included, unless it is NonSerialized or a delegate; Unity's Instantiate
                    // copies only the fields its serializer handles, public or marked
                    // SerializeField.
                    list.AddRange(t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                        .Where(f => !f.IsDefined(typeof(NonSerializedAttribute)) && !typeof(Delegate).IsAssignableFrom(f.FieldType)));
                }
                copiedFields[type] = fields = list.ToArray();
            }
            return fields;
        }

        static object Remap(object value, Dictionary<object, object> map)
        {
            if (value is Object)
            {
                return map.TryGetValue(value, out object copy) ? copy : value;
            }
            if (value is Array array && array.Rank == 1)
            {
                var result = (Array)array.Clone();
                for (int i = 0; i < array.Length; i++)
                {
                    result.SetValue(Remap(array.GetValue(i), map), i);
                }
                return result;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                var result = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list)
                {
                    result.Add(Remap(item, map));
                }
                return result;
            }
            if (value != null && value.GetType().Assembly != typeof(object).Assembly && value.GetType().IsDefined(typeof(SerializableAttribute), false))
            {
                object copy = Activator.CreateInstance(value.GetType(), true);
                foreach (FieldInfo field in CopiedFields(value.GetType()))
                {
                    field.SetValue(copy, Remap(field.GetValue(value), map));
                }
                return copy;
            }
            return value;
        }
    }
}
