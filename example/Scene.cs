// The theme's scene, built in code as a Unity scene would hold it: the theme's scripts wired through their
// public settings. Art and sound are blank placeholders.
using System;
using System.Linq;
using System.Reflection;
using PeldeLio.AREffect.Theme.Unity;
using UnityEngine;
using UnityEngine.UI;

public static class Scene
{
    /// <summary>
    /// The menu's message Text shows this string.
    /// </summary>
    public const string Credits = "\"Professor Umlaut\" Kevin MacLeod (incompetech.com)" +
        "\nLicensed under Creative Commons: By Attribution 3.0 License" +
        "\nhttp://creativecommons.org/licenses/by/3.0/";

    public static void Build()
    {
        // Camera comes first because its AREffectClient is handed to Landmarks; the other builders
        // each make their own root objects.
        AREffectClient client = Camera();
        Terms();
        Menu();
        Effector();
        Landmarks(client);
        Modes();
        Resetter();
        Sounds();
        Tappable();
    }

    public static AREffectClient Camera()
    {
        GameObject camera = Make("Main Camera", null, typeof(UnityEngine.Camera), typeof(AREffectClient), typeof(TouchTest));
        // Camera.main finds a camera by this tag, and AREffectEffector gets the client through
        // Camera.main.
        camera.tag = "MainCamera";
        return camera.GetComponent<AREffectClient>();
    }

    public static void Terms()
    {
        Make("TermsDialog", null, typeof(TermsDialog));
        // TermsDialogCanvas and its Accept and Decline buttons go through AsPrefab rather than
        // being left as ordinary scene objects.
        GameObject dialog = new GameObject("TermsDialogCanvas").AsPrefab();
        Make("Accept", dialog, typeof(Button));
        Make("Decline", dialog, typeof(Button));
        GameObject canvas = Make("Canvas", null);
        // Only the object holding PopUp is placed under this tagged canvas.
        canvas.tag = "Canvas";
        Make("PopUp", canvas, typeof(PopUp));
    }

    public static MenuUI Menu()
    {
        MenuUI menu = Make("Menu", null, typeof(MenuUI)).GetComponent<MenuUI>();
        GameObject panel = Make("Panel", menu.gameObject, typeof(MenuPanel));
        menu.panel = panel.GetComponent<MenuPanel>();
        menu.title = Make("Title", panel, typeof(Text)).GetComponent<Text>();
        menu.title.text = "Credits";
        menu.message = Make("Message", panel, typeof(Text)).GetComponent<Text>();
        menu.message.text = Credits;
        menu.exitButton = Make("Close", panel, typeof(Button)).GetComponent<Button>();
        AsyncShowDialog dialog = Make("Dialog", null, typeof(AsyncShowDialog)).GetComponent<AsyncShowDialog>();
        // The dialog is wired to the very Text and Button objects the menu panel holds, so the
        // menu and the dialog write to the same title, message and close button.
        dialog.dialogUIMessage = menu.message;
        dialog.dialogTitle = menu.title.gameObject;
        dialog.dialogExitButton = menu.exitButton.gameObject;
        // The same panel becomes creditsPanel, so GhostbustersController's show and hide flags
        // switch exactly this panel on and off.
        Make("GhostbustersController", null, typeof(GhostbustersController)).GetComponent<GhostbustersController>().creditsPanel = panel;
        return menu;
    }

    public static Locater Effector()
    {
        GameObject effector = Make("Effector", null, typeof(AREffectEffector));
        Locater locater = Make("Locater", effector, typeof(Locater)).GetComponent<Locater>();
        // Locater gets six empty child anchors, one for each face part, all parented under the
        // Locater itself.
        locater.LBrow = Make("LBrow", locater.gameObject);
        locater.RBrow = Make("RBrow", locater.gameObject);
        locater.LEye = Make("LEye", locater.gameObject);
        locater.REye = Make("REye", locater.gameObject);
        locater.Nose = Make("Nose", locater.gameObject);
        locater.Mouth = Make("Mouth", locater.gameObject);
        // MakeUpper sits at local (0.8, 0) with scale (0.5, 0.5, 1) under the Effector.
        MakeUpper makeUpper = Place(Make("MakeUpper", effector, typeof(MakeUpper)), 0.8f, 0, 0.5f).GetComponent<MakeUpper>();
        makeUpper.Makes = new[] { Prefab("Makeup1"), Prefab("Makeup2"), Prefab("Makeup3") };
        Make("RegionPoints", effector, typeof(RegionPointController)).GetComponent<RegionPointController>().RegionPointObject = Prefab("Point");
        return locater;
    }

