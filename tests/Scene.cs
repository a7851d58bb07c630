using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from an empty scene and reads what the app printed.
/// </summary>
public abstract class SceneTest : IDisposable
{
    readonly StringWriter output = new StringWriter();
    readonly TextWriter console = Console.Out;

    protected SceneTest()
    {
        EngineHost.Reset();
        Console.SetOut(output);
    }

    protected string Output => output.ToString();

    protected static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            EngineHost.Frame();
        }
    }

    // A prefab as a host keeps one: under an inactive holder, so it gets no Awake or Start.
    protected static GameObject Prefab(string name, params Type[] types)
    {
        var holder = new GameObject("holder");
        holder.SetActive(false);
        var prefab = new GameObject(name, types);
        prefab.transform.SetParent(holder.transform);
        return prefab;
    }

    public void Dispose() => Console.SetOut(console);
}
