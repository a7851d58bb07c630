// Stand-in for the Bluetooth LE plug-in (BluetoothLEHardwareInterface): a simulated radio. The host puts
// peripherals in range; every callback comes on a later frame, never inside the call.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class BluetoothLEHardwareInterface
{
    public class Peripheral
    {
        public string Name, Address, Service, Characteristic;
        public bool Connected;
        public readonly List<byte[]> Written = new List<byte[]>();
    }

    public static readonly List<Peripheral> InRange = new List<Peripheral>();
    static readonly List<Action> nextFrame = new List<Action>();
    static readonly HashSet<Peripheral> reported = new HashSet<Peripheral>();
    static Action<string, string> scanNameAction;
    static Action<string, string, int, byte[]> scanAdvertisingAction;
    static bool scanning;

    static BluetoothLEHardwareInterface()
    {
        EngineHost.FrameTick += Tick;
        EngineHost.Cleared += () =>
        {
            InRange.Clear();
            nextFrame.Clear();
            scanning = false;
        };
    }

    /// <summary>
    /// Host side: a peripheral with one service and one characteristic comes in range.
    /// </summary>
    public static Peripheral AddPeripheral(string name, string address, string service = "FFE0", string characteristic = "FFE1")
    {
        var peripheral = new Peripheral { Name = name, Address = address, Service = service, Characteristic = characteristic };
        InRange.Add(peripheral);
        return peripheral;
    }

    static void Later(Action action) => nextFrame.Add(action);

    // Runs the callbacks queued before this frame, then reports each peripheral in range once per scan.
    static void Tick()
    {
        Action[] due = nextFrame.ToArray();
        nextFrame.Clear();
        Array.ForEach(due, EngineHost.Guard);
        foreach (Peripheral peripheral in InRange.Where(p => scanning && reported.Add(p)).ToList())
        {
            if (scanAdvertisingAction != null)
            {
                // Here the RSSI is always -60 and the advertising bytes are empty, whereas the
                // real plug-in passes the signal strength and advertising data of each received
                // packet.
                scanAdvertisingAction(peripheral.Address, peripheral.Name, -60, new byte[0]);
            }
            else
            {
                scanNameAction?.Invoke(peripheral.Address, peripheral.Name);
            }
        }
    }

    static Peripheral Find(string address) => InRange.FirstOrDefault(p => p.Address == address);

    public static void Log(string message) => Debug.Log("BLE: " + message);

    public static void Initialize(bool asCentral, bool asPeripheral, Action action, Action<string> errorAction)
    {
        // errorAction is never called here, whereas the real plug-in reports failures through it,
        // such as Bluetooth being off.
        Log("Initialize central: " + asCentral + ", peripheral: " + asPeripheral);
        Later(action);
    }

    public static void DeInitialize(Action action)
    {
        Log("DeInitialize");
        Later(action);
    }

    // The advertising callback is used only when rssiOnly is true.
    public static void ScanForPeripheralsWithServices(string[] serviceUUIDs, Action<string, string> action, Action<string, string, int, byte[]> actionAdvertisingInfo, bool rssiOnly)
    {
        // serviceUUIDs is ignored here, so every peripheral in range is reported; the real plug-in
        // reports only peripherals advertising one of the listed services when the array is not
        // null.
        Log("Scan started");
        scanNameAction = action;
        scanAdvertisingAction = rssiOnly ? actionAdvertisingInfo : null;
        reported.Clear();
        scanning = true;
    }

    public static void StopScan()
    {
        Log("Scan stopped");
        scanning = false;
    }

    public static void ConnectToPeripheral(string name, Action<string> connectAction, Action<string, string> serviceAction, Action<string, string, string> characteristicAction, Action<string> disconnectAction)
    {
        Peripheral peripheral = Find(name);
        if (peripheral == null)
        {
            // A connect that fails ends in the disconnect callback.
            Log("No peripheral " + name);
            Later(() => disconnectAction?.Invoke(name));
            return;
        }
        Later(() =>
        {
            peripheral.Connected = true;
            Log("Connected " + peripheral.Address);
            connectAction?.Invoke(peripheral.Address);
            serviceAction?.Invoke(peripheral.Address, peripheral.Service);
            characteristicAction?.Invoke(peripheral.Address, peripheral.Service, peripheral.Characteristic);
        });
    }

    public static void DisconnectPeripheral(string name, Action<string> action)
    {
        Peripheral peripheral = Find(name);
        Later(() =>
        {
            if (peripheral != null)
            {
                peripheral.Connected = false;
            }
            Log("Disconnected " + name);
            action?.Invoke(name);
        });
    }

    // Recorded and printed for a connected peripheral; otherwise logged and dropped.
    public static void WriteCharacteristic(string name, string service, string characteristic, byte[] data, int length, bool withResponse, Action<string> action)
    {
        Peripheral peripheral = Find(name);
        if (peripheral == null || !peripheral.Connected)
        {
            Log("Write dropped, not connected: " + System.Text.Encoding.ASCII.GetString(data, 0, length));
            return;
        }
        byte[] bytes = data.Take(length).ToArray();
        peripheral.Written.Add(bytes);
        Console.WriteLine("write " + peripheral.Address + ": " + System.Text.Encoding.ASCII.GetString(bytes));
        Later(() => action?.Invoke(characteristic));
    }
}
