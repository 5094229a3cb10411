using System;
using System.IO;
using System.Net;
using System.Net.Http;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;
using GoogleMobileAds.Api;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of every test: a fresh host loop, a temp persistentDataPath (so fresh PlayerPrefs and
/// save file), and fresh singletons. Scene objects are built by each test with the helpers below.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly string DataPath;
    readonly IWebProxy proxy = HttpClient.DefaultProxy;
    protected GameServer Server;

    protected GameTest()
    {
        Host.Reset();
        Host.ThrowErrors = true;
        DataPath = Directory.CreateTempSubdirectory("game-test").FullName;
        Application.persistentDataPath = DataPath;
        Application.systemLanguage = SystemLanguage.English;
        Screen.SetResolution(1920, 1080, true);
        InsCommon.Ins = new InsCommon();
        InsNonGameData.Ins = new InsNonGameData();
        InsCommonAchievement.Ins = new InsCommonAchievement();
        InsTapjoyData.Ins = new InsTapjoyData();
        InsDonDestroy.Ins = new InsDonDestroy();
        SaveAndLoadData.InsSaveLoad = null;
        typeof(TipManager).GetField("Tip", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, "");
        Social.Reset();
        TapjoyUnity.Tapjoy.Reset();
        Advertisement.Reset();
        Vungle.Reset();
        RewardBasedVideoAd.Reset();
        InterstitialAd.Reset();
        UnityPurchasing.Reset();
        CrossPlatformValidator.Reset();
        CrossPlatformInputManager.Reset();
    }

    public virtual void Dispose()
    {
        Server?.Stop();
        HttpClient.DefaultProxy = proxy;
        Host.Reset();
        try { Directory.Delete(DataPath, true); } catch (IOException) { }
    }

    /// <summary>Starts the local server on <paramref name="folder"/> and routes the google.com probe to it.</summary>
    protected void Serve(string folder)
    {
        Server = new GameServer();
        Server.Start(0, folder);
        HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + Server.Port) { BypassProxyOnLocal = true };
    }

    protected string ServerUrl { get { return "http://127.0.0.1:" + Server.Port + "/"; } }

    /// <summary>A scene object with the given components, under an optional parent.</summary>
    protected static GameObject Obj(string name, GameObject parent = null, params Type[] components)
    {
        GameObject go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent.transform);
        foreach (Type t in components) go.AddComponent(t);
        return go;
    }

    /// <summary>A scene object holding one component of type T (named after the type when no name is given).</summary>
    protected static T Add<T>(string name = null, GameObject parent = null) where T : Component
    {
        return Obj(name ?? typeof(T).Name, parent, typeof(T)).GetComponent<T>();
    }

    /// <summary>A UI panel: <paramref name="children"/> children, each with a Text, an Image and a Button, as the scripts read them with GetChild(i).</summary>
    protected static GameObject Panel(string name, int children, GameObject parent = null)
    {
        GameObject go = Obj(name, parent, typeof(Image), typeof(Text), typeof(Button));
        for (int i = 0; i < children; i++) Obj(name + "_" + i, go, typeof(Text), typeof(Image), typeof(Button));
        return go;
    }
}
