/*
 * Checks asset-bundle loading against bundles the engine host serves at urls. Manager registers
 * each named bundle plus a manifest bundle under the packaged Android path, creates the
 * AssetBundleManager singleton and runs three frames so it reads the manifest. Tests then ask the
 * manager to load bundles, advance a frame for the load to finish, and read assets through
 * ResourceManager, which takes an asset from a loaded bundle that holds it and otherwise from
 * Resources. Dependencies, repeated loads, unloading and a missing or empty manifest are covered
 * as well.
 */
using System.Collections.Generic;
using AutoComposer;
using UnityEngine;
using Xunit;

public class BundleTest : SceneTest
{
    /// <summary>
    /// The url the manager reads packaged Android bundles from once dataPath is "/app"; Manager and
    /// the missing-manifest cases set that dataPath first.
    /// </summary>
    const string Packaged = "jar:file:///app!/assets/Android/";
    /// <summary>
    /// A view-UI prefab path whose path_ also serves as the bundle name in these tests.
    /// </summary>
    static readonly FilePath panel = new FilePath(FilePathDefinition.PREFAB_VIEW_UI, "PanelFirst");

    // Puts each bundle and the manifest bundle "Android" at the packaged urls; the manager reads the manifest at start.
    static AssetBundleManager Manager(params (string name, string[] dependencies, Object[] assets)[] bundles)
    {
        Application.dataPath = "/app";
        var table = new Dictionary<string, (string[], Hash128)>();
        foreach (var bundle in bundles)
        {
            // Each manifest entry gets its dependency list and a hash built from "h" plus the
            // name, which the load log prints as "name / hname".
            table[bundle.name] = (bundle.dependencies, Hash128.Parse("h" + bundle.name));
            EngineHost.Urls[Packaged + bundle.name] = new AssetBundle(bundle.assets);
        }
        EngineHost.Urls[Packaged + "Android"] = new AssetBundle(new AssetBundleManifest(table) { name = "AssetBundleManifest" });
        AssetBundleManager manager = Singleton<AssetBundleManager>.Instance;
        // Three frames give the manager time to fetch the manifest; when that fails, IsReady stays
        // false.
        Frames(3);
        return manager;
    }

    [Fact]
    public void LoadsAViewPrefabFromItsBundleAfterLoadBundle()
    {
        var prefab = new GameObject("PanelFirst");
        Manager((panel.path_, new string[0], new Object[] { prefab })).LoadBundle(panel.path_);
        Frames(1);

        Assert.Same(prefab, Singleton<ResourceManager>.Instance.Load<GameObject>(panel));
        Assert.Contains("######### BUNDLE LOAD!!!!! ############", Output);
    }

    [Fact]
    public void ManagerReadsTheManifestThenLoadsAndUnloadsBundles()
    {
        AssetBundleManager manager = Manager(("a", new string[0], new Object[0]), ("b", new string[0], new Object[0]));
        Assert.True(manager.IsReady);
        Assert.Contains("Manifest loaded successfully", Output);

        // LoadBundle returns false while a bundle is not yet loaded, both for the call that starts
        // the load and for a repeat; a frame later it returns true for the loaded bundle.
        Assert.False(manager.LoadBundle("a"));
        Assert.False(manager.LoadBundle("a"));
        manager.LoadBundle("b");
        Frames(1);
        Assert.True(manager.LoadBundle("a"));
        Assert.NotNull(manager["a"]);
        Assert.DoesNotContain("Exception", Output);

        // Unloading reports whether the bundle was loaded, so a second unload returns false and
        // the indexer then gives null.
        Assert.True(manager.UnloadAssetBundle("a"));
        Assert.False(manager.UnloadAssetBundle("a"));
        Assert.Null(manager["a"]);
        Assert.True(manager.IsBundleLoaded("b"));
        // Even though it is given a name that is already unloaded, UnloadAllAssetBundle also
        // unloads b.
        manager.UnloadAllAssetBundle("a");
        Assert.False(manager.IsBundleLoaded("b"));
    }

