/*
 * Reads the ControllerManager PlayerPrefs integer to decide how this object and two named objects
 * behave across scenes. A value of 1 keeps this object alive across scene loads. A value of 2
 * finds the objects named Manager and BlueTooth_GD, even when they are inactive, and activates
 * them, both on Awake and when StartView is called. CloseButton destroys those two objects and
 * loads the Home scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;


public class DontDestroyOnLoad : MonoBehaviour
{

    private int ControllerManager;
    GameObject Manage01;
    GameObject BluetoothGD;

	private void Awake()
	{
        if (PlayerPrefs.GetInt("ControllerManager") == 1)
            {
                DontDestroyOnLoad(gameObject);

            }

		if (PlayerPrefs.GetInt("ControllerManager") == 2)
		{
            Manage01 = FindByName("Manager");
            BluetoothGD = FindByName("BlueTooth_GD");
            Manage01.SetActive(true);
            BluetoothGD.SetActive(true);

		}
	}


    public void StartView()
    {
        if (PlayerPrefs.GetInt("ControllerManager") == 2)
        {
            Manage01 = FindByName("Manager");
            BluetoothGD = FindByName("BlueTooth_GD");

            Manage01.SetActive(true);
            BluetoothGD.SetActive(true);


        }
        else
        {

        }
    }

    // GameObject.Find sees active objects only, and these objects are switched on from inactive.
    private static GameObject FindByName(string name)
    {
        return System.Array.Find(Resources.FindObjectsOfTypeAll<GameObject>(), o => o.name == name);
    }

    public void CloseButton()
    {
        Destroy(FindByName("BlueTooth_GD"));
        Destroy(FindByName("Manager"));
        SceneManager.LoadScene("Home");
    }

}
