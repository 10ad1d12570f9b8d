// The host: builds the scene, runs frames and turns typed lines into taps, contacts and input.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Program
{
    const string Usage = "usage: tap Component.Method [argument] | wait SECONDS | key KEYCODE | collide NAME NAME [SPEED] | trigger/untrigger NAME NAME | move NAME X Y Z | click NAME | event NAME METHOD | swipe X1 X2 SECONDS | drag DX | show";

    static void Main()
    {
        Scene.Build();
        Engine.Step();
        Engine.Step();
        string Line;
        // ReadLine gives null at the end of input, which ends the program; each line read is one
        // command.
        while ((Line = Console.ReadLine()) != null)
        {
            // As in Unity, a failing button logs its exception and the game goes on.
            try
            {
                Execute(Line);
            }
            catch (Exception Error)
            {
                Console.WriteLine("Exception: " + Error);
            }
        }
    }

    public static void Execute(string Line)
    {
        // Splitting drops empty entries, so repeated spaces are ignored and a blank line yields no
        // words and prints nothing.
        string[] Words = Line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (Words.Length > 0 && !Run(Words[0], Words.Skip(1).ToArray()))
            Console.WriteLine(Usage);
    }

    /// <summary>
    /// Returns false when no command form matches its arguments, which makes Execute print the
    /// usage; a form whose numbers fail to parse falls through to that false as well.
    /// </summary>
    static bool Run(string Command, string[] Arguments)
    {
        int Count = Arguments.Length;
        if (Command == "tap" && Count >= 1)
            return Tap(Arguments[0], Arguments.Skip(1).ToArray());
        // The given speed points straight up, so collide Ball Floor 5 passes a relative velocity
        // of (0, 5, 0); a speed that fails to parse drops to the next test, where three arguments
        // give false.
        if (Command == "collide" && Count == 3 && Number(Arguments[2], out float Speed))
            return Contact(Command, Find(Arguments[0]), Find(Arguments[1]), Vector3.up * Speed);
        if (Command == "collide" || Command == "trigger" || Command == "untrigger")
            return Count == 2 && Contact(Command, Find(Arguments[0]), Find(Arguments[1]), null);
        if (Command == "wait" && Count == 1 && Number(Arguments[0], out float Seconds))
            Engine.Run(Seconds);
        else if (Command == "key" && Count == 1 && Enum.TryParse(Arguments[0], true, out KeyCode Key))
        {
            Input.KeysDown.Add(Key);
            Engine.Step();
        }
        else if (Command == "move" && Count == 4 && Find(Arguments[0]) is GameObject Moved && Number(Arguments[1], out float X) && Number(Arguments[2], out float Y) && Number(Arguments[3], out float Z))
        {
            Moved.transform.position = new Vector3(X, Y, Z);
            Engine.Step();
        }
        else if (Command == "click" && Count == 1 && Find(Arguments[0])?.GetComponent<Button>() is Button Clicked)
        {
            Clicked.onClick.Invoke();
            Engine.Step();
        }
        else if (Command == "event" && Count == 2 && Find(Arguments[0]))
        {
            Find(Arguments[0]).SendMessage(Arguments[1]);
            Engine.Step();
        }
        else if (Command == "drag" && Count == 1 && Number(Arguments[0], out float Delta))
        {
            // Drag sets the Mouse X axis and calls RotatePlayer itself rather than leaving a frame
            // to read it.
            Input.Axes["Mouse X"] = Delta;
            Shop.Instance.RotatePlayer();
            Engine.Step();
        }
        else if (Command == "swipe" && Count == 3 && Number(Arguments[0], out float From) && Number(Arguments[1], out float To) && Number(Arguments[2], out float Span))
        {
            // A swipe presses at From on the screen's middle row, steps once so the press is seen,
            // runs Span seconds, then releases at To; swipe 100 300 0.5 presses at x 100 and
            // releases at x 300 half a second later.
            Input.mousePosition = new Vector3(From, Screen.height / 2f, 0f);
            Input.MouseDown = true;
            Engine.Step();
            Engine.Run(Span);
            Input.mousePosition = new Vector3(To, Screen.height / 2f, 0f);
            Input.MouseUp = true;
            Engine.Step();
        }
        else if (Command == "show" && Count == 0)
            Show();
        else
            return false;
        return true;
    }

    // Calls the public method of the scene's component (an active one first) with the arguments converted to its parameters.
    static bool Tap(string Target, string[] Arguments)
    {
        // The last dot splits type from method, so IAP.InAppManager.BuyNonConsumable gives the
        // type IAP.InAppManager; a name with no dot, or one starting with a dot, finds no type.
        int Dot = Target.LastIndexOf('.');
        Type Kind = Dot > 0 ? TypeNamed(Target.Substring(0, Dot)) : null;
        // Active objects are searched first, then inactive ones as well.
        Object Owner = Kind == null ? null : Object.FindObjectOfType(Kind, false) ?? Object.FindObjectOfType(Kind, true);
        if (!Owner)
            return false;
        // Overloads are tried in reflection order, and the first whose parameters take the
        // arguments is called.
        foreach (MethodInfo Method in Kind.GetMethods().Where(Method => Method.Name == Target.Substring(Dot + 1)))
        {
            ParameterInfo[] Parameters = Method.GetParameters();
            object[] Values = new object[Parameters.Length];
            // More arguments than parameters never fit; parameters past the given arguments must
            // be optional and keep their default, so for M(int a, bool b = true) tap X.M 3 passes
            // 3 and true.
            bool Fits = Arguments.Length <= Parameters.Length;
            for (int i = 0; Fits && i < Parameters.Length; i++)
            {
                Values[i] = Parameters[i].DefaultValue;
                Fits = i < Arguments.Length ? Parse(Arguments[i], Parameters[i].ParameterType, out Values[i]) : Parameters[i].IsOptional;
            }
            if (Fits)
            {
                // DoNotWrapExceptions lets the method's own exception reach Main's handler instead
                // of a TargetInvocationException.
                Method.Invoke(Owner, BindingFlags.DoNotWrapExceptions, null, Values, null);
                Engine.Step();
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Enum names match case-insensitively; other types go through Convert.ChangeType with the
    /// invariant culture, and any failed conversion returns false so Tap moves on to the next
    /// overload.
    /// </summary>
    static bool Parse(string Text, Type Kind, out object Value)
    {
        Value = null;
        if (Kind.IsEnum)
            return Enum.TryParse(Kind, Text, true, out Value);
        try
        {
            Value = Convert.ChangeType(Text, Kind, CultureInfo.InvariantCulture);
            return true;
        }
        catch (Exception)
        {
            return false;
        }
    }

    static bool Number(string Text, out float Value)
    {
        // The invariant culture makes 0.5 read as one half whatever the machine's locale.
        return float.TryParse(Text, NumberStyles.Float, CultureInfo.InvariantCulture, out Value);
    }

    static Type TypeNamed(string Name)
    {
        // Game's assembly is searched before UnityEngine's, only Component types match, by short
        // or full name, and the first match wins.
        return typeof(Game).Assembly.GetTypes().Concat(typeof(Object).Assembly.GetTypes())
            .FirstOrDefault(Kind => (Kind.Name == Name || Kind.FullName == Name) && typeof(Component).IsAssignableFrom(Kind));
    }

    // An active object with that name, else the active object carrying a component of that type.
    static GameObject Find(string Name)
    {
        GameObject Found = GameObject.Find(Name);
        Type Kind = TypeNamed(Name);
        if (!Found && Kind != null && Object.FindObjectOfType(Kind, false) is Component Part)
            Found = Part.gameObject;
        return Found;
    }

    // A contact's relative velocity is the given one, else that of the two bodies.
    static bool Contact(string Command, GameObject One, GameObject Two, Vector3? Speed)
    {
        if (!One || !Two)
            return false;
        // Both sides get the message, each seeing the other's collider, and one frame is stepped
        // after both.
        Hit(Command, One, Two, Speed);
        Hit(Command, Two, One, Speed);
        Engine.Step();
        return true;
    }

    static void Hit(string Command, GameObject Self, GameObject Other, Vector3? Speed)
    {
        // Part is null when Other has no Collider.
        Collider Part = Other.GetComponent<Collider>();
        if (Command == "collide")
            Self.SendMessage("OnCollisionEnter", new Collision { collider = Part, relativeVelocity = Speed ?? Velocity(Other) - Velocity(Self) });
        else
            Self.SendMessage(Command == "trigger" ? "OnTriggerEnter" : "OnTriggerExit", Part);
    }

    static Vector3 Velocity(GameObject Owner)
    {
        Rigidbody Body = Owner.GetComponent<Rigidbody>();
        // An object without a Rigidbody counts as standing still.
        return Body ? Body.velocity : Vector3.zero;
    }

    static void Show()
    {
        Game MyGame = Game.Instance;
        Interface Ui = Interface.Instance;
        string Open = string.Empty;
        // Each public field of Interface ending in Window, held as a component or a GameObject, is
        // listed when active in the hierarchy with Window removed, so GameOverWindow prints as
        // GameOver.
        foreach (FieldInfo Field in typeof(Interface).GetFields().Where(Field => Field.Name.EndsWith("Window")))
        {
            object Value = Field.GetValue(Ui);
            GameObject Window = Value is Component Part ? Part.gameObject : Value as GameObject;
            if (Window && Window.activeInHierarchy)
                Open += " " + Field.Name.Replace("Window", string.Empty);
        }
        Console.WriteLine($"labels: score {MyGame.ScoresLabel.text}, money {MyGame.MoneyLabel.text}");
        Console.WriteLine($"game over: score {Ui.CurrentScoresLabel.text}, record {Ui.CurrentRecordLabel.text}, need {Ui.NeedMoneyLabel.text}, won {Ui.MoneyForMeLabel.text}");
        Console.WriteLine($"chance: score {Ui.AdditionalScoresLabel.text}, record {Ui.AdditionalRecordLabel.text}");
        Console.WriteLine("windows:" + (Open.Length > 0 ? Open : " none"));
        Console.WriteLine($"player: money {MyGame.Money}, record {MyGame.Record}, skin {MyGame.CurrentPlayerSkin}");
        // The camera line reads the shaker's own transform in local terms, relative to its parent.
        Transform View = EZCameraShake.CameraShaker.Instance.transform;
        Console.WriteLine($"camera: offset {View.localPosition}, angles {View.localRotation.eulerAngles}");
    }
}
