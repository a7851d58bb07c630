/*
 * Runs each tween component and the group controller on objects built in code and checks
 * positions, colours, alphas and events frame by frame, each frame being a thirtieth of a second,
 * so 15 frames is half a second. Add makes an object with a RectTransform, the component and any
 * extra components under a parent; Move adds a one-second move under a group; On wraps a callback
 * in a UnityEvent; Set fills private serialized fields by reflection. The tests rely on tweens
 * lasting one second by default and, unless isAutoPlay_ is cleared, starting on their own after
 * any delay.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Xunit;

public class TweenTests : SceneTest
{
    // Private [SerializeField] fields, set as the editor would.
    static void Set(object target, string field, object value) =>
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);

    /// <summary>
    /// Every object gets a RectTransform, which the UGUI tweens and the casts in these tests need;
    /// a null parent leaves it at the scene root.
    /// </summary>
    static T Add<T>(Transform parent, params Type[] more) where T : Component
    {
        var go = new GameObject(typeof(T).Name, more.Prepend(typeof(RectTransform)).ToArray());
        go.transform.SetParent(parent);
        return go.AddComponent<T>();
    }

    // A TweenMove under group moving the group's object from x 0 to 1.
    static TweenMove Move(Component group, float seconds)
    {
        var tween = Add<TweenMove>(group.transform);
        tween.to_ = new Vector3(1, 0, 0);
        tween.duration_ = seconds;
        return tween;
    }

    static UnityEvent On(Action action)
    {
        var e = new UnityEvent();
        e.AddListener(() => action());
        return e;
    }

    static float X(Component c) => c.transform.position.x;

    [Fact]
    public void EachTweenPlaysFromFromToToAfterItsDelayThenFinishes()
    {
        var parent = new GameObject("parent");
        parent.transform.position = new Vector3(10, 0, 0);
        var sprites = new[] { new Sprite(), new Sprite(), new Sprite() };
        var cases = new List<(TweenBase tween, Func<float> read)>();
        // Adds a tween on an object with Image, Text and CanvasGroup and records how to read its
        // one animated value, each case set up to run from 0 to 1.
        T Case<T>(Func<T, float> read) where T : TweenBase
        {
            var tween = Add<T>(parent.transform, typeof(Image), typeof(Text), typeof(CanvasGroup));
            cases.Add((tween, () => read(tween)));
            return tween;
        }
        Case<TweenMove>(t => X(t)).to_ = new Vector3(1, 0, 0);
        // The local move goes to a local x of 1 even though the parent sits at x 10.
        var local = Case<TweenMove>(t => t.transform.localPosition.x);
        local.to_ = new Vector3(1, 0, 0);
        local.isLocal_ = true;
        Case<TweenMoveUGUI>(t => ((RectTransform)t.transform).anchoredPosition.x).to_ = new Vector3(1, 0, 0);
        Case<TweenRotate>(t => t.transform.eulerAngles.z).to_ = new Vector3(0, 0, 1);
        Case<TweenScale>(t => t.transform.localScale.y).to_ = Vector3.one;
        Case<TweenAlphaUGUI>(t => t.GetComponent<Image>().color.a);
        Case<TweenAlphaCanvasUGUI>(t => t.GetComponent<CanvasGroup>().alpha);
        Case<TweenColorUGUI>(t => t.GetComponent<Image>().color.g).from_ = Color.black;
        Case<TweenTextColorUGUI>(t => t.GetComponent<Text>().color.b).to_ = Color.white;
        Case<TweenTextAlphaUGUI>(t => t.GetComponent<Text>().color.a).to_ = 1;
        var target = Case<TweenTargetMove>(t => X(t));
        target.from_ = new GameObject("from");
        target.to_ = new GameObject("to");
        target.to_.transform.position = new Vector3(1, 0, 0);
        var frames = Case<TweenSpriteAnimationUGUI>(t => Array.IndexOf(sprites, t.GetComponent<Image>().sprite) / 2f);
        frames.sprites_ = sprites;
        // Three sprites at a third of a second each span the same second as the other cases; half
        // the sprite's index reads 0, 0.5 and 1.
        frames.duration_ = 1 / 3f;
        var finished = new int[cases.Count];
        for (int i = 0; i < cases.Count; i++)
        {
            int n = i;
            cases[i].tween.delay_ = 0.5f;
            cases[i].tween.finishEvent_ = On(() => finished[n]++);
        }
        // With autoplay off and never started, this move stays at x 0.
        var idle = Add<TweenMove>(null);
        idle.isAutoPlay_ = false;
        idle.to_ = new Vector3(1, 0, 0);
        float[] before = cases.Select(c => c.read()).ToArray();

        // Fourteen frames is just under the half-second delay, so nothing has moved; at 30 frames
        // each case is halfway; at 47 all have ended on 1 and fired finishEvent_ once.
        Frames(14);
        Assert.All(cases, (c, i) => Assert.Equal(before[i], c.read()));
        Frames(16);
        Assert.All(cases, c => Assert.InRange(c.read(), 0.45f, 0.55f));
        Frames(17);
        Assert.All(cases, (c, i) => Assert.Equal((1f, 1), (c.read(), finished[i])));
        Assert.Equal(0, X(idle));
    }

    [Fact]
    public void ShakeFadesAroundItsDriftAndEndsAtStartPlusOffsetOrMovesInSteps()
    {
        // Both start at (5, 5) with a drift of 12 in x; one shakes by up to 2 and the other only
        // steps.
        var shake = Add<TweenShakeUGUI>(null);
        var steps = Add<TweenShakeUGUI>(null);
        foreach (var s in new[] { shake, steps })
        {
            ((RectTransform)s.transform).anchoredPosition = new Vector2(5, 5);
            s.moveOffset_ = new Vector2(12, 0);
        }
        shake.intensity_ = new Vector2(2, 2);
        steps.intensity_ = Vector2.zero;
        steps.durationPerShakingCount_ = 4;
        Vector2 Pos(Component c) => ((RectTransform)c.transform).anchoredPosition;

        var jitter = new List<float>();
        for (int frame = 1; frame < 30; frame++)
        {
            Frames(1);
            float param = frame / 30f, off = Math.Abs(Pos(shake).y - 5);
            // Over the one-second shake, the centre drifts linearly to x 17 while the shake range
            // shrinks from 2 to 0: at frame 15, x must lie within 11 ± 1.
            Assert.True(off <= 2 * (1 - param) + 0.01f && Math.Abs(Pos(shake).x - 5 - 12 * param) <= 2 * (1 - param) + 0.01f);
            jitter.Add(off);
        }
        Assert.Contains(jitter, o => o > 0.01f);
        Frames(20);
        // At the end, the shake sits exactly at its start plus the offset.
        Assert.Equal((17f, 5f), (Pos(shake).x, Pos(shake).y));
        // Four moves, the last one picked in the final quarter, so it ends short of the offset.
        Assert.InRange(Pos(steps).x, 5 + 12 * 0.75f, 16.9f);
        Assert.Equal(5, Pos(steps).y);
    }

    [Fact]
    public void AttachPrefabSpawnsUnderParentAtOnceOrUnderTargetAfterTheDelay()
    {
        GameObject prefab = Prefab("prefab");
        GameObject uiPrefab = Prefab("uiPrefab", typeof(RectTransform));
        var parent = new GameObject("parent");
        parent.transform.position = new Vector3(10, 0, 0);
        var target = new GameObject("target", typeof(RectTransform));

        var attach = Add<TweenAttachPrefab>(parent.transform);
        attach.prefab_ = prefab;
        attach.to_ = new Vector3(1, 2, 3);
        var ui = Add<TweenAttachPrefabUGUI>(null);
        ui.prefab_ = uiPrefab;
        ui.targetTransform_ = (RectTransform)target.transform;
        ui.to_ = new Vector3(4, 5, 6);
        ui.delay_ = 0.3f;
        var late = Add<TweenAttachPrefab>(null);
        late.prefab_ = prefab;
        late.targetTransform_ = target.transform;
        late.delay_ = 0.3f;
        int finished = 0;
        ui.finishEvent_ = On(() => finished++);

        Frames(1);
        // With no target, the copy goes under the tween's parent at world position to_, not offset
        // by the parent's x of 10; it is child 1 because the tween's own object is child 0.
        Assert.Equal(new Vector3(1, 2, 3), parent.transform.GetChild(1).position);
        Assert.Equal(0, target.transform.childCount);
        // After the 0.3-second delay, both delayed copies are under target, the UGUI one with to_
        // as its anchored position, and the UGUI tween has finished once.
        Frames(10);
        Assert.Equal(("uiPrefab", "prefab", 2), (target.transform.GetChild(0).name, target.transform.GetChild(1).name, target.transform.childCount));
        Assert.Equal(new Vector2(4, 5), ((RectTransform)target.transform.GetChild(0)).anchoredPosition);
        Assert.Equal(1, finished);
    }

    [Fact]
    public void ActiveControlShowsAndHidesThenRevertsMarkedOnesOnRealTime()
    {
        var objects = new[] { "a", "b", "c", "d" }.Select(n => new GameObject(n)).ToArray();
        objects[0].SetActive(false);
        objects[1].SetActive(false);
        var control = Add<TweenActiveControl>(null);
        control.duration_ = 0.5f;
        ActiveToggleElement E(int i, bool revert) => new ActiveToggleElement { gameObject_ = objects[i], endRevert_ = revert };
        control.activeList_ = new List<ActiveToggleElement> { E(0, true), E(1, false) };
        control.deactiveList_ = new List<ActiveToggleElement> { E(2, true), E(3, false) };
        // A time scale of 0 stops scaled time, so the timings below run on real time.
        Time.timeScale = 0;

        // The first frame switches activeList_ on and deactiveList_ off; after half a second, the
        // entries marked endRevert_ go back, a off and c on, while b and d keep their new state.
        Frames(1);
        Assert.Equal(new[] { true, true, false, false }, objects.Select(o => o.activeSelf));
        Frames(15);
        Assert.Equal(new[] { false, true, true, false }, objects.Select(o => o.activeSelf));
    }

    [Fact]
    public void ControllerPlaysGroupsInTurnEachAfterAllItsTweensAndRestarts()
    {
        var root = new GameObject("controller");
        root.SetActive(false);
        var first = Add<TweenGroup>(root.transform);
        var second = Add<TweenGroup>(root.transform);
        Move(first, 0.5f);
        Move(first, 1);
        Move(second, 1);
        // Attach tweens with no delay and an active control finish too.
        Add<TweenAttachPrefab>(second.transform);
        Add<TweenAttachPrefabUGUI>(second.transform);
        var control = Add<TweenActiveControl>(second.transform);
        control.activeList_ = control.deactiveList_ = new List<ActiveToggleElement>();
        first.transform.position = second.transform.position = new Vector3(5, 0, 0);
        var controller = root.AddComponent<TweenGroupController>();
        int finished = 0;
        Set(controller, "isSequentialPlay_", true);
        Set(controller, "groupFinishAction_", On(() => finished++));
        root.SetActive(true);

        // At 20 frames, the first group's object is two thirds along its one-second move, and the
        // second group has not started.
        Frames(20);
        Assert.Equal((0, 5f), (finished, X(second)));
        Assert.InRange(X(first), 0.6f, 0.7f);
        // The first group counted as finished only when its one-second tween ended, and the second
        // group then started at once from x 0.
        Frames(11);
        Assert.Equal(1, finished);
        Assert.InRange(X(second), 0, 0.1f);
        // The second group ends at 1 and fires the finish action again; the controller then logs
        // that group index 2 is past the end.
        Frames(32);
        Assert.Equal((2, 1f), (finished, X(second)));
        Assert.Contains("out of index group : 2", Output);

        // OnRestart plays the first group from the start again; TweenStop freezes it where it is,
        // and no further finish follows.
        controller.OnRestart();
        Frames(15);
        Assert.InRange(X(first), 0.45f, 0.55f);
        controller.TweenStop();
        float stopped = X(first);
        Frames(30);
        Assert.Equal((2, stopped), (finished, X(first)));
    }

    [Fact]
    public void GroupSetStartsByNameNonSequenceAtOnceSequenceInTurnThenFinishes()
    {
        var root = new GameObject("controller");
        root.SetActive(false);
        // The first group is not a sequence item and the other two are; each group lasts 0.5
        // seconds though its move lasts one.
        TweenGroup[] groups = { Add<TweenGroup>(root.transform), Add<TweenGroup>(root.transform), Add<TweenGroup>(root.transform) };
        var log = new List<string>();
        var set = new TweenGroupSet { name_ = "intro", groupFinishAction_ = On(() => log.Add("finish")) };
        foreach (var group in groups)
        {
            Move(group, 1);
            group.Duration = 0.5f;
            group.transform.position = new Vector3(5, 0, 0);
            set.groupList_.Add(new TweenGroupElement { groupObject_ = group, isSequence_ = group != groups[0] });
        }
        var controller = root.AddComponent<TweenGroupController>();
        Set(controller, "useTweenGroupSet_", true);
        Set(controller, "tweenGroupSet_", new List<TweenGroupSet> { set });
        root.SetActive(true);
        controller.AddGroupCloseHandle("intro", () => log.Add("handle"));

        // The set is not auto-played, so nothing moves until OnStartGroup.
        Frames(3);
        Assert.All(groups, g => Assert.Equal(5, X(g)));
        Assert.True(controller.IsAvailableGroupSet("intro"));
        Assert.False(controller.IsAvailableGroupSet("outro"));
        Assert.True(controller.CheckSequenceItems(set));
        // A set whose only element is not a sequence item fails CheckSequenceItems.
        Assert.False(controller.CheckSequenceItems(new TweenGroupSet { groupList_ = { set.groupList_[0] } }));

        // The non-sequence group and the first sequence group start together and are a tenth of
        // the way along after three frames; the last group waits out the 0.5 seconds of the one
        // before it.
        controller.OnStartGroup("intro");
        Frames(3);
        Assert.InRange(X(groups[0]), 0.09f, 0.11f);
        Assert.InRange(X(groups[1]), 0.09f, 0.11f);
        Assert.Equal(5, X(groups[2]));
        Frames(13);
        Assert.InRange(X(groups[2]), 0, 0.1f);
        Assert.Empty(log);
        // After the last group's 0.5 seconds, the set's finish action runs, then the handle added
        // by name.
        Frames(15);
        Assert.Equal(new[] { "finish", "handle" }, log);
    }

    [Fact]
    public void TimeScaleSlowsScaledTweensButNotUnscaledOnesGroupStepsOrTheTimeout()
    {
        var scaled = Add<TweenMove>(null);
        var unscaled = Add<TweenMove>(null);
        scaled.to_ = unscaled.to_ = new Vector3(1, 0, 0);
        // Only this move ignores the time scale.
        unscaled.ignoreTimeScale_ = true;
        var root = new GameObject("controller");
        root.SetActive(false);
        var steps = new[] { Add<TweenGroup>(root.transform), Add<TweenGroup>(root.transform) };
        var log = new List<(string, double)>();
        // An auto-played set with a 0.7-second timeout, logging both events at unscaled time
        // rounded to a tenth.
        var set = new TweenGroupSet { name_ = "auto", isAutoPlay_ = true, timeoutDuration_ = 0.7f,
            groupFinishAction_ = On(() => log.Add(("finish", Math.Round(Time.unscaledTime, 1)))),
            groupTimeoutAction_ = On(() => log.Add(("timeout", Math.Round(Time.unscaledTime, 1)))) };
        foreach (var group in steps)
        {
            Move(group, 1);
            group.Duration = 0.5f;
            set.groupList_.Add(new TweenGroupElement { groupObject_ = group });
        }
        var controller = root.AddComponent<TweenGroupController>();
        Set(controller, "useTweenGroupSet_", true);
        Set(controller, "tweenGroupSet_", new List<TweenGroupSet> { set });
        root.SetActive(true);
        Time.timeScale = 0.5f;

        // Thirty-one frames are about 1.03 real seconds: at half time scale, the scaled move has
        // run 0.52 seconds, the unscaled one has ended, and the set's timeout and finish come at
        // 0.7 and 1.0 real seconds.
        Frames(31);
        Assert.InRange(X(scaled), 0.5f, 0.52f);
        Assert.Equal(1, X(unscaled));
        Assert.Equal(new[] { ("timeout", 0.7), ("finish", 1.0) }, log);
    }

    [Fact]
    public void AnimationCurveEaseShapesTheTweenOnlyWhenChosen()
    {
        var curved = Add<TweenScale>(null);
        var linear = Add<TweenScale>(null);
        // At half time the curve gives 0.1 where a linear ease gives 0.5; past the middle key the
        // curve climbs steeply to 1.
        var curve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.5f, 0.1f), new Keyframe(1, 1));
        curved.to_ = linear.to_ = Vector3.one;
        curved.animationCurve_ = linear.animationCurve_ = curve;
        // Only the tween whose easing type is animationCurve follows the curve; the other ignores
        // the curve it holds.
        curved.easingType_ = LeanTweenType.animationCurve;

        Frames(15);
        Assert.InRange(curved.transform.localScale.x, 0.09f, 0.11f);
        Assert.InRange(linear.transform.localScale.x, 0.49f, 0.51f);
        Frames(8);
        // At 23 frames t is 0.767, 0.533 of the way from the middle key to the last, so the curve
        // gives 0.1 + 0.9 × 0.533 = 0.58.
        Assert.InRange(curved.transform.localScale.x, 0.55f, 0.61f);
        Frames(8);
        Assert.Equal(1, curved.transform.localScale.x);
    }
}
