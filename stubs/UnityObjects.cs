// Stand-in for the Unity engine's object model: objects, components, transforms, Instantiate and Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool Destroyed;

        public virtual string name { get; set; }

        // As in Unity, a destroyed object tests false and compares equal to null.
        public static implicit operator bool(Object Target) => !ReferenceEquals(Target, null) && !Target.Destroyed;
        public static bool operator ==(Object A, Object B) => ReferenceEquals(A, null) ? !B : ReferenceEquals(B, null) ? !A : ReferenceEquals(A, B);
        public static bool operator !=(Object A, Object B) => !(A == B);
        public override bool Equals(object Other) => ReferenceEquals(this, Other);
        public override int GetHashCode() => base.GetHashCode();

        public static void Destroy(Object Target, float Delay = 0)
        {
            if (Target)
                Engine.Pending.Add((Target, Time.time + Delay));
        }

        public static void DestroyObject(Object Target) => Destroy(Target);

        public static T Instantiate<T>(T Original) where T : Object => Copy(Original, null, false, Vector3.zero, Quaternion.identity);
        public static T Instantiate<T>(T Original, Transform Parent) where T : Object => Copy(Original, Parent, false, Vector3.zero, Quaternion.identity);
        public static T Instantiate<T>(T Original, Vector3 Position, Quaternion Rotation) where T : Object => Copy(Original, null, true, Position, Rotation);

        public static Object FindObjectOfType(Type Kind, bool IncludeInactive = false)
        {
            return Engine.Objects.Where(G => IncludeInactive || G.activeInHierarchy).SelectMany(G => G.Components).FirstOrDefault(Kind.IsInstanceOfType);
        }

        // A deep copy of the object's hierarchy: each component gets the original's serialised fields, with
        // references into the copied hierarchy pointed at the copies. The copy wakes if it is active.
        static T Copy<T>(T Original, Transform Parent, bool World, Vector3 Position, Quaternion Rotation) where T : Object
        {
            GameObject Source = Original as GameObject ?? (Original as Component).gameObject;
            Dictionary<Object, Object> Map = new Dictionary<Object, Object>();
            GameObject Root = CloneTree(Source, Parent, Map);
            Root.name = Source.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> Pair in Map)
            {
                if (Pair.Key is Component From)
                    CopyFields(From, Pair.Value, Map);
            }
            if (World)
            {
                Root.transform.position = Position;
                Root.transform.rotation = Rotation;
            }
            Engine.Refresh(Root);
            return (T)Map[Original];
        }

        static GameObject CloneTree(GameObject Source, Transform Parent, Dictionary<Object, Object> Map)
        {
            GameObject Clone = new GameObject(Source.name, Source.transform.GetType());
            Clone.ActiveSelf = Source.ActiveSelf;
            Clone.tag = Source.tag;
            Clone.transform.Attach(Parent);
            Map[Source] = Clone;
            Map[Source.transform] = Clone.transform;
            foreach (Component Part in Source.Components.Skip(1))
            {
                Component Made = (Component)Activator.CreateInstance(Part.GetType(), true);
                Clone.Attach(Made);
                Map[Part] = Made;
            }
            foreach (Transform Child in Source.transform.Children)
                CloneTree(Child.gameObject, Clone.transform, Map);
            return Clone;
        }

        // Scripts keep their public and [SerializeField] fields; the engine's own components keep all of theirs.
        static void CopyFields(Component From, object To, Dictionary<Object, Object> Map)
        {
            for (Type Kind = From.GetType(); Kind != typeof(Component); Kind = Kind.BaseType)
            {
                bool Engine = Kind.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo Field in Kind.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    bool Serialised = Engine || Field.IsPublic || Field.IsDefined(typeof(SerializeField));
                    if (Serialised && !Field.IsInitOnly && !Field.IsNotSerialized && !typeof(Delegate).IsAssignableFrom(Field.FieldType))
                        Field.SetValue(To, CopyValue(Field.GetValue(From), Map));
                }
            }
        }

        static object CopyValue(object Value, Dictionary<Object, Object> Map)
        {
            switch (Value)
            {
                case null:
                case string:
                    return Value;
                case Object Reference:
                    return Map.TryGetValue(Reference, out Object Clone) ? Clone : Reference;
                case Array Items:
                    Array NewItems = Array.CreateInstance(Items.GetType().GetElementType(), Items.Length);
                    for (int i = 0; i < Items.Length; i++)
                        NewItems.SetValue(CopyValue(Items.GetValue(i), Map), i);
                    return NewItems;
                case IList List when Value.GetType().IsGenericType:
                    IList NewList = (IList)Activator.CreateInstance(Value.GetType());
                    foreach (object Item in List)
                        NewList.Add(CopyValue(Item, Map));
                    return NewList;
            }
            Type Kind = Value.GetType();
            // A class not marked [Serializable] is passed on as the same instance, so the original
            // and the copy share it; Unity does not serialise such a field, so its clone keeps
            // whatever its own initialiser made.
            if (Kind.IsPrimitive || Kind.IsEnum || !(Kind.IsValueType || Kind.IsDefined(typeof(SerializableAttribute), false)))
                return Value;
            object Copy = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(Value, null);
            foreach (FieldInfo Field in Kind.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                Field.SetValue(Copy, CopyValue(Field.GetValue(Value), Map));
            return Copy;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> Components = new List<Component>();
        internal bool ActiveSelf = true;

        /// <summary>
        /// Any string can be stored as a tag here; Unity throws when a tag is set that is not
        /// defined in its tag list.
        /// </summary>
        public string tag = "Untagged";
        public Transform transform { get; }

        public GameObject(string Name = "New Game Object", params Type[] Types)
        {
            name = Name;
            Engine.Objects.Add(this);
            transform = (Transform)Activator.CreateInstance(Types.FirstOrDefault(typeof(Transform).IsAssignableFrom) ?? typeof(Transform));
            Attach(transform);
            foreach (Type Kind in Types.Where(Kind => !typeof(Transform).IsAssignableFrom(Kind)))
                AddComponent(Kind);
        }

        public bool activeSelf => ActiveSelf;
        public bool activeInHierarchy => !Destroyed && ActiveSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool Value)
        {
            ActiveSelf = Value;
            Engine.Refresh(this);
        }

        public bool CompareTag(string Tag) => tag == Tag;
        public T GetComponent<T>() => Components.OfType<T>().FirstOrDefault();
        public Component GetComponent(Type Kind) => Components.FirstOrDefault(Kind.IsInstanceOfType);
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type Kind)
        {
            foreach (RequireComponent Need in Kind.GetCustomAttributes<RequireComponent>(true))
            {
                foreach (Type Required in Need.Types.Where(Required => GetComponent(Required) == null))
                    AddComponent(Required);
            }
            Component Made = (Component)Activator.CreateInstance(Kind, true);
            Attach(Made);
            Engine.Refresh(this);
            return Made;
        }

        internal void Attach(Component Part)
        {
            Part.Owner = this;
            Components.Add(Part);
        }

        /// <summary>
        /// Only an exact whole name matches here; Unity also reads a name containing '/' as a path
        /// down the hierarchy.
        /// </summary>
        public static GameObject Find(string Name) => Engine.Objects.FirstOrDefault(G => G.name == Name && G.activeInHierarchy);

        public void SendMessage(string Method, object Value = null)
        {
            foreach (Component Part in Components.ToArray())
                Engine.Send(Part, Method, Value);
        }
    }

    public class Component : Object
    {
        internal GameObject Owner;
        internal bool Awoken, Live, Started;

        public GameObject gameObject => Owner;
        public Transform transform => Owner.transform;
        public override string name { get => Owner.name; set => Owner.name = value; }
        public string tag { get => Owner.tag; set => Owner.tag = value; }
        public bool CompareTag(string Tag) => Owner.CompareTag(Tag);
        public T GetComponent<T>() => Owner.GetComponent<T>();
        public Component GetComponent(Type Kind) => Owner.GetComponent(Kind);
    }

    public class Behaviour : Component
    {
        bool Enabled = true;

        public bool enabled
        {
            get => Enabled;
            set
            {
                Enabled = value;
                if (Owner != null)
                    Engine.Refresh(Owner);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator Routine) => Engine.StartRoutine(this, Routine);
        public void Invoke(string Method, float Delay) => Engine.Invokes.Add((this, Method, Time.time + Delay, Time.frameCount));
    }

    public class Transform : Component
    {
        [NonSerialized] Transform Parent;
        [NonSerialized] internal readonly List<Transform> Children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;
        public Vector3 lossyScale => Parent == null ? localScale : Vector3.Scale(Parent.lossyScale, localScale);

        public Vector3 position
        {
            get => Parent == null ? localPosition : Parent.position + Parent.rotation * Vector3.Scale(Parent.lossyScale, localPosition);
            set
            {
                Vector3 Scale = Parent == null ? Vector3.one : Parent.lossyScale;
                Vector3 Local = Parent == null ? value : Quaternion.Inverse(Parent.rotation) * (value - Parent.position);
                localPosition = new Vector3(Local.x / Scale.x, Local.y / Scale.y, Local.z / Scale.z);
            }
        }

        public Quaternion rotation
        {
            get => Parent == null ? localRotation : Parent.rotation * localRotation;
            set => localRotation = Parent == null ? value : Quaternion.Inverse(Parent.rotation) * value;
        }

        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 up => rotation * Vector3.up;

        // Setting the parent keeps the world position and rotation.
        public Transform parent
        {
            get => Parent;
            set
            {
                Vector3 Position = position;
                Quaternion Rotation = rotation;
                // Only position and rotation are restored after the reparenting, and localScale
                // keeps its old value; Unity's parent setter also changes localScale so that the
                // world scale stays the same.
                Attach(value);
                position = Position;
                rotation = Rotation;
                Engine.Refresh(gameObject);
            }
        }

        internal void Attach(Transform NewParent)
        {
            Parent?.Children.Remove(this);
            Parent = NewParent;
            NewParent?.Children.Add(this);
        }

        public int childCount => Children.Count;
        public Transform GetChild(int Index) => Children[Index];

        public void SetSiblingIndex(int Index)
        {
            // A root transform has no Parent and fails here with a NullReferenceException, whereas
            // Unity reorders the scene's root objects.
            Parent.Children.Remove(this);
            Parent.Children.Insert(Math.Min(Index, Parent.Children.Count), this);
        }

        public void LookAt(Transform Target)
        {
            if (Target.position != position)
                rotation = Quaternion.LookRotation(Target.position - position);
        }

        public void Rotate(Vector3 Angles) => localRotation = localRotation * Quaternion.Euler(Angles);
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; }
        public Vector2 anchoredPosition { get; set; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string Header)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SpaceAttribute : Attribute
    {
        public SpaceAttribute(float Height)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public readonly Type[] Types;

        public RequireComponent(params Type[] Types)
        {
            this.Types = Types;
        }
    }
}
