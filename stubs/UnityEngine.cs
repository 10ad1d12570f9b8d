// Stand-in for the Unity engine's player loop, run by the host: messages, frames, simulated time, coroutines and invokes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> Objects = new List<GameObject>();
        internal static readonly List<(Object Target, float Time)> Pending = new List<(Object, float)>();
        internal static readonly List<(MonoBehaviour Owner, string Method, float Time, int Frame)> Invokes = new List<(MonoBehaviour, string, float, int)>();
        static readonly List<Coroutine> Routines = new List<Coroutine>();
        static readonly Dictionary<(Type, string), MethodInfo> Methods = new Dictionary<(Type, string), MethodInfo>();
        static float FixedTime;

        public static void Run(float Seconds)
        {
            for (int i = 0; i < (int)Math.Round(Seconds * 60); i++)
                Step();
        }

        // What the host did between frames belongs to the frame before, so its destructions land first.
        public static void Step()
        {
            DestroyDue();
            Time.frameCount++;
            // Every frame lasts exactly a sixtieth of a second here, so deltaTime is timeScale/60
            // and realtimeSinceStartup also grows by 1/60, not by wall-clock time as in Unity.
            Time.realtimeSinceStartup += 1f / 60;
            Time.deltaTime = Time.timeScale / 60;
            Time.time += Time.deltaTime;

            foreach (Component Part in LiveScripts().Where(Part => !Part.Started))
            {
                Part.Started = true;
                Send(Part, "Start");
            }
            for (FixedTime += Time.deltaTime; FixedTime >= 0.02f; FixedTime -= 0.02f)
                Broadcast("FixedUpdate");
            Broadcast("Update");

            foreach (var Call in Invokes.Where(Call => Time.time >= Call.Time && Time.frameCount > Call.Frame).ToArray())
            {
                Invokes.Remove(Call);
                if (Call.Owner && Call.Owner.gameObject.activeInHierarchy)
                    Send(Call.Owner, Call.Method);
            }
            Resume(false);
            foreach (GameObject Camera in Objects.Where(G => G.activeInHierarchy && G.GetComponent<Camera>() != null).ToArray())
            {
                Camera.SendMessage("OnPreRender");
                Camera.SendMessage("OnPostRender");
            }
            Resume(true);

            DestroyDue();
            ClearInput();
        }

        public static void Reset()
        {
            foreach (GameObject Left in Objects)
            {
                Left.Destroyed = true;
                Left.Components.ForEach(Part => Part.Destroyed = true);
            }
            Objects.Clear();
            Pending.Clear();
            Invokes.Clear();
            Routines.Clear();
            Time.time = Time.deltaTime = FixedTime = 0;
            Time.timeScale = 1;
            ClearInput();
        }

        static void ClearInput()
        {
            Input.KeysDown.Clear();
            Input.Axes.Clear();
            Input.MouseDown = Input.MouseUp = false;
        }

        static void DestroyDue()
        {
            foreach (var Doomed in Pending.Where(Doomed => Time.time >= Doomed.Time).ToArray())
            {
                Pending.Remove(Doomed);
                Kill(Doomed.Target);
            }
        }

        static IEnumerable<Component> LiveScripts()
        {
            return Objects.Where(G => G.activeInHierarchy).SelectMany(G => G.Components).Where(Part => Part is MonoBehaviour && Part.Live).ToArray();
        }

        static void Broadcast(string Message)
        {
            foreach (Component Part in LiveScripts().Where(Part => Part.Started))
            {
                if (Part.Live)
                    Send(Part, Message);
            }
        }

        // Wakes, enables and disables the components of an object and its children to match their state, as
        // Unity does when an object becomes active or inactive; an inactive object's coroutines stop.
        internal static void Refresh(GameObject Target)
        {
            foreach (Component Part in Target.Components.ToArray())
            {
                if (!Part.Destroyed && Target.activeInHierarchy && !Part.Awoken)
                {
                    Part.Awoken = true;
                    Send(Part, "Awake");
                }
                bool Live = !Part.Destroyed && Target.activeInHierarchy && (!(Part is Behaviour Script) || Script.enabled);
                if (Live != Part.Live)
                {
                    Part.Live = Live;
                    Send(Part, Live ? "OnEnable" : "OnDisable");
                }
                if (Part.Destroyed || !Target.activeInHierarchy)
                {
                    Routines.RemoveAll(Routine => Routine.Owner == Part);
                    Invokes.RemoveAll(Call => Call.Owner == Part);
                }
            }
            foreach (Transform Child in Target.transform.Children.ToArray())
                Refresh(Child.gameObject);
        }

        static void Kill(Object Target)
        {
            if (!Target)
                return;
            Target.Destroyed = true;
            if (Target is GameObject Gone)
            {
                Refresh(Gone);
                Gone.transform.Attach(null);
                Bury(Gone);
            }
            else if (Target is Component Part)
            {
                Refresh(Part.gameObject);
                Part.gameObject.Components.Remove(Part);
            }
        }

        static void Bury(GameObject Gone)
        {
            Gone.Destroyed = true;
            Objects.Remove(Gone);
            Gone.Components.ForEach(Part => Part.Destroyed = true);
            foreach (Transform Child in Gone.transform.Children.ToArray())
                Bury(Child.gameObject);
        }

        // Messages are found by name on any access level, as Unity does; an exception is logged and the frame goes on.
        internal static void Send(Component Target, string Message, object Value = null)
        {
            if (!Methods.TryGetValue((Target.GetType(), Message), out MethodInfo Method))
            {
                for (Type Kind = Target.GetType(); Kind != typeof(Component) && Method == null; Kind = Kind.BaseType)
                    Method = Kind.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(M => M.Name == Message && M.GetParameters().Length <= 1);
                Methods[(Target.GetType(), Message)] = Method;
            }
            try
            {
                Method?.Invoke(Target, Method.GetParameters().Length == 0 ? null : new[] { Value });
            }
            catch (TargetInvocationException Error)
            {
                Console.WriteLine("Exception: " + Error.InnerException);
            }
        }

        internal static Coroutine StartRoutine(MonoBehaviour Owner, IEnumerator Body)
        {
            Coroutine Routine = new Coroutine { Owner = Owner };
            Routine.Frames.Push(Body);
            Advance(Routine);
            if (!Routine.Done)
                Routines.Add(Routine);
            return Routine;
        }

        // Runs the coroutine to its next yield; a yielded IEnumerator runs nested within it.
        static void Advance(Coroutine Routine)
        {
            while (Routine.Frames.Count > 0)
            {
                IEnumerator Top = Routine.Frames.Peek();
                bool More;
                try
                {
                    More = Top.MoveNext();
                }
                catch (Exception Error)
                {
                    Console.WriteLine("Exception: " + Error);
                    Routine.Frames.Clear();
                    break;
                }
                if (!More)
                {
                    Routine.Frames.Pop();
                    continue;
                }
                if (Top.Current is IEnumerator Nested)
                {
                    Routine.Frames.Push(Nested);
                    continue;
                }
                Routine.Wait = Top.Current;
                Routine.Frame = Time.frameCount;
                Routine.Until = Time.time + (Top.Current is WaitForSeconds Delay ? Delay.Seconds : 0);
                return;
            }
            Routine.Done = true;
        }

        static void Resume(bool EndOfFrame)
        {
            foreach (Coroutine Routine in Routines.ToArray())
            {
                if (Routine.Done || !Routine.Owner || !Routine.Owner.gameObject.activeInHierarchy)
                {
                    Routines.Remove(Routine);
                    continue;
                }
                bool Ready = Routine.Wait switch
                {
                    WaitForEndOfFrame => EndOfFrame,
                    Coroutine Other => !EndOfFrame && Other.Done,
                    _ => !EndOfFrame && Routine.Frame < Time.frameCount && Time.time >= Routine.Until,
                };
                if (Ready)
                {
                    Advance(Routine);
                    if (Routine.Done)
                        Routines.Remove(Routine);
                }
            }
        }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour Owner;
        internal readonly Stack<IEnumerator> Frames = new Stack<IEnumerator>();
        internal object Wait;
        internal int Frame;
        internal float Until;
        internal bool Done;
    }

    public sealed class WaitForSeconds
    {
        internal readonly float Seconds;

        public WaitForSeconds(float Seconds)
        {
            this.Seconds = Seconds;
        }
    }

    public sealed class WaitForEndOfFrame
    {
    }

    public static class Time
    {
        public static float timeScale = 1;
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float realtimeSinceStartup { get; internal set; }
        public static int frameCount { get; internal set; }
    }
}
