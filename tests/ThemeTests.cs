/*
 * Xunit tests that run the theme's scripts on the stubbed engine. Each test steps Engine.Frame by
 * hand and taps the screen through Input.Tap. It feeds faces, landmarks, camera switches and app
 * events through the stubbed platform reached by App. The engine, PlayerPrefs and Input keep
 * static state shared by every test, so the constructor wipes it first. The stub's clock moves a
 * fixed 1/30 s a frame, so the timing checks count 30 frames a second.
 */
using System.Linq;
using System.Reflection;
using PeldeLio.AREffect.Theme.Unity;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using EventType = PeldeLio.AREffect.Theme.Unity.AREffectClient.AREffectEvent.Type;

// Each test builds the parts of the example's scene that it needs and plays the host around them.
public class ThemeTests
{
    /// <summary>
    /// Screen's 1920 by 1080 pixels give 16/9, about 1.78; the face-part tests multiply expected x
    /// values by it.
    /// </summary>
    private static readonly float aspect = 1920f / 1080;

    /// <summary>
    /// xUnit makes a new instance for each test, so this runs before every test. Engine.Clear
    /// destroys every object, coroutine and pending destroy, and the prefs and orientation go back
    /// to empty. Time.time is not reset, so each test's clock starts where the last one stopped.
    /// </summary>
    public ThemeTests()
    {
        Engine.Clear();
        PlayerPrefs.DeleteAll();
        Input.deviceOrientation = DeviceOrientation.Unknown;
    }

    /// <summary>
    /// The AREffectPlatformEditor constructor stores itself in Current, so this reaches the one
    /// constructed last.
    /// </summary>
    private static AREffectPlatformEditor App => AREffectPlatformEditor.Current;

