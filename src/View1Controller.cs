/*
 * Start screen. Its button starts the Bluetooth LE interface and moves to view2, and Start logs
 * the UTF-8 bytes of a sample string.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Text;


public class View1Controller : BaseViewController {

    private string TextNum;
    public View2Controller view2Controller;

    public override void UpdateData(AutoComposer.Metadata param)
    {
        base.UpdateData(param);
    }
    // Use this for initialization
    public void Initialize()
    {
        // Both callbacks are empty, so neither success nor error changes this view.
        BluetoothLEHardwareInterface.Initialize(true, false, 
            () =>
        {
        }, 
        (error) =>
        {
        });
    }
    


    public void OnButton()
    {
        
        Initialize();
        // The switch happens at once and does not wait for the initialise callbacks.
        Singleton<AutoComposer.SceneManager>.Instance.SetView(AutoComposer.SceneType.view2, null);

    }
    void Start()
    {
        setTextNum(Convert.ToString(12), "s1");

    }

    public void setTextNum(string num, string text)
    {
        TextNum = text + num;

        Debug.Log("TEXT : "+ TextNum);

        // Start passes "12" and "s1", giving "s112", which encodes to exactly the four bytes
        // logged below; the string must encode to at least four bytes.
        byte[] bytes = Encoding.UTF8.GetBytes(TextNum);
        Debug.Log("TEXT1 : " + bytes[0]);
        Debug.Log("TEXT2 : " + bytes[1]);
        Debug.Log("TEXT3 : " + bytes[2]);
        Debug.Log("TEXT4 : " + bytes[3]);
    }

    public void GoARPlay()
    {
        // Loads the scene by name, so that name must match a scene in the build.
        UnityEngine.Application.LoadLevel("WebCamTextureMarkerLessARExample");
    }


    // Update is called once per frame
    void Update()
    {

    }
}
