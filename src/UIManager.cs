using UnityEngine;
using UnityEngine.EventSystems;
using AutoComposer;


/// <summary>
/// UIManager of the game.
/// </summary>
public class UIManager : Singleton<UIManager>
{
    /// <summary>
    /// Must be assigned in the inspector; SetView dereferences it without a null check.
    /// </summary>
    public MainScrollViewController mainViewController_ = null;
    [SerializeField]
    private UIControl uiControl_ = null;

    private int pixelDragThreshold_ = 0;

    /// <summary>
    /// UIControl awake.
    /// </summary>
    private void Awake()
    {
        // Find the root of UI
        GameObject rootObject = GameObject.Find("UIRoot");
        if (rootObject != null) {
            // Only reached when "UIRoot" exists; without it uiControl_ stays as serialized and
            // SetView may fail on a null reference.
            uiControl_ = rootObject.GetComponent<UIControl>();
            if (null == uiControl_) {
                Debug.LogError("Found not UIRoot");
            }
        }
    }

    private void Start()
    {
        // Converts half a centimetre to pixels: 0.5 * dpi / 2.54. At 320 dpi this gives 63 px.
        // Screen.dpi can be 0 on some devices, which makes the threshold 0.
        pixelDragThreshold_ = (int)(0.5f * Screen.dpi / 2.54f);     // 0.5cm

        EventSystem.current.pixelDragThreshold = pixelDragThreshold_;
        Debug.Log("pixelDragThreshold_ : " + pixelDragThreshold_);
    }

    /// <summary>
    /// Gets the pixel drag threshold.
    /// </summary>
    public int PixelDragThreshold { get { return pixelDragThreshold_; } }

    /// <summary>
    /// Generate the view.
    /// </summary>
    /// <param name="sceneType">View enum.</param>
    /// <param name="inputParam">Input parameter.</param>
    public BaseViewController SetView(SceneType sceneType, Metadata inputParam = null) 
    {
        // It will change the scene if it needs.
        switch (sceneType) {
        case SceneType.view1:
        case SceneType.view2:
        case SceneType.view3:
            {
                // Only the three listed view types load; any other value returns null without
                // touching the views.
                BaseViewController baseViewController = uiControl_.LoadView(sceneType);
                if (baseViewController != null) {
                    baseViewController.UpdateData(inputParam);

                    // The enum value is passed as the page index, so the enum order must match the
                    // scroll view's page order.
                    mainViewController_.SetView((int)sceneType);
                }
                return baseViewController;
            }
        default:
            break;
        }
        return null;
    }
}