    public static LandmarksController Landmarks(AREffectClient client)
    {
        LandmarksController landmarks = Make("Landmarks", null, typeof(LandmarksController)).GetComponent<LandmarksController>();
        landmarks.Client = client;
        landmarks.LandmarkObject = Prefab("Landmark");
        return landmarks;
    }

    public static SceneController Modes()
    {
        SceneController controller = Make("SceneController", null, typeof(SceneController)).GetComponent<SceneController>();
        // The ResetScene object sits at (-1.5, 0.8) with scale 0.2 and is handed the
        // SceneController just made.
        Place(Make("ResetScene", null, typeof(ResetScene)), -1.5f, 0.8f, 0.2f).GetComponent<ResetScene>().Controller = controller;
        return controller;
    }

    public static void Resetter()
    {
        Make("Resetter", null, typeof(Resetter)).GetComponent<Resetter>().Prefab = Prefab("Ghost");
    }

    public static SoundManager Sounds()
    {
        // The SoundManager's object gets two AudioSources ahead of the SoundManager component.
        SoundManager manager = Make("SoundManager", null, typeof(AudioSource), typeof(AudioSource), typeof(SoundManager)).GetComponent<SoundManager>();
        manager.SoundEffects = new[] { new AudioClip("Theme", 10), new AudioClip("Slime", 2), new AudioClip("ProtonPack", 1) };
        SoundController controller = Make("SoundController", null, typeof(AudioSource), typeof(SoundController)).GetComponent<SoundController>();
        // Every public AudioClip field of SoundController gets a blank clip named after the field,
        // so a new clip field needs no change here.
        foreach (FieldInfo field in typeof(SoundController).GetFields().Where(f => f.FieldType == typeof(AudioClip)))
        {
            field.SetValue(controller, new AudioClip(field.Name, 2));
        }
        return manager;
    }

    public static MovableObject Tappable()
    {
        GameObject tappable = Place(Make("Tappable", null, typeof(TappableObject)), -0.5f, -0.6f, 0.3f);
        MovableObject movable = tappable.GetComponent<MovableObject>();
        // Each value from 1 to 4 of InteractibleType gets one child model named after it. Value i
        // lands at index i - 1, which matches MovableObject's models[(int)type - 1]; value 1 goes
        // to models[0].
        movable.models = Enumerable.Range(1, 4).Select(i => Make(((InteractibleType)i).ToString(), tappable)).ToArray();
        // Only models[0], the model for value 1, stays active.
        foreach (GameObject model in movable.models.Skip(1))
        {
            model.SetActive(false);
        }
        return movable;
    }

    private static GameObject Make(string name, GameObject parent, params Type[] components)
    {
        GameObject made = new GameObject(name, components);
        // With no parent, the object is set to no parent and stays a root.
        made.transform.SetParent(parent?.transform);
        return made;
    }

    private static GameObject Place(GameObject made, float x, float y, float scale)
    {
        // Position z is kept at 0 and scale z at 1. TouchTest.IsTouched uses lossyScale as the hit
        // box's half-size, so 0.3 here makes Tappable touchable within 0.3 of its centre when it
        // has no scaled parent.
        made.transform.localPosition = new Vector3(x, y, 0);
        made.transform.localScale = new Vector3(scale, scale, 1);
        return made;
    }

    private static GameObject Prefab(string name)
    {
        return new GameObject(name).AsPrefab();
    }
}
