/*
 * Say turns a line into a UnityEvent that prints the line stamped with the time it fires; every
 * finish, timeout and set-done event here uses it. Grouped nests each set member's tween under its
 * own TweenGroup object, and the tween animates that group object. Main configures three
 * standalone tweens and the intro set, then drives EngineHost.Frame and samples the animated
 * values.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

// A few tween components and a group controller with one named group set, as the Unity editor would
// have saved them; runs 2.7 seconds of frames and prints the values and the set's steps.
public static class Program
{
    // Private [SerializeField] fields are set by reflection, as the editor would.
    static void Set(object target, string field, object value) =>
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);

    /// <summary>
    /// Time.time is read inside the listener, so the stamp shows when the event fires, not when it
    /// was built.
    /// </summary>
    static UnityEvent Say(string line)
    {
        var e = new UnityEvent();
        e.AddListener(() => Console.WriteLine($"{Time.time:F2}s  {line}"));
        return e;
    }

    // A TweenGroup under the controller holding one tween, which animates the group's object.
    static T Grouped<T>(Transform controller, string name, float duration) where T : TweenBase
    {
        // The group carries the Image, so Tint's colour tween has a Graphic to change.
        var group = new GameObject(name, typeof(RectTransform), typeof(Image));
        group.transform.SetParent(controller);
        var tween = new GameObject(name + " tween", typeof(RectTransform)).AddComponent<T>();
        // The tween's parent is the group; the set-building loop in Main finds each TweenGroup
        // through it.
        tween.transform.SetParent(group.transform);
        tween.finishEvent_ = Say($"set intro: {name} ({typeof(T).Name}) done");
        Set(group.AddComponent<TweenGroup>(), "duration_", duration);
        return tween;
    }

    public static void Main()
    {
        var ship = new GameObject("Ship").AddComponent<TweenMove>();
        ship.to_ = new Vector3(4, 0, 0);
        ship.duration_ = 2;
        ship.finishEvent_ = Say("Ship (TweenMove) done");

        var panel = new GameObject("Panel", typeof(RectTransform), typeof(Image)).AddComponent<TweenAlphaUGUI>();
        panel.GetComponent<Image>().color = new Color(1, 1, 1, 0);
        // Panel's Image starts fully transparent, and its delay_ is 0.5 seconds.
        panel.delay_ = 0.5f;
        panel.finishEvent_ = Say("Panel (TweenAlphaUGUI) done");

        var logo = new GameObject("Logo").AddComponent<TweenScale>();
        logo.to_ = Vector3.one;
        logo.easingType_ = LeanTweenType.animationCurve;
        logo.animationCurve_ = new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.5f, 0.1f), new Keyframe(1, 1));
        logo.finishEvent_ = Say("Logo (TweenScale, curve) done");

        Transform root = new GameObject("Controller").transform;
        var spin = Grouped<TweenRotate>(root, "Spin", 0);
        spin.to_ = new Vector3(0, 0, 90);
        var slide = Grouped<TweenMove>(root, "Slide", 1);
        slide.isLocal_ = true;
        slide.to_ = new Vector3(0, 2, 0);
        slide.duration_ = 0.8f;
        var tint = Grouped<TweenColorUGUI>(root, "Tint", 0.6f);
        tint.to_ = new Color(1, 0, 0);
        tint.duration_ = 0.5f;

        var set = new TweenGroupSet { name_ = "intro", isAutoPlay_ = true, groupFinishAction_ = Say("set intro: finished"),
            timeoutDuration_ = 2.5f, groupTimeoutAction_ = Say("set intro: timeout") };
        foreach (var tween in new TweenBase[] { spin, slide, tint })
        {
            var group = tween.transform.parent.GetComponent<TweenGroup>();
            // Only Spin has isSequence_ false; Slide and Tint have it true.
            set.groupList_.Add(new TweenGroupElement { groupObject_ = group, isSequence_ = tween != spin });
        }
        var controller = root.gameObject.AddComponent<TweenGroupController>();
        // Both controller fields are set by reflection before the first frame runs.
        Set(controller, "useTweenGroupSet_", true);
        Set(controller, "tweenGroupSet_", new List<TweenGroupSet> { set });

        Console.WriteLine("Set intro: Spin at once; Slide, then Tint after Slide's group Duration (1 s).");
        // 81 frames make 2.7 seconds at a thirtieth of a second each, and every sixth frame
        // prints: frames 6, 12 … 78, 13 lines in all.
        for (int frame = 1; frame <= 81; frame++)
        {
            EngineHost.Frame();
            if (frame % 6 == 0)
            {
                // Child order follows the Grouped calls (0 Spin, 1 Slide, 2 Tint), and values are
                // read from these group objects, which their tweens animate.
                Console.WriteLine($"{Time.time:F2}s  Ship x {ship.transform.position.x:F2}  Panel alpha {panel.GetComponent<Image>().color.a:F2}"
                    + $"  Logo scale {logo.transform.localScale.x:F2}  Spin z {root.GetChild(0).eulerAngles.z:F1}"
                    + $"  Slide y {root.GetChild(1).localPosition.y:F2}  Tint green {root.GetChild(2).GetComponent<Image>().color.g:F2}");
            }
        }
    }
}
