using UnityEngine;
using Xunit;

public class RemoveOnAwakeTest : SceneTest
{
    class Counter : MonoBehaviour
    {
        public static int starts;
        void Start() => starts++;
    }

    [Fact]
    public void DestroysItsObjectInAwakeBeforeAnyStart()
    {
        var holder = new GameObject("holder");
        holder.SetActive(false);
        var prefab = new GameObject("prefab");
        prefab.transform.SetParent(holder.transform);
        prefab.AddComponent<RemoveOnAwake>();
        prefab.AddComponent<Counter>();
        Counter.starts = 0;

        GameObject copy = Object.Instantiate(prefab);
        Frames(2);

        Assert.True(copy == null);
        Assert.Null(GameObject.Find("prefab"));
        Assert.Equal(0, Counter.starts);
    }
}
