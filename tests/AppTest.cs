/*
 * Drives the app end to end through text commands: each test builds the scene with AppScene.Build,
 * lets five frames run, then feeds AppScene.Run lines such as "device", "tap Class Method args",
 * "wait seconds", "touch", "drag" and "release". It then checks the views, the main scroll
 * position, the Bluetooth peripherals the commands added and the captured console output. OpenScan
 * and Connect chain the shared setup: two devices in range, the title button, then the first list
 * item, each followed by a one-second wait so the delayed scan and connect have happened. Scroll
 * at 0, 0.5 and 1 marks the title, scan and control pages.
 */
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using AutoComposer;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The app through the scene that example/Host builds, driven by its commands.
/// </summary>
public class AppTest : SceneTest
{
    /// <summary>
    /// Runs after SceneTest has reset the engine, so every test gets a freshly built scene; the
    /// five frames let its start-up run before anything is read.
    /// </summary>
    public AppTest()
    {
        AppScene.Build();
        Frames(5);
    }

    static void Run(params string[] lines)
    {
        foreach (string line in lines)
        {
            AppScene.Run(line);
        }
    }

    /// <summary>
    /// Looks the component up at call time, so each call sees the scene as it is at that moment.
    /// </summary>
    static T Live<T>() where T : Object => (T)Object.FindObjectOfType(typeof(T));

    static float Scroll => Live<ScrollRect>().horizontalNormalizedPosition;

    /// <summary>
    /// Peripherals in the order the "device" commands added them, so after OpenScan 0 is Robot
    /// AA:01 and 1 is Lamp AA:02.
    /// </summary>
    static BluetoothLEHardwareInterface.Peripheral Device(int i) => BluetoothLEHardwareInterface.InRange[i];

    /// <summary>
    /// Joins every byte array written to the peripheral as ASCII, so each one-byte write shows up
    /// as one letter, in order.
    /// </summary>
    static string Written(int i) => string.Concat(Device(i).Written.Select(b => Encoding.ASCII.GetString(b)));

    static View2Controller OpenScan()
    {
        Run("device Robot AA:01", "device Lamp AA:02", "tap View1Controller OnButton", "wait 1");
        return Live<View2Controller>();
    }

    /// <summary>
    /// Taps the first list item, Robot, so Device(0) is the connected peripheral.
    /// </summary>
    static View3Controller Connect()
    {
        OpenScan();
        Run("tap BluetoothScript OnButton", "wait 1");
        return Live<View3Controller>();
    }

    [Fact]
    public void StartOpensTheTitleView()
    {
        Assert.Equal("view1Title", Live<View1Controller>().transform.parent.name);
        Assert.Equal(0, Scroll);
        Assert.Contains("TEXT : s112\nTEXT1 : 115\nTEXT2 : 49\nTEXT3 : 49\nTEXT4 : 50\n", Output);
        // 0.5 * 320 / 2.54 = 62.99, cut to 62.
        Assert.Equal(62, EventSystem.current.pixelDragThreshold);
        Assert.Null(Live<UIControl>().LoadView(SceneType.export));
    }

    [Fact]
    public void OnButtonInitializesShowsTheScanViewAndScansHalfASecondLater()
    {
        Run("tap View1Controller OnButton");
        Assert.Contains("BLE: Initialize central: True, peripheral: False", Output);
        // Right after the tap the page is still easing from the title toward the scan page, so the
        // position lies strictly between 0 and 0.5.
        Assert.InRange(Scroll, 0.01f, 0.49f);
        Run("wait 0.3");
        // Three tenths of a second in, the scan has not started; it starts within the next two
        // tenths, by which time the page has reached 0.5.
        Assert.DoesNotContain("Scan started", Output);
        Run("wait 0.2");
        Assert.Contains("Scan started", Output);
        Assert.Equal(0.5f, Scroll);
    }

    [Fact]
    public void ScanListsEachDeviceAndOnScanToggles()
    {
        Text button = OpenScan().TextScanButton;
        Transform list = Live<View2Controller>().PanelScrollContents;
        // Each list item shows one device's name and address, in the order the devices were added.
        Assert.Equal(new[] { "Robot AA:01", "Lamp AA:02" }, list.GetComponentsInChildren<BluetoothScript>().Select(b => b.nameText.text + " " + b.addText.text));
        Assert.Equal(("BlueTooth Stop Scan", Color.green), (button.text, button.color));
        Run("tap View2Controller OnScan");
        Assert.Equal(("BlueTooth Start Scan", Color.black), (button.text, button.color));
        // Stopping the scan keeps the list, and starting it again does not list the same devices a
        // second time.
        Assert.Equal(2, list.childCount);
        Run("tap View2Controller OnScan");
        Assert.Equal(("BlueTooth Stop Scan", 2), (button.text, list.childCount));
    }

