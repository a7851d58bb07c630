/*
 * Builds the app's scene and view objects in code, then drives the running app with text commands.
 * Build sets private serialized fields by reflection, keeps the three view prefabs and the list
 * item under an inactive holder, and registers the views under their Resources paths. Program
 * calls Build once, then runs five frames so AppStart can open view 1. Run parses one command
 * line. It can add a simulated peripheral, call a public method on a live component found by type
 * name, feed pointer events to the first live Joystick, wait a number of frames, or print the live
 * Texts, Sliders and scroll position.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using AutoComposer;

/// <summary>
/// The app's scene as the Unity editor would have saved it, and the commands that stand in for the user's taps.
/// </summary>
public static class AppScene
{
    /// <summary>
    /// Builds the scene, the three view prefabs at their Resources paths and the list item prefab.
    /// </summary>
    public static void Build()
    {
        Screen.dpi = 320;
        // The bundle URL below is built from this path, so the path has to be set first.
        Application.dataPath = "/data/app/AutoComposer.apk";
        // The packaged manifest; it names no bundles, so the views come from Resources.
        var manifest = new AssetBundleManifest(new Dictionary<string, (string[], Hash128)>()) { name = "AssetBundleManifest" };
        // Registers the bundle under the app's packaged asset URL, so a request for exactly this
        // URL finds the manifest that names no bundles.
        EngineHost.Urls["jar:file://" + Application.dataPath + "!/assets/Android/Android"] = new AssetBundle(manifest);

        // Canvas, CanvasScaler and UIControl are added together with the object, so the
        // GetComponent calls that follow find them.
        var root = new GameObject("UIRoot", typeof(RectTransform), typeof(Canvas), typeof(CanvasScaler), typeof(UIControl));
        var control = root.GetComponent<UIControl>();
        // Set looks up a private instance field by its exact name; a misspelled name makes
        // GetField return null, and SetValue then throws a NullReferenceException.
        Set(control, "canvas_", root.GetComponent<Canvas>());
        Set(control, "canvasScaler_", root.GetComponent<CanvasScaler>());
        GameObject scroll = Ui(root.transform, "MainScrollView");
        ((RectTransform)scroll.transform).sizeDelta = new Vector2(1000, 600);
        var content = (RectTransform)Ui(scroll.transform, "Content").transform;
        // Show later finds this ScrollRect with FindObjectOfType to print its horizontal position;
        // Build creates no other ScrollRect.
        scroll.AddComponent<ScrollRect>().content = content;
        var paging = scroll.AddComponent<MainScrollViewController>();
        var pages = new List<RectTransform>();
        // Each pass makes the next page under Content and, inside that page, an object stored in
        // the UIControl field of the same name. The first pass gives Page1 holding view1Title, and
        // the third gives Page3 holding view3Connection. Page order follows this array.
        foreach (string parent in new[] { "view1Title", "view2Selected", "view3Connection" })
        {
            GameObject page = Ui(content, "Page" + (pages.Count + 1));
            pages.Add((RectTransform)page.transform);
            Set(control, parent, Ui(page.transform, parent));
        }
        // Set after the loop, so the controller gets the finished list of all three pages.
        Set(paging, "contentTransform", content);
        Set(paging, "childPanelList", pages);
        new GameObject("UIManager", typeof(UIManager)).GetComponent<UIManager>().mainViewController_ = paging;
        // Pointer builds its event data from EventSystem.current.
        new GameObject("EventSystem", typeof(EventSystem));
        // Created last. Its Start waits one frame and then asks the scene manager for view 1,
        // which happens during the five frames Program.Main runs after Build.
        new GameObject("AppStart", typeof(AppStart));

        // Prefabs live under an inactive holder: no Awake or Start, and Find does not see them.
        var holder = new GameObject("Prefabs");
        holder.SetActive(false);

        GameObject first = Ui(holder.transform, "PanelFirst");
        first.AddComponent<View1Controller>();
        Label(first.transform, "Title", "AutoComposer");
        Label(first.transform, "StartButton", "Start");

        GameObject item = Ui(holder.transform, "BluetoothItem");
        // BluetoothScript.OnButton sends the text of nameText and addText as view 3's metadata, so
        // both fields must point at these children.
        var itemScript = item.AddComponent<BluetoothScript>();
        itemScript.nameText = Label(item.transform, "Name", "");
        itemScript.addText = Label(item.transform, "Address", "");

        GameObject scan = Ui(holder.transform, "PanelScanList");
        var view2 = scan.AddComponent<View2Controller>();
        // PanelScrollContents sits inside PanelTypeSelection, not directly under the panel.
        view2.PanelTypeSelection = Ui(scan.transform, "PanelTypeSelection").transform;
        view2.PanelScrollContents = Ui(view2.PanelTypeSelection, "PanelScrollContents").transform;
        view2.PanelCentralNordic = Ui(scan.transform, "PanelCentralNordic").AddComponent<CentralNordicScript>();
        view2.TextScanButton = Label(scan.transform, "TextScanButton", "BlueTooth Start Scan");
        // This is the list item built above, so it must exist before this assignment.
        view2.BlueToothListObject = item;

        // The spelling PanelContoller is also used for the Resources key at the end of Build;
        // change both or neither.
        GameObject panel = Ui(holder.transform, "PanelContoller");
        Transform p = panel.transform;
        var view3 = panel.AddComponent<View3Controller>();
        view3.Name = Label(p, "Name", "");
        view3.Address = Label(p, "Address", "");
        view3.OnConnectButtonText = Label(p, "ConnectButton", "Connect");
        view3.buttonColor = Ui(p, "ButtonColor");
        view3.buttonColor.AddComponent<Image>();
        view3.SpeedController = Ui(p, "SpeedController");
        view3.MSText = Label(view3.SpeedController.transform, "MSText", "Speed : 5");
        view3.Leftservopad = Ui(p, "Leftservopad");
        view3.slider1 = Ui(view3.Leftservopad.transform, "Slider1").AddComponent<Slider>();
        view3.slider2 = Ui(view3.Leftservopad.transform, "Slider2").AddComponent<Slider>();
        view3.sliderNum1 = Label(view3.Leftservopad.transform, "SliderNum1", "0");
        view3.sliderNum2 = Label(view3.Leftservopad.transform, "SliderNum2", "0");
        view3.padGameObject = Ui(p, "PadPanel");
        view3.joystickGameObject = Ui(p, "JoystickPanel");
        // The background is 200 by 200 with its pivot at the bottom right, and Pointer measures
        // from that pivot, so a touch at -100 100 lands at the background's centre.
        GameObject background = Ui(view3.joystickGameObject.transform, "JoystickBackground");
        var backgroundRect = (RectTransform)background.transform;
        backgroundRect.sizeDelta = new Vector2(200, 200);
        backgroundRect.pivot = new Vector2(1, 0);
        background.AddComponent<Image>();
        Ui(background.transform, "JoystickPad").AddComponent<Image>();
        background.AddComponent<Joystick>().HighPass = new Sprite();
        view3.Right03 = Ui(p, "Right03");
        view3.Right04 = Ui(p, "Right04");
        // When a text is given, Ui adds a black Text, so these buttons show their captions.
        view3.ControllerButton01 = Ui(p, "ControllerButton01", "Controller 1");
        view3.ControllerButton02 = Ui(p, "ControllerButton02", "Controller 2");
        view3.ControllerButton03 = Ui(p, "ControllerButton03", "Controller 3");
        view3.ControllerButton04 = Ui(p, "ControllerButton04", "Controller 4");
        view3.Lodingpage = Ui(p, "Lodingpage", "Loading...");
        // Saved with the joystick layout on (as GoController02 leaves it).
        foreach (GameObject hidden in new[] { view3.padGameObject, view3.Right03, view3.Right04, view3.ControllerButton01, view3.ControllerButton02, view3.ControllerButton03, view3.ControllerButton04 })
        {
            // SpeedController, Leftservopad, JoystickPanel, ButtonColor and Lodingpage stay active
            // because they are not in this list.
            hidden.SetActive(false);
        }

        // Each key comes from FilePathDefinition.GetViewUiUrl with the prefab's own name, and each
        // value is the inactive object under the holder.
        EngineHost.Resources[FilePathDefinition.GetViewUiUrl("PanelFirst")] = first;
        EngineHost.Resources[FilePathDefinition.GetViewUiUrl("PanelScanList")] = scan;
        EngineHost.Resources[FilePathDefinition.GetViewUiUrl("PanelContoller")] = panel;
    }

    /// <summary>
    /// Runs the engine loop count times; a count of zero or less runs no frames.
    /// </summary>
    public static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            EngineHost.Frame();
        }
    }

    /// <summary>
    /// Runs one command (device, tap, touch, drag, release, wait, show); a few frames follow each action.
    /// </summary>
    public static void Run(string line)
    {
        // Empty entries are dropped, so extra spaces don't shift the words. A blank line yields no
        // words, so FirstOrDefault gives null and Run returns without running frames.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (words.FirstOrDefault())
        {
            case null:
                return;
            case "device":
                // The form is device NAME ADDRESS; with fewer words the index throws an
                // IndexOutOfRangeException, which Run does not catch.
                BluetoothLEHardwareInterface.AddPeripheral(words[1], words[2]);
                break;
            case "tap":
                // The form is tap TARGET METHOD [ARG]; words past the fourth are ignored.
                Tap(words[1], words[2], words.Length > 3 ? words[3] : null);
                break;
            case "touch":
            case "drag":
            case "release":
                Pointer(words);
                break;
            case "wait":
                // Seconds are multiplied by 30 and rounded, with halves going to the even number:
                // wait 0.5 runs 15 frames, and wait 1.25 gives 37.5 and runs 38. Wait and show
                // return before the three trailing frames.
                Frames((int)Math.Round(float.Parse(words[1], CultureInfo.InvariantCulture) * 30));
                return;
            case "show":
                Show();
                return;
            default:
                Console.WriteLine("unknown command: " + line);
                return;
        }
        // Three frames follow each device, tap or pointer command, so callbacks queued for a later
        // frame, such as the Bluetooth ones, run before the next line is read.
        Frames(3);
    }

    // TYPE#N is the Nth live component of that type, counting from 1.
    static void Tap(string target, string methodName, string arg)
    {
        // Button#2 splits into Button and 2 and skips one match; with no '#', nothing is skipped.
        // Matching uses the short type name, without its namespace.
        string[] parts = target.Split('#');
        // A number of 0 or less gives a skip of -1 or below, which Skip treats as none, so the
        // first match is used.
        int skip = parts.Length > 1 ? int.Parse(parts[1]) - 1 : 0;
        Component component = EngineHost.LiveComponents.Where(c => c.GetType().Name == parts[0]).Skip(skip).FirstOrDefault();
        // The first public method with that name is taken if it has no parameters, or one
        // parameter when an argument is given; overloads with the same parameter count are not
        // told apart.
        MethodInfo method = component?.GetType().GetMethods().FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == (arg == null ? 0 : 1));
        if (method == null)
        {
            Console.WriteLine("no live " + target + " with " + methodName);
            return;
        }
        // The argument is parsed as an int only for an int parameter, and a non-number then throws
        // a FormatException; a parameter of any other type gets the raw string.
        object[] args = arg == null ? null : new object[] { method.GetParameters()[0].ParameterType == typeof(int) ? int.Parse(arg) : arg };
        try
        {
            object result = method.Invoke(component, args);
            // A returned value is printed with invariant formatting; a null result prints an empty
            // line.
            if (method.ReturnType != typeof(void))
            {
                Console.WriteLine(Convert.ToString(result, CultureInfo.InvariantCulture));
            }
        }
        catch (TargetInvocationException e)
        {
            // As with a Button's OnClick, the exception is logged and the app goes on.
            Debug.LogException(e.InnerException);
        }
    }

    // X and Y are pixels from the joystick background's pivot.
    static void Pointer(string[] words)
    {
        var joystick = (Joystick)EngineHost.LiveComponents.FirstOrDefault(c => c is Joystick);
        if (joystick == null)
        {
            Console.WriteLine("no live Joystick");
            return;
        }
        var data = new PointerEventData(EventSystem.current);
        // touch X Y and drag X Y carry coordinates; without them, the event keeps the position it
        // was created with.
        if (words.Length > 2)
        {
            data.position = (Vector2)joystick.transform.position + new Vector2(float.Parse(words[1], CultureInfo.InvariantCulture), float.Parse(words[2], CultureInfo.InvariantCulture));
        }
        switch (words[0])
        {
            case "touch":
                joystick.OnPointerDown(data);
                break;
            case "drag":
                joystick.OnDrag(data);
                break;
            // release, and any other word, lifts the pointer.
            default:
                joystick.OnPointerUp(data);
                break;
        }
    }

    static void Show()
    {
        // Prints each live Text as parent/name: "text" colour; a Text with no parent starts with a
        // bare slash.
        foreach (Text text in EngineHost.LiveComponents.OfType<Text>())
        {
            Console.WriteLine(text.transform.parent?.name + "/" + text.name + ": \"" + text.text + "\" " + text.color);
        }
        foreach (Slider slider in EngineHost.LiveComponents.OfType<Slider>())
        {
            Console.WriteLine(slider.name + ": " + slider.value);
        }
        // Casts the first ScrollRect found; Build makes exactly one, on MainScrollView.
        Console.WriteLine("scroll: " + ((ScrollRect)UnityEngine.Object.FindObjectOfType(typeof(ScrollRect))).horizontalNormalizedPosition);
    }

    // A UI object under parent, with a Text when text is given.
    static GameObject Ui(Transform parent, string name, string text = null)
    {
        // Every UI object gets a RectTransform, which the casts to RectTransform in Build rely on.
        var gameObject = new GameObject(name, typeof(RectTransform));
        gameObject.transform.SetParent(parent);
        if (text != null)
        {
            Text label = gameObject.AddComponent<Text>();
            label.text = text;
            label.color = Color.black;
        }
        return gameObject;
    }

    /// <summary>
    /// Returns the Text that Ui adds; any non-null text, even an empty one, makes Ui add it.
    /// </summary>
    static Text Label(Transform parent, string name, string text) => Ui(parent, name, text).GetComponent<Text>();

    // A private [SerializeField] field, set as the editor would.
    static void Set(object target, string field, object value) =>
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
}
