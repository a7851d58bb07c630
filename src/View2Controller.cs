/*
 * Lists Bluetooth LE peripherals found by scanning, with one instantiated row per device under
 * PanelScrollContents. _scanning tracks whether a scan is running and OnScan toggles it.
 * UpdateData sets the flag from the "checked" entry and calls OnScan half a second later, so
 * "true" makes that call start a fresh scan and any other value makes it stop one. OnButton stops
 * any scan, clears the rows and returns to view1 from the DeInitialize callback.
 */
using UnityEngine;
using UnityEngine.UI;

public class View2Controller : BaseViewController {
    public Transform PanelTypeSelection;
    public Transform PanelScrollContents;
    public CentralNordicScript PanelCentralNordic;
    public GameObject BlueToothListObject;
    public Text TextScanButton;
    private bool _scanning;
    private string checkedScan;
    


    public override void UpdateData(AutoComposer.Metadata param)
    {
        if (param != null)
        {
            // A non-null param must hold a string under "checked", or the Metadata indexer throws.
            checkedScan = (string)param["checked"];
            Debug.Log("GDGOO TEST : " + checkedScan);
            if (checkedScan.Equals("true"))
            {
                _scanning = false;
                checkedScan = null;
            }
            else
            {
                _scanning = true;
            }
        }
        base.UpdateData(param);

        // Invoke finds startTimer by its name, so renaming that method stops the delayed scan
        // without a compile error.
        Invoke("startTimer", 0.5f);
        
    }
    public void startTimer()
    {
        OnScan();
    }

    

    public void OnButton()
    {
        RemovePeripherals();
        if (_scanning)
        {
            OnScan();
        }
        
        BluetoothLEHardwareInterface.DeInitialize(() =>
        {
            Singleton<AutoComposer.SceneManager>.Instance.SetView(AutoComposer.SceneType.view1);

        });
    }

    public void OnScan()
    {
        if (_scanning)
        {
            BluetoothLEHardwareInterface.StopScan();
            TextScanButton.text = "BlueTooth Start Scan";
            TextScanButton.color = Color.black;
            _scanning = false;
        }
        else
        {
            RemovePeripherals();
            // Rows are cleared before each scan. Every discovery callback adds a row, while the
            // second callback only logs advertising data as hex.
            BluetoothLEHardwareInterface.ScanForPeripheralsWithServices(null, (address, name) =>
            {
                AddPeripheral(name, address);
            }, (address, name, rssi, advertisingInfo) =>
            {

                if (advertisingInfo != null)
                {
                    BluetoothLEHardwareInterface.Log(string.Format("Device: {0} RSSI: {1} Data Length: {2} Bytes: {3}", name, rssi, advertisingInfo.Length, BytesToString(advertisingInfo)));
                }
            }, false);

            TextScanButton.text = "BlueTooth Stop Scan";
            TextScanButton.color = Color.green;
            _scanning = true;
        }
    }
    void RemovePeripherals()
    {
        for (int i = 0; i < PanelScrollContents.childCount; i++)
        {
            // Destroy takes effect at the end of the frame, so childCount stays fixed during this
            // loop and every child is reached.
            Destroy(PanelScrollContents.GetChild(i).gameObject);
        }
    }

    void AddPeripheral(string name,string address)
    {
        
        GameObject blt = Instantiate(BlueToothListObject);
        BluetoothScript blts = blt.GetComponent<BluetoothScript>();
        blts.nameText.text = name;
        blts.addText.text = address;
        blt.transform.SetParent(PanelScrollContents);
        // SetParent keeps world scale by default, which can change the local scale under a scaled
        // canvas; this resets it to one.
        blt.transform.localScale = Vector3.one;
    }

    protected string BytesToString(byte[] bytes)
    {
        string result = string.Empty;
        foreach (byte b in bytes)
        {
            // Two upper-case hex digits per byte, so { 0x0A, 0xFF } becomes "0AFF".
            result += b.ToString("X2");
        }

        return result;
    }
    // Use this for initialization
    void Start()
    {
    }
    

    // Update is called once per frame
    void Update()
    {

    }

}