    [Fact]
    public void ListItemOpensTheControlViewAndConnectsHalfASecondLater()
    {
        OpenScan();
        // #2 picks the second list item, Lamp.
        Run("tap BluetoothScript#2 OnButton");
        View3Controller view = Live<View3Controller>();
        Text button = view.OnConnectButtonText;
        Assert.Equal(("Lamp", "AA:02", "Connect"), (view.Name.text, view.Address.text, button.text));
        // Entering the control view writes two letters before any connection exists, and both are
        // logged as dropped.
        Assert.Contains("Write dropped, not connected: o\nBLE: Write dropped, not connected: e\n", Output);
        // Half a second later the connection is up, the loading page is hidden and the scroll has
        // reached the control page at 1.
        Run("wait 0.5");
        Assert.Equal(("Disconnect", Color.green), (button.text, button.color));
        Assert.False(view.Lodingpage.activeSelf);
        Assert.True(Device(1).Connected);
        Assert.Equal(1f, Scroll);
        // The open view is not entered again.
        Run("tap BluetoothScript#2 OnButton");
        Assert.Equal(("Disconnect", true), (button.text, Device(1).Connected));
    }

    [Fact]
    public void EachCommandSendsOneLetterToTheConnectedDevice()
    {
        View3Controller view = Connect();
        Run("tap View3Controller OnUpMotor");
        for (int i = 0; i < 6; i++)
        {
            Run("tap View3Controller OnDownMotor");
        }
        Assert.Equal("Speed : 0", view.MSText.text);
        foreach (int code in new[] { 0, 8, 9, 19, 20, 26, 27, -1 })
        {
            Run("tap View3Controller OnMotorControl " + code);
        }
        for (int i = 0; i < 5; i++)
        {
            Run("tap View3Controller OnUpButton 0");
        }
        Run("tap View3Controller OnDownButton 1", "tap View3Controller OnUpButton 1");
        Assert.Equal(("180", "45"), (view.sliderNum1.text, view.sliderNum2.text));
        // The 22 taps produce 16 letters and every write holds a single byte, so six of the taps
        // write nothing.
        Assert.Equal("nmlkjaipz17BCDEG", Written(0));
        Assert.All(Device(0).Written, bytes => Assert.Single(bytes));
    }

    [Fact]
    public void LayoutsShowTheirPanelsAndSetTheButtonColour()
    {
        View3Controller view = Connect();
        // Each layout is opened from the menu: the menu hides the layout panels and shows the
        // choice buttons, and picking a layout does the reverse.
        foreach (var (method, panel) in new[] { ("GoControll01", view.padGameObject), ("GoController02", view.joystickGameObject), ("GoController03", view.Right03), ("GoController04", view.Right04) })
        {
            Run("tap View3Controller GoMenuController");
            Assert.False(panel.activeSelf || view.SpeedController.activeSelf || view.Leftservopad.activeSelf);
            Assert.True(view.ControllerButton01.activeSelf && view.ControllerButton04.activeSelf);
            Run("tap View3Controller " + method);
            Assert.True(panel.activeSelf && view.SpeedController.activeSelf && view.Leftservopad.activeSelf);
            Assert.False(view.ControllerButton01.activeSelf || view.ControllerButton04.activeSelf);
        }
        // Each of the eight taps, menu and layout in turn, writes one letter, so the same pair
        // repeats four times.
        Assert.Equal("nononono", Written(0));
        Run("tap View3Controller OnPadController");
        Assert.Equal((true, false), (view.padGameObject.activeSelf, view.joystickGameObject.activeSelf));
        Run("tap View3Controller OnJoystickController");
        Assert.Equal((false, true), (view.padGameObject.activeSelf, view.joystickGameObject.activeSelf));
        Image image = view.buttonColor.GetComponent<Image>();
        Run("tap View3Controller OnBGChanged2");
        Assert.Equal(new Color(113 / 255f, 113 / 255f, 113 / 255f), image.color);
        Run("tap View3Controller OnBGChanged1");
        Assert.Equal(Color.white, image.color);
    }

    [Fact]
    public void OnConnectDisconnectsThenReconnects()
    {
        Text button = Connect().OnConnectButtonText;
        Run("tap View3Controller OnConnect");
        Assert.Equal(("Connect", Color.black, false), (button.text, button.color, Device(0).Connected));
        // Disconnecting sends the same two letters that were dropped when the view opened, this
        // time while the device is still connected.
        Assert.Equal("oe", Written(0));
        Run("tap View3Controller OnConnect");
        Assert.Equal(("Disconnect", true), (button.text, Device(0).Connected));
        // A connect that fails ends the attempt: the device is out of range, then back.
        BluetoothLEHardwareInterface.Peripheral robot = Device(0);
        Run("tap View3Controller OnConnect");
        BluetoothLEHardwareInterface.InRange.Remove(robot);
        Run("tap View3Controller OnConnect");
        BluetoothLEHardwareInterface.InRange.Add(robot);
        // The failed attempt left the button in its Connect state, so this tap connects rather
        // than disconnects.
        Run("tap View3Controller OnConnect");
        Assert.Equal(("Disconnect", true), (button.text, robot.Connected));
    }