    [Fact]
    public void ALoadedBundleThatHoldsTheAssetWinsBeforeResources()
    {
        var inBundle = new GameObject("PanelFirst");
        var inResources = new GameObject("PanelFirst");
        EngineHost.Resources["prefab/view_ui/PanelFirst"] = inResources;
        EngineHost.Resources["prefab/view_ui/PanelScanList"] = inResources;
        AssetBundleManager manager = Manager((panel.path_, new string[0], new Object[] { inBundle }));
        ResourceManager resources = Singleton<ResourceManager>.Instance;

        // Before the bundle loads, the prefab comes from Resources under prefab/view_ui.
        Assert.Same(inResources, resources.Load<GameObject>(panel));
        manager.LoadBundle(panel.path_);
        Frames(1);
        Assert.Same(inBundle, resources.Load<GameObject>(panel));
        // A name the loaded bundle lacks still falls back to Resources, and the path from
        // GetViewUiUrl is read from Resources even while the bundle is loaded.
        Assert.Same(inResources, resources.Load<GameObject>(new FilePath(panel.path_, "PanelScanList")));
        Assert.Same(inResources, resources.Load<GameObject>(FilePathDefinition.GetViewUiUrl("PanelFirst")));
    }

    [Fact]
    public void LoadAsyncHandsOnTheAssetOnBothPathsAndLoadAtlasNeedsTheBundle()
    {
        Sprite[] sprites = { new Sprite { name = "a" }, new Sprite { name = "b" } };
        var path = new FilePath("atlas", "a");
        EngineHost.Resources["atlas/a"] = sprites[1];
        AssetBundleManager manager = Manager(("atlas", new string[0], sprites));
        ResourceManager resources = Singleton<ResourceManager>.Instance;
        var got = new List<Sprite>();

        // LoadAtlas reads only loaded bundles: it gives null before the load and every sprite of
        // the bundle after.
        Assert.Null(resources.LoadAtlas<Sprite>(path));
        resources.StartCoroutine(resources.LoadAsync<Sprite>(path, got.Add));
        manager.LoadBundle("atlas");
        Frames(1);
        resources.StartCoroutine(resources.LoadAsync<Sprite>(path, got.Add));
        Frames(1);

        // The first LoadAsync ran before the bundle loaded and got sprite b from Resources; the
        // second got a from the bundle.
        Assert.Equal(new[] { sprites[1], sprites[0] }, got);
        Assert.Equal(sprites, resources.LoadAtlas<Sprite>(path));
    }

    [Fact]
    public void DependenciesLoadFirst()
    {
        AssetBundleManager manager = Manager(("view", new[] { "font" }, new Object[0]), ("font", new string[0], new Object[0]));
        manager.LoadBundle("view");
        Frames(3);

        // Font, a dependency of view, loads completely before view begins, and each name in the
        // log is followed by its hash.
        Assert.Matches(@"Beginning to load font / hfont\s+Finished loading font\s+Beginning to load view / hview\s+Finished loading view", Output);
        // Font was loaded for view, so asking for it returns true at once.
        Assert.True(manager.LoadBundle("font"));
    }

    [Theory]
    [InlineData(false, "Couldn't open file " + Packaged + "Android")]
    [InlineData(true, "There was an error loading manifest")]
    public void AMissingManifestIsLoggedAndTheManagerIsNotReady(bool bundleWithoutManifest, string log)
    {
        Application.dataPath = "/app";
        // False leaves no url for the manifest, so opening it fails; true serves a bundle that
        // holds no manifest.
        if (bundleWithoutManifest)
        {
            EngineHost.Urls[Packaged + "Android"] = new AssetBundle();
        }
        AssetBundleManager manager = Singleton<AssetBundleManager>.Instance;
        Frames(3);

        Assert.Contains(log, Output);
        Assert.False(manager.IsReady);
    }
}
