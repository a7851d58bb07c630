using System.Collections;
using UnityEngine;
using AutoComposer;

/// <summary>
/// Opens the title view one frame after Start, once MainScrollViewController has its page stops.
/// </summary>
public class AppStart : MonoBehaviour
{
    private IEnumerator Start()
    {
        yield return null;
        Singleton<AutoComposer.SceneManager>.Instance.SetView(SceneType.view1);
    }
}