    private static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            Engine.Frame();
        }
    }

    /// <summary>
    /// Engine.Frame clears buttonDown at its end, so a tap is seen by the Update calls of exactly
    /// this one frame.
    /// </summary>
    private static void Tap(float x, float y)
    {
        Input.Tap(x, y);
        Engine.Frame();
    }

    private static GameObject Find(string name) => GameObject.Find(name);

    // One centre a region (x, y pairs, in the order Face lists the regions), each given as four points.
    private static void GiveFace(float height, params float[] centres)
    {
        // Expands seven centres into 28 region points, four a region, by reading pair i / 4:
        // points 8 to 11, for example, all take centres[4] and centres[5], the third region's
        // centre. The face size is 1 wide and height high.
        App.GiveFace(new Vector2(1, height), Enumerable.Range(0, 28).Select(i => new Vector2(centres[i / 4 * 2], centres[i / 4 * 2 + 1])).ToArray());
    }

    private static void GiveFace()
    {
        // The face-part tests expect LBrow from the first pair (-0.25, 0.5), REye from the fourth
        // (0.25, 0.25) and Mouth from the seventh (0, -0.5).
        GiveFace(2, -0.25f, 0.5f, 0.25f, 0.5f, -0.25f, 0.25f, 0.25f, 0.25f, 0, 0, 0, 0.125f, 0, -0.5f);
    }

    [Fact]
    public void FirstStartShowsTheTermsUntilAccepted()
    {
        Scene.Camera();
        Scene.Terms();
        Frames(1);
        Assert.Equal(CameraClearFlags.SolidColor, Camera.main.clearFlags);
        Assert.Equal(Color.black, Camera.main.backgroundColor);
        Assert.False(App.StandardUIEnabled);
        Assert.Null(Find("PopUp"));
        // Invoking onClick directly stands in for a press. The next frame is needed because the
        // stub carries out Destroy calls only at the end of Engine.Frame.
        Find("Accept").GetComponent<Button>().onClick.Invoke();
        Frames(1);
        Assert.Equal(1, PlayerPrefs.GetInt("TermsAccepted"));
        Assert.NotNull(Find("PopUp"));
        Assert.True(App.StandardUIEnabled);
        Assert.Null(Find("TermsDialog"));
    }

    [Fact]
    public void LaterStartShowsThePopUpUntilItsTimeIsUp()
    {
        PlayerPrefs.SetInt("TermsAccepted", 1);
        Scene.Camera();
        Scene.Terms();
        Frames(2);
        Assert.Null(Find("Accept"));
        Assert.NotNull(Find("PopUp"));
        Assert.True(App.StandardUIEnabled);
        // 12 * 30 frames are 12 seconds at the stub's fixed step.
        Frames(12 * 30);
        Assert.Null(Find("Canvas"));
    }

    [Fact]
    public void DecliningTheTermsQuitsTheApp()
    {
        bool quit = false;
        // The stub's Application.Quit only raises quitting, so the handler records the quit and
        // the test run goes on.
        Application.quitting += () => quit = true;
        Scene.Camera();
        Scene.Terms();
        Frames(1);
        Find("Decline").GetComponent<Button>().onClick.Invoke();
        Assert.True(quit);
    }

    [Fact]
    public void MenuButtonTogglesTheCredits()
    {
        Scene.Camera();
        Scene.Menu();
        Frames(1);
        App.QueueEvent(EventType.MenuButtonPressed);
        Frames(1);
        Assert.NotNull(Find("Panel"));
        // Turning the flag off before the second press checks that closing the credits turns the
        // standard UI back on.
        App.StandardUIEnabled = false;
        App.QueueEvent(EventType.MenuButtonPressed);
        Frames(1);
        Assert.Null(Find("Panel"));
        Assert.True(App.StandardUIEnabled);
    }

    [Fact]
    public void CreditsHideOnCloseOrATapOutsideThePanel()
    {
        Scene.Camera();
        MenuUI menu = Scene.Menu();
        Frames(1);
        menu.Show();
        Frames(1);
        // Pointer enter and exit are called by hand, since the stub has no event system. A tap
        // while the pointer is over the panel must keep it, and a tap after the exit must hide it.
        menu.panel.OnPointerEnter(null);
        Tap(100, 100);
        Assert.NotNull(Find("Panel"));
        menu.panel.OnPointerExit(null);
        Tap(100, 100);
        Frames(1);
        Assert.Null(Find("Panel"));
        menu.Show();
        Frames(1);
        Find("Close").GetComponent<Button>().onClick.Invoke();
        Frames(1);
        Assert.Null(Find("Panel"));
    }

    [Fact]
    public void CreditsPanelTurnsWithThePhone()
    {
        MenuUI menu = Scene.Menu();
        Input.deviceOrientation = DeviceOrientation.Portrait;
        Frames(1);
        Assert.Equal(90, menu.panel.transform.localEulerAngles.z);
        // FaceUp names no side, so the panel is expected to keep the 90 degrees it had for
        // Portrait.
        Input.deviceOrientation = DeviceOrientation.FaceUp;
        Frames(1);
        Assert.Equal(90, menu.panel.transform.localEulerAngles.z);
        Input.deviceOrientation = DeviceOrientation.LandscapeLeft;
        Frames(1);
        Assert.Equal(0, menu.panel.transform.localEulerAngles.z);
    }

    [Fact]
    public void FrontCameraNoticeShowsUntilTheAppHidesIt()
    {
        Scene.Camera();
        MenuUI menu = Scene.Menu();
        Frames(1);
        Find("Dialog").GetComponent<AsyncShowDialog>().SetShowFlag();
        Frames(1);
        Assert.StartsWith("No AR Objects or Masks shown with the Front camera", menu.message.text);
        Assert.False(menu.title.gameObject.activeSelf);
        Assert.False(menu.exitButton.gameObject.activeSelf);
        Assert.NotNull(Find("Panel"));
        menu.Hide(true);
        Assert.Equal("Looking for Surface...", menu.message.text);
        Frames(3);
        Assert.Null(Find("Panel"));
        Assert.True(menu.title.gameObject.activeSelf);
        Assert.True(menu.exitButton.gameObject.activeSelf);
        Assert.Equal(Scene.Credits, menu.message.text);
    }

    [Fact]
    public void FacePartsFollowTheFaceRegions()
    {
        Scene.Camera();
        Scene.Effector();
        Frames(1);
        GiveFace();
        Frames(1);
        // Expected x is the region's x times 16/9, and z is 5: for LBrow, -0.25 * 1.78 is about
        // -0.44.
        Assert.Equal(new Vector3(-0.25f * aspect, 0.5f, 5), Find("LBrow").transform.position);
        Assert.Equal(new Vector3(0.25f * aspect, 0.25f, 5), Find("REye").transform.position);
        Assert.Equal(new Vector3(0, -0.5f, 5), Find("Mouth").transform.position);
        Assert.Equal(AREffectEffector.VisibleLayer, Find("MakeUpper").layer);
    }

    [Fact]
    public void BackCameraSwapsSidesAndAllEyeTakesBoth()
    {
        Scene.Camera();
        Locater locater = Scene.Effector();
        locater.AllEye = locater.LEye;
        Frames(1);
        App.SwitchCamera(1);
        // The fourth centre moves to 0.5 here, so the expected AllEye x, 0.125 * aspect, is the
        // mean of the eye x values -0.25 and 0.5. LBrow's expected x is +0.25 * aspect, the first
        // pair mirrored.
        GiveFace(0, -0.25f, 0.5f, 0.25f, 0.5f, -0.25f, 0.25f, 0.5f, 0.25f, 0, 0, 0, 0.125f, 0, -0.5f);
        Frames(1);
        Assert.Equal(new Vector3(0.25f * aspect, 0.5f, 0), locater.LBrow.transform.position);
        Assert.Equal(new Vector3(0.125f * aspect, 0.25f, 0), locater.AllEye.transform.position);
    }

    [Fact]
    public void RegionPointsMarkEveryPoint()
    {
        Scene.Camera();
        Scene.Effector();
        Frames(1);
        GiveFace();
        Frames(2);
        Transform points = Find("RegionPoints").transform;
        // One marker for each of the 28 region points; index 27 is the last point of the seventh
        // region, centred at (0, -0.5).
        Assert.Equal(28, points.childCount);
        Assert.Equal(new Vector3(0, -0.5f, 5), points.GetChild(27).position);
        Assert.Equal(Vector3.one * 0.1f, points.GetChild(27).localScale);
        points.GetComponent<RegionPointController>().SetShow(false);
        Assert.False(points.GetChild(0).gameObject.activeSelf);
    }

    [Fact]
    public void MakeupChangesOnATapOrAResetButNotInTheStandardUIStrip()
    {
        Scene.Camera();
        Scene.Effector();
        Scene.Resetter();
        Frames(1);
        GiveFace();
        Frames(2);
        Transform makeUpper = Find("MakeUpper").transform;
        Assert.Equal("Makeup1", makeUpper.GetChild(0).gameObject.name);
        // On the 1920-pixel width, x 1230 is about 64% across and 1635 about 85%. The second tap
        // is expected to change nothing, as it falls in the standard UI strip.
        Tap(1230, 540);
        Frames(1);
        Assert.Equal("Makeup2", makeUpper.GetChild(0).gameObject.name);
        Tap(1635, 540);
        Frames(1);
        Assert.Equal("Makeup2", makeUpper.GetChild(0).gameObject.name);
        App.QueueEvent(EventType.Reset);
        Frames(2);
        Assert.Equal("Makeup3", makeUpper.GetChild(0).gameObject.name);
    }

    [Fact]
    public void LandmarksAreMarkedAndExtraOnesShrunk()
    {
        AREffectClient client = Scene.Camera();
        client.WorldScale = 2;
        LandmarksController landmarks = Scene.Landmarks(client);
        Frames(1);
        App.GiveLandmarks(new[] { new Vector3(1, 2, 3), new Vector3(4, 5, 6) });
        Frames(1);
        App.GiveLandmarks(new[] { new Vector3(1, 1, 1) });
        Frames(1);
        // With WorldScale 2, the single landmark (1, 1, 1) is expected at (2, 2, 2). The second
        // marker, left from the two-landmark frame, is expected shrunk to zero scale rather than
        // removed.
        Assert.Equal(new Vector3(2, 2, 2), landmarks.transform.GetChild(0).position);
        Assert.Equal(Vector3.zero, landmarks.transform.GetChild(1).localScale);
        App.GiveLandmarks(new Vector3[0]);
        Frames(1);
        Assert.Equal(Vector3.zero, landmarks.transform.GetChild(0).localScale);
        landmarks.SetShow(false);
        Assert.False(landmarks.transform.GetChild(0).gameObject.activeSelf);
    }

    [Fact]
    public void TapOnResetSceneMovesToTheNextModeOnlyAfterTheInterval()
    {
        Scene.Camera();
        SceneController controller = Scene.Modes();
        SoundManager sounds = Scene.Sounds();
        Frames(1);
        int first = SceneController.NowMode;
        Assert.InRange(first, 0, 3);
        // Storing first + 1 keeps a saved mode 0 apart from the 0 that GetInt gives for a missing
        // key.
        Assert.Equal(first + 1, PlayerPrefs.GetInt("prevMode"));
        Frames(controller.ResetEnableIntraval);
        sounds.Play(0);
        // y 972 is 90% of the 1080-pixel height. The second tap comes within ResetEnableIntraval
        // frames of the first, so the mode must stay the same.
        Tap(150, 972);
        Assert.Equal((first + 1) % 4, SceneController.NowMode);
        Tap(150, 972);
        Assert.Equal((first + 1) % 4, SceneController.NowMode);
        // 31 frames are just over a second, after which the sound played before the reset is
        // expected to have stopped.
        Frames(31);
        Assert.False(sounds.GetComponent<AudioSource>().isPlaying);
        controller.FixMode = 2;
        Tap(150, 972);
        Assert.Equal(2, SceneController.NowMode);
    }

    [Fact]
    public void ResetIsHandledOnceByEachResetter()
    {
        Scene.Camera();
        Scene.Resetter();
        Scene.Resetter();
        SoundManager sounds = Scene.Sounds();
        Frames(2);
        // The stub's FindObjectsOfType builds an array of the exact type asked for, so this cast
        // to Resetter[] holds.
        Resetter[] resetters = (Resetter[])GameObject.FindObjectsOfType(typeof(Resetter));
        GameObject[] before = resetters.Select(r => r.transform.GetChild(0).gameObject).ToArray();
        sounds.Play(0);
        App.QueueEvent(EventType.Reset);
        Frames(3);
        Assert.All(resetters, r => Assert.Equal(1, r.transform.childCount));
        // One Reset event should give each resetter exactly one new child, and
        // AREffectClient.ResetRequested should be back at 0 afterwards.
        Assert.DoesNotContain(resetters.Select(r => r.transform.GetChild(0).gameObject), before.Contains);
        Assert.Equal(0, AREffectClient.ResetRequested);
        Frames(30);
        Assert.False(sounds.GetComponent<AudioSource>().isPlaying);
    }

    [Fact]
    public void SoundsPlayOnFreeSpeakersAndFadeOutOnStopAll()
    {
        SoundManager sounds = Scene.Sounds();
        Frames(1);
        sounds.Play(0);
        sounds.Play(1);
        sounds.PlayOneShot(2);
        AudioSource[] speakers = sounds.GetComponents<AudioSource>();
        Assert.Equal(new[] { "Theme", "ProtonPack" }, speakers[0].Playing.Select(c => c.name));
        Assert.Equal("Slime", speakers[1].clip.name);
        sounds.StopAll();
        Frames(15);
        // 15 frames are half a second, and a volume between 0.4 and 0.6 is expected mid-fade; 20
        // more frames are past the fade's end.
        Assert.InRange(speakers[1].volume, 0.4f, 0.6f);
        Assert.True(speakers[1].isPlaying);
        Frames(20);
        Assert.False(speakers[1].isPlaying);
    }

    [Fact]
    public void GhostSoundsPlayAtTheirPitchAndBurpWaits()
    {
        Scene.Sounds();
        Frames(1);
        SoundController ghost = SoundController.instance;
        // Reflection calls each public one-argument method that SoundController declares itself,
        // passing 1.5, which the test then expects as the pitch.
        foreach (MethodInfo sound in typeof(SoundController).GetMethods().Where(m => m.DeclaringType == typeof(SoundController) && m.GetParameters().Length == 1))
        {
            sound.Invoke(ghost, new object[] { 1.5f });
        }
        Assert.Equal(9, ghost.audioSource.Playing.Distinct().Count());
        Assert.Equal(1.5f, ghost.audioSource.pitch);
        ghost.Burp(1, 0.8f);
        // At 1/30 s a frame, 25 frames are about 0.83 s and 35 about 1.17 s, so the burp is
        // expected to start between them.
        Frames(25);
        Assert.DoesNotContain(ghost.burp, ghost.audioSource.Playing);
        Frames(10);
        Assert.Contains(ghost.burp, ghost.audioSource.Playing);
        Assert.Equal(0.8f, ghost.audioSource.pitch);
    }

    [Fact]
    public void TappingTheObjectCyclesItsType()
    {
        Scene.Camera();
        MovableObject movable = Scene.Tappable();
        Frames(1);
        // Starting from Trashcan, the first tap gives Car and the fourth returns to Trashcan, so
        // Stopsign is three steps after Trashcan.
        Tap(690, 216);
        Assert.Equal(InteractibleType.Car, movable.type);
        Assert.True(movable.models[1].activeSelf);
        Assert.False(movable.models[0].activeSelf);
        Tap(690, 216);
        Tap(690, 216);
        Tap(690, 216);
        Assert.Equal(InteractibleType.Trashcan, movable.type);
    }

    [Fact]
    public void SendMessageToAnObjectWithoutAReceiverDoesNothing()
    {
        // The test passes if no exception is thrown for a null first argument and an object
        // holding only its Transform.
        Util.SendMessage(null, new GameObject("Plain"), Util.MsgHitString);
    }
}
