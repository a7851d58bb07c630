/*
 * An empty component, which AppScene adds to the PanelCentralNordic object.
 */
using UnityEngine;

public class CentralNordicScript : MonoBehaviour
{
}