    [Fact]
    public void BackFromTheControlViewDisconnectsAndScansAgain()
    {
        Connect();
        Transform list = Live<View2Controller>().PanelScrollContents;
        GameObject oldItem = list.GetChild(0).gameObject;
        Run("tap View3Controller OnUpButton 0", "tap View3Controller onButton", "wait 1");
        // After the one slider step, going back writes five more letters.
        Assert.Equal("BoAeoe", Written(0));
        Assert.False(Device(0).Connected);
        Assert.Equal(0.5f, Scroll);
        Assert.Equal(2, Regex.Matches(Output, "Scan started").Count);
        // The old list item is destroyed and the new scan lists both devices again, so the list is
        // rebuilt rather than added to.
        Assert.True(oldItem == null);
        Assert.Equal(2, list.childCount);
        // Entered again, the control view sends once for each slider step.
        Run("tap BluetoothScript OnButton", "wait 1", "tap View3Controller OnUpButton 0");
        Assert.Equal("BoAeoeB", Written(0));
    }

    [Fact]
    public void BackFromTheScanViewStopsAndReturnsToTheTitle()
    {
        View2Controller view = OpenScan();
        // Leaving the scan view stops the scan, shuts Bluetooth down and empties the list at once;
        // the move back to the title page completes within a second.
        Run("tap View2Controller OnButton");
        Assert.Equal(("BlueTooth Start Scan", 0), (view.TextScanButton.text, view.PanelScrollContents.childCount));
        Assert.Contains("BLE: Scan stopped\nBLE: DeInitialize\n", Output);
        Run("wait 1");
        Assert.Equal((0f, 0), (Scroll, Live<MainScrollViewController>().GetCurrentView()));
    }

    [Fact]
    public void AppCloseQuitsAndGoARPlayAsksForTheARScene()
    {
        Run("tap View1Controller GoARPlay");
        // GoARPlay asks for the AR scene by name, and the host records the request.
        Assert.Equal(new[] { "WebCamTextureMarkerLessARExample" }, EngineHost.LoadedScenes);
        Connect();
        Assert.False(EngineHost.QuitRequested);
        Run("tap View3Controller AppClose");
        Assert.True(EngineHost.QuitRequested);
    }

    [Fact]
    public void JoystickGivesClampedAxesAndMovesThePad()
    {
        Connect();
        Joystick stick = Live<Joystick>();
        var pad = (RectTransform)stick.transform.GetChild(0);
        // The pad sits at 100 times the axis values: a touch that reads 0.5 each way puts it at
        // (50, 50), and a drag far outside clamps the axes to (1, -1) and stops the pad at (100,
        // -100).
        Run("touch -50 150");
        Assert.Equal((0.5f, 0.5f, new Vector2(50, 50)), (stick.Horizontal(), stick.Vertical(), pad.anchoredPosition));
        Run("drag 500 -500");
        Assert.Equal((1f, -1f, new Vector2(100, -100)), (stick.Horizontal(), stick.Vertical(), pad.anchoredPosition));
        // A nonzero Horizontal input axis takes the place of the stick's own horizontal value,
        // both while dragging and after release; the vertical value still follows the stick.
        EngineHost.Axes["Horizontal"] = 0.25f;
        Run("drag -100 150");
        Assert.Equal((0.25f, 0.5f), (stick.Horizontal(), stick.Vertical()));
        Run("release");
        // Releasing returns the pad to the centre and the stick's vertical value to 0.
        Assert.Equal((0.25f, 0f, Vector2.zero), (stick.Horizontal(), stick.Vertical(), pad.anchoredPosition));
    }

    [Fact]
    public void PagingLaysOutThePanelsAndEasesToAStop()
    {
        MainScrollViewController paging = Live<MainScrollViewController>();
        // Three 1000 by 600 pages laid end to end at x 0, 1000 and 2000 make content 3000 wide,
        // and their stops 0, 0.5 and 1 are each page's x divided by 2000, the last page's x.
        var pages = new[] { "Page1", "Page2", "Page3" }.Select(n => (RectTransform)GameObject.Find(n).transform).ToList();
        Assert.Equal(new[] { 0f, 1000f, 2000f }, pages.Select(p => p.anchoredPosition.x));
        Assert.All(pages, p => Assert.Equal((new Vector2(1000, 600), new Vector2(0, 0.5f)), (p.sizeDelta, p.pivot)));
        Assert.Equal(3000, paging.mainScrollView_.content.sizeDelta.x);
        Assert.Equal(new[] { 0f, 0.5f, 1f }, paging.viewNormalizedValueList);
        Assert.Equal(3, paging.GetViewCount());
        paging.SetView(2);
        // After seven frames the scroll is about midway to page 2; by seventeen it has eased onto
        // exactly 1 and the current view index reads 2.
        Frames(7);
        Assert.InRange(Scroll, 0.3f, 0.7f);
        Frames(10);
        Assert.Equal((1f, 2), (Scroll, paging.GetCurrentView()));
    }
}
