/*
 * Control screen for one peripheral. UpdateData takes its name and address, rewires both sliders,
 * resets the controls and connects half a second later; the Address label's text is the address
 * every connect and disconnect call uses. Controls send one UTF-8 character each through SendBytes
 * to the service and characteristic stored by the connection callback: j to o for speed 0 to 5, a
 * to i, p to z and 1 to 7 for motor codes 0 to 26, and A to E and F to J for the sliders' steps 0
 * to 4. The Go methods choose which panels are visible.
 */
using System;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class View3Controller : BaseViewController {

    /// <summary>
    /// _connectedID, _serviceUUID and _writeCharacteristicUUID are filled by the connection
    /// callback in OnConnect and are the target of every write.
    /// </summary>
    private string _connectedID;
    private bool _connecting;
    private float _subscribingTimeout;
    private bool _readFound;
    private bool _writeFound;
    private string _serviceUUID = string.Empty;
    private string _readCharacteristicUUID = string.Empty;
    private string _writeCharacteristicUUID = string.Empty;

    public Text Name;
    public Text Address;
    public Slider slider1;
    public Slider slider2;
    public Text sliderNum1;
    public Text sliderNum2;

    public Text MSText;
    /// <summary>
    /// The current speed step; OnUpMotor and OnDownMotor keep it within 0 to 5.
    /// </summary>
    int msCount;
    private string motorNum;
    private string motorTextNum;
    private string motorText = "m1";

    private string motorSP_Num;
    private string motorSP_TextNum;
    private string motorSP_Text = "m2";
    public GameObject buttonColor;

    public Text OnConnectButtonText;
    private string NameText;
    private string AddText;

    public GameObject padGameObject;
    public GameObject joystickGameObject;

    public GameObject Leftservopad;
    public GameObject SpeedController;
    public GameObject Right03;
    public GameObject Right04;

    public GameObject ControllerButton01;
    public GameObject ControllerButton02;
    public GameObject ControllerButton03;
    public GameObject ControllerButton04;
    public GameObject Lodingpage;

    private string num;
    private string text;
    private string TextNum;

    private byte[] fixData;

    public InputField Send;
    private bool _connected;


    private bool Connected
    {
        get
        {
            return _connected;
        }
        // Setting true shows Disconnect, clears _connecting and hides the loading page; setting
        // false shows Connect and clears _connectedID but leaves _connecting and the loading page
        // as they are.
        set
        {
            
            _connected = value;

            
            if (_connected)
            {
                OnConnectButtonText.text = "Disconnect";
                OnConnectButtonText.color = Color.green;
                _connecting = false;
                Lodingpage.SetActive(false);
            }
            else
            {
                OnConnectButtonText.text = "Connect";
                OnConnectButtonText.color = Color.black;
                _connectedID = null;
            }
        }

    }

    public override void UpdateData(AutoComposer.Metadata param)
    {
        // Resets the button and the stored ID before the new peripheral's values arrive.
        Connected = false;

        // param must hold strings under "nameText" and "addText"; a null param or a missing key
        // throws.
        NameText = (string)param["nameText"];
        AddText = (string)param["addText"];

        // The listeners of an earlier entry are removed first, so each slider change sends once.
        slider1.onValueChanged.RemoveAllListeners();
        slider1.onValueChanged.AddListener((float data) =>
        {
            ValueChangeCheck1();
        });

        slider2.onValueChanged.RemoveAllListeners();
        slider2.onValueChanged.AddListener((float data) =>
        {
            ValueChangeCheck2();
        });
        Name.text = NameText;
        // OnConnect and disconnect read the address back from this label, so it must hold the
        // peripheral's address.
        Address.text = AddText;

        // Invoke finds startTimer by name, so the connection starts half a second after the view
        // opens.
        Invoke("startTimer", 0.5f);

        // Resets to speed 5, motor code 4 and both sliders at 0, which sends o, then A and F if
        // the sliders were elsewhere, then e.
        setAMI2Value(5, 4, 0, 0);

        base.UpdateData(param);
    }

    public void setAMI2Value(int speed, int motor, int servo1, int servo2)
    {
        msCount = speed;
        MSText.text = "Speed : " + Convert.ToString(msCount);
        setMotorSpeed(msCount);
        // Setting Slider.value raises onValueChanged only when the value changes, so a slider
        // already at the target sends nothing.
        slider1.value = servo1;
        slider2.value = servo2;
        OnMotorControl(motor);
        
    }
    public void startTimer()
    {
        OnConnect();
    }
    
    public void OnUpButton(int number)
    {
        // 0 steps slider1 and any other number steps slider2. Slider.value is clamped to the
        // slider's own range, so the 180 limit here applies only if the slider allows that much.
        if(number == 0)
        {
            if (slider1.value < 180)
            {
                slider1.value = slider1.value + 1;
            }

        }else
        {
            if (slider2.value < 180)
            {
                slider2.value = slider2.value + 1;
            }
        }       
    }

    public void OnDownButton(int number)
    {
        if (number == 0)
        {

            if (slider1.value > 0)
            {
                slider1.value = slider1.value - 1;
            }


        }
        else
        {

            if (slider2.value > 0)
            {
                slider2.value = slider2.value - 1;
            }
        }
    }

    public void OnUpMotor()
    {
        if (msCount < 5)
        {
            msCount = msCount + 1;
            setMotorSpeed(msCount);
        }
    }
    public void OnDownMotor()
    {
        if (msCount > 0)
        {
            msCount = msCount - 1;
            setMotorSpeed(msCount);
        }
    }
    public void setMotorSpeed(int num)
    {
        // Speed steps 0 to 5 map to j to o; any other number sends nothing but still shows on the
        // label.
        switch (num)
        {
            case 0:
                setTextNum("j");
                break;
            case 1:
                setTextNum("k");
                break;
            case 2:
                setTextNum("l");
                break;
            case 3:
                setTextNum("m");
                break;
            case 4:
                setTextNum("n");
                break;
            case 5:
                setTextNum("o");
                break;
        }
        MSText.text = "Speed : " + Convert.ToString(num);
    }
    public void OnBGChanged1()
    {
        Debug.Log("OnBGChanged1");
        // buttonColor must carry an Image component; this sets it to opaque white, and
        // OnBGChanged2 sets it to opaque grey.
        Color newColor = new Color32(255, 255, 255, 255);
        buttonColor.GetComponent<Image>().color = newColor;
    }

    public void OnBGChanged2()
    {
        Debug.Log("OnBGChanged2");
        Color newColor = new Color32(113, 113, 113, 255);
        buttonColor.GetComponent<Image>().color = newColor;
    }

    public void OnMotorControl(int num)
    {
        // Codes 0 to 8 map to a to i, 9 to 19 to p to z, and 20 to 26 to 1 to 7; other codes send
        // nothing.
        switch (num)
        {
            case 0:
                setTextNum("a");
                break;
            case 1:
                setTextNum("b");
                break;
            case 2:
                setTextNum("c");
                break;
            case 3:
                setTextNum("d");
                break;
            case 4:
                setTextNum("e");
                break;
            case 5:
                setTextNum("f");
                break;
            case 6:
                setTextNum("g");
                break;
            case 7:
                setTextNum("h");
                break;
            case 8:
                setTextNum("i");
                break;
            case 9:
                setTextNum("p");
                break;
            case 10:
                setTextNum("q");
                break;
            case 11:
                setTextNum("r");
                break;
            case 12:
                setTextNum("s");
                break;
            case 13:
                setTextNum("t");
                break;
            case 14:
                setTextNum("u");
                break;
            case 15:
                setTextNum("v");
                break;
            case 16:
                setTextNum("w");
                break;
            case 17:
                setTextNum("x");
                break;
            case 18:
                setTextNum("y");
                break;
            case 19:
                setTextNum("z");
                break;
            case 20:
                setTextNum("1");
                break;
            case 21:
                setTextNum("2");
                break;
            case 22:
                setTextNum("3");
                break;
            case 23:
                setTextNum("4");
                break;
            case 24:
                setTextNum("5");
                break;
            case 25:
                setTextNum("6");
                break;
            case 26:
                setTextNum("7");
                break;
        }

        Debug.Log(motorSP_Num);
    }

    public void ValueChangeCheck1()
    {
        // Convert.ToInt32 rounds to the nearest integer, so a value of 1.6 counts as step 2 and
        // sends C; only steps 0 to 4 send and relabel.
        int S_Num = Convert.ToInt32(slider1.value);
        switch (S_Num)
        {
            case 0:
                setTextNum("A");
                sliderNum1.text = "0";
                break;
            case 1:
                setTextNum("B");
                sliderNum1.text = "45";
                break;
            case 2:
                setTextNum("C");
                sliderNum1.text = "90";
                break;
            case 3:
                setTextNum("D");
                sliderNum1.text = "135";
                break;
            case 4:
                setTextNum("E");
                sliderNum1.text = "180";
                break;

        }

    }

    public void ValueChangeCheck2()
    {
        // Same mapping for the second slider: steps 0 to 4 send F to J and set the label from 0 to
        // 180 in steps of 45.
        int S_Num = Convert.ToInt32(slider2.value);
        switch (S_Num)
        {
            case 0:
                setTextNum("F");
                sliderNum2.text = "0";
                break;
            case 1:
                setTextNum("G");
                sliderNum2.text = "45";
                break;
            case 2:
                setTextNum("H");
                sliderNum2.text = "90";
                break;
            case 3:
                setTextNum("I");
                sliderNum2.text = "135";
                break;
            case 4:
                setTextNum("J");
                sliderNum2.text = "180";
                break;

        }
    }
    public void setTextNum(string value)
    {
        // Every value passed here is one ASCII character, so each write carries a single byte.
        SendBytes(Encoding.UTF8.GetBytes(value));
    }
    
    private void disconnect(System.Action<string> action)
    {
        // The controls are reset first, so the reset characters are issued before the peripheral
        // is released.
        setAMI2Value(5, 4, 0, 0);
        BluetoothLEHardwareInterface.DisconnectPeripheral(Address.text, action);
    }
    /// <summary>
    /// _connecting blocks repeated connect attempts until the connection callback sets Connected
    /// or the disconnect callback comes; both clear it.
    /// </summary>
    public void OnConnect()
    {
        if (_connecting == false)
        {
            // With a connection up, the same button disconnects; the callback only marks the state
            // as disconnected.
            if (Connected)
            {
                disconnect((Address) =>
                {
                    Connected = false;
                    
                });
            }
            else
            {
                // The found flags are cleared so they become true again only from this attempt's
                // characteristic callback.
                _readFound = false;
                _writeFound = false;

                BluetoothLEHardwareInterface.ConnectToPeripheral(Address.text, (address) =>
                {
                }, (address, serviceUUID) =>
                {
                },
                (address, serviceUUID, characteristicUUID) =>
                {
                    // Each call overwrites the stored IDs, so if it runs more than once, the last
                    // characteristic reported is used for both reading and writing.
                    _connectedID = address;
                    _serviceUUID = serviceUUID;


                    Connected = true;

                    BluetoothLEHardwareInterface.Log(string.Format("data lengthgggggggggggggggdddddddddddddd: {0}", characteristicUUID));
                    BluetoothLEHardwareInterface.Log(string.Format("data lengthgggggggggggggggdddddddddddddd:: {0}", characteristicUUID));
                    BluetoothLEHardwareInterface.Log(string.Format("data lengthgggggggggggggggdddddddddddddd:: {0}", characteristicUUID));
                    BluetoothLEHardwareInterface.Log(string.Format("data lengthgggggggggggggggdddddddddddddd:: {0}", characteristicUUID));

                    _readFound = true;
                    _writeFound = true;
                    _readCharacteristicUUID = characteristicUUID;
                    _writeCharacteristicUUID = characteristicUUID;
                }, (disconnectAddress) =>
                {
                    // A disconnect at any time clears both flags, which also sets the button back
                    // to Connect.
                    _connecting = false;
                    Connected = false;
                });
                _connecting = true;
            }

        }
    }


    

    private void SendByte(byte value)
    {
        // Wraps one byte in an array and writes it the same way as SendBytes.
        byte[] data = new byte[] { value };
        BluetoothLEHardwareInterface.WriteCharacteristic(_connectedID, _serviceUUID, _writeCharacteristicUUID, data, data.Length, true, (characteristicUUID) =>
        {
            BluetoothLEHardwareInterface.Log("Write Succeeded");
        });

    }

    public void SendBytes(byte[] data)

    {

        // Writes to the IDs stored by the connection callback; the completion callback only logs.
        BluetoothLEHardwareInterface.WriteCharacteristic(_connectedID, _serviceUUID, _writeCharacteristicUUID, data, data.Length, true, (characteristicUUID) =>

        {

            BluetoothLEHardwareInterface.Log("Write Succeeded");

        });

    }

    public void OnPadController()
    {
        // The pad and joystick panels are shown one at a time.
        padGameObject.SetActive(true);
        joystickGameObject.SetActive(false);
    }

    public void OnJoystickController()
    {
        padGameObject.SetActive(false);
        joystickGameObject.SetActive(true);
    }

    public void GoMenuController()
    {
        // Hides every control panel and shows the four selection buttons, the reverse of the Go
        // controller methods.
        SpeedController.SetActive(false);
        Right03.SetActive(false);
        Right04.SetActive(false);

        Leftservopad.SetActive(false);
        padGameObject.SetActive(false);
        joystickGameObject.SetActive(false);

        ControllerButton01.SetActive(true);
        ControllerButton02.SetActive(true);
        ControllerButton03.SetActive(true);
        ControllerButton04.SetActive(true);

    }

    public void GoControll01()
    {
        // Down then up re-sends the speed: from 5 it sends n, then o, and stays at 5, but from 0
        // the down step does nothing and the up step moves to 1, sending k.
        OnDownMotor();
        OnUpMotor();

        // Each Go controller method shows the speed controls and the left servo pad plus one
        // panel: the pad here, and the joystick, Right03 or Right04 in the others.
        SpeedController.SetActive(true);
        Leftservopad.SetActive(true);
        padGameObject.SetActive(true);
        ControllerButton01.SetActive(false);
        ControllerButton02.SetActive(false);
        ControllerButton03.SetActive(false);
        ControllerButton04.SetActive(false);
    }

    public void GoController02()
    {
        OnDownMotor();
        OnUpMotor();

        SpeedController.SetActive(true);
        Leftservopad.SetActive(true);
        joystickGameObject.SetActive(true);
        ControllerButton01.SetActive(false);
        ControllerButton02.SetActive(false);
        ControllerButton03.SetActive(false);
        ControllerButton04.SetActive(false);
    }

    public void GoController03()
    {
        OnDownMotor();
        OnUpMotor();

        SpeedController.SetActive(true);
        Leftservopad.SetActive(true);
        Right03.SetActive(true);
        ControllerButton01.SetActive(false);
        ControllerButton02.SetActive(false);
        ControllerButton03.SetActive(false);
        ControllerButton04.SetActive(false);
    }

    public void GoController04()
    {
        OnDownMotor();
        OnUpMotor();

        SpeedController.SetActive(true);
        Leftservopad.SetActive(true);
        Right04.SetActive(true);
        ControllerButton01.SetActive(false);
        ControllerButton02.SetActive(false);
        ControllerButton03.SetActive(false);
        ControllerButton04.SetActive(false);
    }
    public void onButton()
    {
        // Resets the controls before leaving, whether or not a connection is up.
        setAMI2Value(5, 4, 0,0);
        // DeleayDisConnect only logs, one second later, and does not delay the steps below.
        Invoke("DeleayDisConnect", 1f);
        if (Connected)
        {
            disconnect( (address) =>
            {
                Connected = false;
                // checked "true" makes View2 start a new scan when it opens.
                Singleton<AutoComposer.SceneManager>.Instance.SetView(AutoComposer.SceneType.view2, new AutoComposer.Metadata { { "checked", "true" }, });

            });
        }
        else
        {
            Singleton<AutoComposer.SceneManager>.Instance.SetView(AutoComposer.SceneType.view2, new AutoComposer.Metadata { { "checked", "true" }, });
        }

        
    }

    public void DeleayDisConnect()
    {
        Debug.Log("0.5초 후...");
    }
    public void AppClose()
    {
        // Application.Quit has no effect in the editor.
        Application.Quit();
    }
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {

    }
}
