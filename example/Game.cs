using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host's part of Unity: starts a run at a scene and feeds it frames, touches, keys and button
/// clicks. The command loop and the tests both drive the game through it.
/// </summary>
public class Game
{
    public const float FrameSeconds = 1f / 60;

    public readonly List<string> Log = new List<string>();
    readonly Action<string> print;
    readonly SortedDictionary<int, Touch> fingers = new SortedDictionary<int, Touch>();
    readonly List<KeyCode> keys = new List<KeyCode>();

    public Game(Action<string> print = null)
    {
        this.print = print ?? (line => { });
        Scenes.Register();
    }

    public bool Quit => Engine.QuitRequested;

    /// <summary>A fresh launch at that scene (the world, the clock and the input are cleared) and its first frame.</summary>
    public void Start(string scene)
    {
        Log.Clear();
        fingers.Clear();
        keys.Clear();
        Engine.Output = Write;
        Engine.Start(scene);
        Wait(FrameSeconds);
    }

    /// <summary>Runs frames at 60 a second for that long, or until the game quits.</summary>
    public void Wait(float seconds)
    {
        for (int frame = 0; frame < Math.Round(seconds / FrameSeconds) && !Quit; frame++)
        {
            Touch[] touches = fingers.Values.ToArray();
            Engine.Frame(FrameSeconds, touches, keys.ToArray());
            keys.Clear();
            foreach (Touch touch in touches)
            {
                if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled) fingers.Remove(touch.fingerId);
                else fingers[touch.fingerId] = new Touch { fingerId = touch.fingerId, phase = TouchPhase.Stationary, position = touch.position };
            }
        }
    }

    /// <summary>Finger at screen pixel x, y (1920x1080, origin bottom left) from the next frame.</summary>
    public void Touch(int finger, TouchPhase phase, float x, float y) =>
        fingers[finger] = new Touch { fingerId = finger, phase = phase, position = new Vector2(x, y) };

    /// <summary>The key is released on the next frame.</summary>
    public void Key(KeyCode key) => keys.Add(key);

    /// <summary>Calls Type.Method (one that takes no arguments) on the first active component of that type, as a button's OnClick does.</summary>
    public void Click(string typeAndMethod)
    {
        string[] parts = typeAndMethod.Split('.');
        Type type = typeof(Menu).Assembly.GetType(parts[0]);
        MethodInfo method = type?.GetMethod(parts[1], BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static, null, Type.EmptyTypes, null);
        object target = method == null || method.IsStatic ? null : UnityEngine.Object.FindObjectOfType(type);
        if (method == null || (!method.IsStatic && target == null))
        {
            Write("Nothing to click: " + typeAndMethod);
            return;
        }
        try
        {
            method.Invoke(target, null);
        }
        catch (TargetInvocationException e)
        {
            Write("Exception: " + e.InnerException);
        }
    }

    /// <summary>The text of the label on the object of that name, shown or not.</summary>
    public string Text(string objectName) => Find<Text>(objectName).text;

    /// <summary>The component on the first object of that name in the scene, shown or not.</summary>
    public T Find<T>(string objectName) =>
        Engine.SceneObjects().Where(o => o.name == objectName).Select(o => o.GetComponent<T>()).First(c => c != null);

    /// <summary>What is on screen: active texts, buttons and root objects.</summary>
    public IEnumerable<string> Show()
    {
        List<GameObject> shown = Engine.SceneObjects().Where(o => o.activeInHierarchy).ToList();
        foreach (Text text in shown.Select(o => o.GetComponent<Text>()).Where(t => t != null && t.enabled))
            yield return text.gameObject.name + ": " + text.text.Replace("\n", " ");
        foreach (Button button in shown.Select(o => o.GetComponent<Button>()).Where(b => b != null))
            yield return button.gameObject.name + (button.interactable ? " [interactable]" : " [not interactable]");
        foreach (GameObject root in Engine.Roots)
            yield return root.name + " at " + root.transform.position.x.ToString("0.00") + ", " + root.transform.position.y.ToString("0.00");
    }

    void Write(string line)
    {
        Log.Add(line);
        print(line);
    }
}
