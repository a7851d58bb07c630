using UnityEngine;
using UnityEngine.UI;
using AutoComposer;

/// <summary>
/// One device in the scan list; its button opens the control view for that device.
/// </summary>
public class BluetoothScript : MonoBehaviour
{
    public Text nameText, addText;

    public void OnButton()
    {
        Singleton<AutoComposer.SceneManager>.Instance.SetView(SceneType.view3, new Metadata { { "nameText", nameText.text }, { "addText", addText.text } });
    }
}
