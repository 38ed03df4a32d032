// The host's part: the AR camera app and the Unity engine around the theme's scene. It reads the host's
// input from standard input, a command a line (see the README), and prints the screen on `show`.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using PeldeLio.AREffect.Theme.Unity;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

// PlayerPrefs.Open and Show use this same path, so 'show' prints the file's lines joined by
// spaces, or nothing after "prefs" while the file does not exist.
const string PrefsFile = "PlayerPrefs.txt";
// With the invariant culture, float.Parse reads "0.5" with a dot, and the printed vectors and
// numbers use a dot too, whatever the machine's locale.
CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
bool quit = false;
// Both the read loop and the 'frames' loop check this flag, so no further command or frame runs
// once the app quits.
Application.quitting += () => quit = true;
PlayerPrefs.Open(PrefsFile);
Scene.Build();
Engine.Frame();
// This is taken after Scene.Build and one frame. Every 'event', 'camera', 'face', 'noface' and
// 'landmarks' command, and the standard UI line of 'show', go through this one object.
AREffectPlatformEditor app = AREffectPlatformEditor.Current;

string line;
while (!quit && (line = Console.ReadLine()) != null)
{
    // Empty entries are dropped, so repeated spaces are harmless. A blank line gives no words,
    // FirstOrDefault returns null, and the null case skips it.
    string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    switch (words.FirstOrDefault())
    {
        case "frames":
            // "frames 0" or a negative count runs no frame.
            for (int i = int.Parse(words[1]); i > 0 && !quit; i--)
            {
                Engine.Frame();
            }
            break;
        case "tap":
            Input.Tap(float.Parse(words[1]), float.Parse(words[2]));
            // One frame follows the tap so that Update methods, such as TouchTest's, can see it
            // before the next command.
            Engine.Frame();
            break;
        case "click":
            // onClick is invoked directly and no frame runs, so any work left for Update waits for
            // a later 'frames' or 'tap'.
            GameObject.Find(words[1]).GetComponent<Button>().onClick.Invoke();
            break;
        case "enter":
            // Every pointer-enter handler on the object is called, each with a new, empty
            // PointerEventData.
            Array.ForEach(GameObject.Find(words[1]).GetComponents<IPointerEnterHandler>(), h => h.OnPointerEnter(new PointerEventData()));
            break;
        case "exit":
            Array.ForEach(GameObject.Find(words[1]).GetComponents<IPointerExitHandler>(), h => h.OnPointerExit(new PointerEventData()));
            break;
        case "orientation":
            Input.deviceOrientation = Enum.Parse<DeviceOrientation>(words[1]);
            break;
        case "event":
            app.QueueEvent(Enum.Parse<AREffectClient.AREffectEvent.Type>(words[1]));
            break;
        case "camera":
            app.SwitchCamera(int.Parse(words[1]));
            break;
        case "face":
            // The first two numbers are the face size, and each later "x,y" word is a region
            // point, with z dropped by the cast. "face 1 1.2 0.1,0.2" gives size (1, 1.2) and one
            // point (0.1, 0.2).
            app.GiveFace(new Vector2(float.Parse(words[1]), float.Parse(words[2])), words.Skip(3).Select(w => (Vector2)Point(w)).ToArray());
            break;
        case "noface":
            app.LoseFace();
            break;
        case "landmarks":
            app.GiveLandmarks(words.Skip(1).Select(Point).ToArray());
            break;
        case "send":
            Send(GameObject.Find(words[1]), words[2], words.Skip(3).ToArray());
            break;
        case "show":
            Show();
            break;
        case null:
            break;
        default:
            Console.WriteLine("unknown command: " + line);
            break;
    }
}
// This prints only when the app quit, not when the input simply ran out.
if (quit)
{
    Console.WriteLine("the app quit");
}

Vector3 Point(string text)
{
    float[] v = text.Split(',').Select(float.Parse).ToArray();
    // "1,2" gives (1, 2, 0) and "1,2,3" gives (1, 2, 3). A word with fewer than two parts throws.
    return new Vector3(v[0], v[1], v.Length > 2 ? v[2] : 0);
}

// As UnitySendMessage and animation events do: a public method by its name, or else a public setting.
void Send(GameObject target, string name, string[] args)
{
    foreach (MonoBehaviour behaviour in target.GetComponents<MonoBehaviour>())
    {
        MethodInfo method = behaviour.GetType().GetMethod(name);
        FieldInfo field = behaviour.GetType().GetField(name);
        // A public method wins over a public field of the same name. A behaviour with neither is
        // passed over without a message.
        if (method != null)
        {
            // Each argument is converted to its parameter's type. Parameters past the last
            // argument take their default values, so "send Obj Set" calls Set() or Set(x =
            // default).
            method.Invoke(behaviour, method.GetParameters().Select((p, i) => i < args.Length ? Convert.ChangeType(args[i], p.ParameterType) : p.DefaultValue).ToArray());
        }
        else if (field != null)
        {
            // A field takes only the first argument.
            field.SetValue(behaviour, Convert.ChangeType(args[0], field.FieldType));
        }
    }
}

void Show()
{
    // Each transform prints its path and world position. Rotation, scale and layer are added only
    // when they differ from zero, one and layer 0, and a Text's newlines are printed as \n so each
    // object stays on one line.
    foreach (Transform t in GameObject.FindObjectsOfType(typeof(Transform)))
    {
        string text = Path(t) + " " + t.position;
        text += t.localEulerAngles.Equals(Vector3.zero) ? "" : " rotation " + t.localEulerAngles;
        text += t.localScale.Equals(Vector3.one) ? "" : " scale " + t.localScale;
        text += t.gameObject.layer == 0 ? "" : " layer " + t.gameObject.layer;
        Text label = t.GetComponent<Text>();
        Console.WriteLine(label == null ? text : text + " \"" + label.text.Replace("\n", "\\n") + "\"");
    }
    Console.WriteLine("standard UI " + (app.StandardUIEnabled ? "on" : "off"));
    Console.WriteLine("camera " + Camera.main.clearFlags + " " + Camera.main.backgroundColor);
    foreach (AudioSource source in GameObject.FindObjectsOfType(typeof(AudioSource)))
    {
        foreach (AudioClip clip in source.Playing)
        {
            Console.WriteLine(Path(source.transform) + " plays " + clip.name + " pitch " + source.pitch + " volume " + source.volume);
        }
    }
    Console.WriteLine("scene mode " + SceneController.NowMode);
    Console.WriteLine("prefs " + (File.Exists(PrefsFile) ? string.Join(" ", File.ReadAllLines(PrefsFile)) : ""));
}

string Path(Transform t)
{
    // Names are joined from the root down, e.g. "Effector/Locater/LEye".
    return t.parent == null ? t.gameObject.name : Path(t.parent) + "/" + t.gameObject.name;
}
