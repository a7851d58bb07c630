/*
 * Checks that an instantiated copy of a prefab carrying RemoveOnAwake is gone within two frames
 * and that the Start of a component beside it never runs.
 */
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
        GameObject prefab = Prefab("prefab");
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
