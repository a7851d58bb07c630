/*
 * Covers the small helpers: how Metadata handles a duplicate key and prints its table, how
 * Util.AddChild places UI and plain children, UppercaseFirst and the S/E timing log, and how
 * Singleton finds, creates and replaces its instance and what it gives after application quit.
 */
using AutoComposer;
using UnityEngine;
using Xunit;

public class HelpersTest : SceneTest
{
    [Fact]
    public void MetadataKeepsTheFirstValueOfAKeyAndLogsTheDuplicate()
    {
        // Adding nameText a second time logs an error and keeps Robot rather than overwriting it.
        var data = new Metadata { { "nameText", "Robot" }, { "addText", "AA:01" }, { "nameText", "Lamp" } };

        Assert.Equal("Robot", data["nameText"]);
        Assert.True(data.ContainsKey("addText"));
        Assert.False(data.ContainsKey("checked"));
        Assert.Contains("Error: Same key : nameText", Output);
        // ToString prints a header, then one line per key in insertion order with two tabs before
        // the value; carriage returns are stripped so the check holds whatever the line ending.
        Assert.Equal("KEY \t\t VALUE\nnameText \t\t Robot\naddText \t\t AA:01\n", data.ToString().Replace("\r", ""));
    }

    [Fact]
    public void AddChildGivesAUiChildThePrefabsLayoutAndAPlainChildItsFlags()
    {
        GameObject uiPrefab = Prefab("panel", typeof(RectTransform));
        var layout = (RectTransform)uiPrefab.transform;
        layout.anchoredPosition = new Vector2(5, 6);
        layout.sizeDelta = new Vector2(300, 200);
        layout.pivot = new Vector2(0, 1);
        GameObject plainPrefab = Prefab("cube");
        plainPrefab.transform.localPosition = new Vector3(1, 2, 3);
        plainPrefab.transform.localScale = new Vector3(2, 2, 2);
        // The parent sits on layer 5 away from the origin, so each child shows which of its
        // prefab's values AddChild kept.
        var parent = new GameObject("parent", typeof(RectTransform)) { layer = 5 };
        parent.transform.position = new Vector3(100, 100, 0);

        // A UI child keeps the prefab's anchored position, size and pivot.
        var ui = (RectTransform)Util.AddChild(parent, uiPrefab).transform;
        // With these flags, the plain child is moved to its parent's origin and put on its layer
        // but keeps the prefab's scale; the default call keeps the prefab's position, resets scale
        // to one and leaves the layer at 0.
        Transform plain = Util.AddChild(parent, plainPrefab, true, true, true, false).transform;
        Transform kept = Util.AddChild(parent, plainPrefab).transform;

        Assert.Same(parent.transform, ui.parent);
        Assert.Equal((new Vector2(5, 6), new Vector2(300, 200), new Vector2(0, 1)), (ui.anchoredPosition, ui.sizeDelta, ui.pivot));
        Assert.Equal((Vector3.zero, new Vector3(2, 2, 2), 5), (plain.localPosition, plain.localScale, plain.gameObject.layer));
        Assert.Equal((new Vector3(1, 2, 3), Vector3.one, 0), (kept.localPosition, kept.localScale, kept.gameObject.layer));
    }

    [Fact]
    public void UppercaseFirstAndTimings()
    {
        Assert.Equal("Robot", Util.UppercaseFirst("robot"));
        Assert.Equal(string.Empty, Util.UppercaseFirst(null));
        // S then E logs one line with the time elapsed between the two calls.
        Util.S();
        Util.E();
        Assert.Matches(@"^Duration\.\.\. : [\d.]+\s*$", Output);
    }

    class Found : Singleton<Found> { }
    class Made : Singleton<Made> { }

    [Fact]
    public void SingletonFindsTheScenesInstanceElseMakesOneThatSurvivesSceneLoads()
    {
        Found inScene = new GameObject("found").AddComponent<Found>();
        Assert.Same(inScene, Singleton<Found>.Instance);

        Made made = Singleton<Made>.Instance;
        // A type the scene lacks gets a new object named "(singleton) " plus the type name, kept
        // across scene loads.
        Assert.Equal("(singleton) HelpersTest+Made", made.name);
        Assert.True(EngineHost.SurvivesSceneLoad(made.gameObject));
        Assert.Same(made, Singleton<Made>.Instance);

        Object.Destroy(made.gameObject);
        Frames(1);
        // After its object is destroyed, the next Instance call makes a new one.
        Made again = Singleton<Made>.Instance;
        Assert.False(again == null);
        Assert.NotSame(made, again);
        // As the engine does when the application quits.
        again.OnApplicationQuit();
        Assert.Null(Singleton<Made>.Instance);
    }
}
