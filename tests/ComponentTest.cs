/*
 * Runs DestroyObjectTimer and DontDestroyOnLoad on objects made in the test. Timer builds a notice
 * with a one-second wait, a one-second fade, an exit event counted in exits and an optional
 * CanvasGroup. At thirty frames a second, the tests check the alpha through the fade, that the
 * exit event fires once and that the object is destroyed.
 */
using UnityEngine;
using UnityEngine.Events;
using Xunit;

public class ComponentTest : SceneTest
{
    int exits;

    DestroyObjectTimer Timer(bool withCanvasGroup)
    {
        var timer = new GameObject("notice").AddComponent<DestroyObjectTimer>();
        timer.waitTime_ = 1;
        timer.fadeTime_ = 1;
        timer.exitCall_ = new UnityEvent();
        timer.exitCall_.AddListener(() => exits++);
        timer.cg_ = withCanvasGroup ? timer.gameObject.AddComponent<CanvasGroup>() : null;
        return timer;
    }

    [Fact]
    public void DestroyObjectTimerFadesOutAfterTheWaitThenCallsAndDestroys()
    {
        DestroyObjectTimer timer = Timer(true);
        Frames(30);
        Assert.Equal(1, timer.cg_.alpha);
        // Sixteen frames into the one-second fade, the alpha is about halfway down.
        Frames(16);
        Assert.InRange(timer.cg_.alpha, 0.4f, 0.6f);
        Assert.Equal(0, exits);
        Frames(20);

        Assert.Equal(0, timer.cg_.alpha);
        Assert.Equal(1, exits);
        Assert.True(timer == null);
    }

    [Fact]
    public void WithoutACanvasGroupTheTimerEndsRightAfterTheWait()
    {
        // With no CanvasGroup to fade, the exit call and the destroy come one frame after the
        // wait.
        DestroyObjectTimer timer = Timer(false);
        Frames(30);
        Assert.False(timer == null);
        Frames(1);

        Assert.Equal(1, exits);
        Assert.True(timer == null);
    }

    [Fact]
    public void DontDestroyOnLoadKeepsItsObjectOrSwitchesOnTheManagersAndCloses()
    {
        // With ControllerManager at 1, the object is kept across scene loads; at 2 it is not, and
        // the inactive Manager and BlueTooth_GD objects are switched on instead.
        PlayerPrefs.SetInt("ControllerManager", 1);
        var kept = new GameObject("kept").AddComponent<DontDestroyOnLoad>();
        Assert.True(EngineHost.SurvivesSceneLoad(kept.gameObject));

        // The scene holds both inactive: Awake and StartView switch them on.
        PlayerPrefs.SetInt("ControllerManager", 2);
        var manager = new GameObject("Manager");
        var bluetooth = new GameObject("BlueTooth_GD");
        manager.SetActive(false);
        bluetooth.SetActive(false);
        var view = new GameObject("view").AddComponent<DontDestroyOnLoad>();
        Assert.True(manager.activeSelf && bluetooth.activeSelf);
        manager.SetActive(false);
        view.StartView();
        Frames(1);
        Assert.False(EngineHost.SurvivesSceneLoad(view.gameObject));
        Assert.True(manager.activeSelf && bluetooth.activeSelf);
        Assert.DoesNotContain("Exception", Output);

        bluetooth.SetActive(false);
        // CloseButton destroys both objects and asks for the Home scene.
        view.CloseButton();
        Frames(1);
        Assert.True(manager == null && bluetooth == null);
        Assert.Equal(new[] { "Home" }, EngineHost.LoadedScenes);
    }
}
