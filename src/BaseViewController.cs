using UnityEngine;

/// <summary>
/// Base of the view controllers that UIControl loads and UIManager opens.
/// </summary>
public class BaseViewController : MonoBehaviour
{
    public virtual void UpdateData(AutoComposer.Metadata param)
    {
    }

    public virtual void OnExitView()
    {
    }
}
