using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

/// <summary>
/// Base of the lobby-side tests (lobby, lobby play, shop, boot): the shared builders of the boot and
/// lobby scene objects, and the local server with the google.com probe routed to it.
/// </summary>
public abstract class LobbyScene : GameTest
{
    static readonly (int, string)[] Bundles = { (1, "scenecity"), (2, "scenetoyland"), (3, "scenecave"), (4, "scenespace"), (5, "scenetundra"),
        (7, "scenefood"), (10, "scenecityhard"), (11, "scenefantasyhard"), (12, "sceneghost"), (13, "scenehonesty") };
    static readonly string[] Levels = { "Easy", "Normal", "Hard" };
    /// <summary>An object named after its one component (or <paramref name="name"/>).</summary>
    protected static GameObject Closed(string name, GameObject parent = null, params Type[] components)
    {
        GameObject go = Obj(name, parent, components);
        go.SetActive(false);
        return go;
    }

    protected static Text Label(string name, GameObject parent = null) { return Add<Text>(name, parent); }

    protected static RectTransform Content(string name, GameObject parent = null)
    {
        GameObject go = new GameObject(name, typeof(RectTransform));
        if (parent != null) go.transform.SetParent(parent.transform);
        return (RectTransform)go.transform;
    }

    /// <summary>An object the scripts find by name, its pop-up (a Panel of <paramref name="parts"/>) closed as child 0.</summary>
    protected static GameObject Dialog(string name, int parts = 0, params Type[] components)
    {
        GameObject go = Obj(name, null, components);
        Panel("Open", parts, go).SetActive(false);
        return go;
    }

    /// <summary>A download pop-up: its closed window (returned) with 13 parts, part 12 holding the start button as its child 1.</summary>
    protected static Transform Download(string name)
    {
        Transform window = Dialog(name, 13).transform.GetChild(0);
        Panel("Close", 0, window.GetChild(12).gameObject);
        Panel("Start", 0, window.GetChild(12).gameObject);
        return window;
    }

    /// <summary>The boot scene's InsDonDestroy with its bundle list (it becomes InsDonDestroy.Ins).</summary>
    protected static InsDonDestroy Keeper()
    {
        InsDonDestroy ins = Obj("InsDonDestroy").AddComponent<InsDonDestroy>();
        ins.AssetbundleIndexNameList = Bundles.Select(b => new InsDonDestroy.AssetbundleIndexNameClass { IndexKey = b.Item1, AssetbundleNameValue = b.Item2 }).ToList();
        return ins;
    }

    /// <summary><paramref name="count"/> stages in InsDonDestroy.Ins: stage i at sort index sort[i] (else i), level Easy/Normal/Hard by turns.</summary>
    protected static void StageList(int count, int[] sort = null)
    {
        for (int i = 0; i < count; i++)
        {
            InsDonDestroy.Ins.StageInformList.Add(new InsDonDestroy.StageInform { StageIndex = i, StageSortIndex = sort == null ? i : sort[i], StageLevel_ = Levels[i % 3] });
            InsDonDestroy.Ins.ThemeDescription.Add("Theme" + i);
        }
    }

    /// <summary>The stage or rank card prefab (in a closed holder): a face (child 0) with the 28 parts the card scripts reach by index.</summary>
    protected static GameObject Card()
    {
        GameObject card = Obj("Card", Closed("Prefabs"), typeof(RankCardInformManager));
        GameObject face = new GameObject("Face", typeof(RectTransform), typeof(Image), typeof(DOTweenAnimation));
        face.transform.SetParent(card.transform);
        for (int i = 0; i < 28; i++)
        {
            GameObject part = Obj("Part" + i, face, typeof(Text), typeof(Image));
            if (i == 2) part.AddComponent<DOTweenAnimation>();
            for (int k = 0; k < (i == 20 ? 9 : i == 22 ? 2 : i == 24 ? 1 : 0); k++) Obj("Part" + i + "_" + k, part, typeof(Text), typeof(Image));
        }
        foreach (DOTweenAnimation a in card.GetComponentsInChildren<DOTweenAnimation>(true)) a.autoPlay = false;
        return card;
    }

    /// <summary>The stage carousel "Stage Scroll Snap" on <paramref name="page"/>, with its cards, counters and drag tutorial.</summary>
    protected static StageScrollManager Carousel(int page = 0, GameObject card = null)
    {
        GameObject snap = Obj("Stage Scroll Snap", null, typeof(HorizontalScrollSnap));
        snap.GetComponent<HorizontalScrollSnap>()._currentPage = page;
        RectTransform content = Content("Content", snap);
        StageScrollManager s = snap.AddComponent<StageScrollManager>();
        s.StageScrollingPanel = content;
        s.StageButtonPrefab = card ?? Card();
        s.ComingSoonStagePrefab = Obj("ComingSoon");
        s.CurrentPageText = Label("Page");
        s.HeartText = Label("Heart"); s.FlyText = Label("Fly"); s.KeyText = Label("Key");
        s.HeartText_S = Label("Heart_S"); s.FlyText_S = Label("Fly_S"); s.KeyText_S = Label("Key_S");
        s.DragTutorialSet = Obj("DragTutorialSet");
        s.DragTutorialBlockImage = Add<Image>("DragBlock");
        return s;
    }

    /// <summary>The lobby's StageManager with its pop-ups (closed), counters and key costs, and the UnityAnalytics its Start finds.</summary>
    protected static StageManager StageSelect()
    {
        Add<UnityAnalytics>();
        StageManager m = Add<StageManager>();
        m.LockMessageSet = Closed("LockMessageSet");
        m.NoSansoView = Closed("NoSansoView");
        m.NotEnoughCharacter = Closed("NotEnoughCharacter");
        m.NotKeyMessageSet = Closed("NotKeyMessageSet");
        m.LoadingScreen = Closed("LoadingScreen");
        Panel("Tips", 6, m.LoadingScreen);
        m.GetKeyAni = Dialog("GetKeyAni", 0, typeof(Animator));
        m.HeartAutoRechargeSet = Closed("HeartAutoRechargeSet");
        m.InappHeartRechargeSet = Closed("InappHeartRechargeSet");
        m.HeartAutoRechargeText = Label("HeartAutoRechargeText");
        m.InappHeartRechargeText = Label("InappHeartRechargeText");
        m.StageKeyCost = new[] { 0, 2, 3, 4, 5, 6, 7, 8, 9, 10 };
        m.WaitingTimeForUnLockStage = 600;
        return m;
    }

    /// <summary>The ranking mode's card panel, nickname field and coin message (the card defaults to a new one).</summary>
    protected static RankingModeSetManager_Lobby RankMode(GameObject card = null)
    {
        GameObject set = Obj("RankingModeSet");
        RankingModeSetManager_Lobby r = set.AddComponent<RankingModeSetManager_Lobby>();
        r.RankModePanel = Content("RankModePanel", set);
        r.RankModeCard = card ?? Card();
        r.NicknameInputfield = Add<InputField>("Nickname", set);
        r.NotCoinMessage = Closed("NotCoinMessage", set);
        return r;
    }

    /// <summary>The character screen on "CharacterSet" (or <paramref name="set"/>), with its character scroll.</summary>
    protected static LobbyCharManager Characters(GameObject set = null)
    {
        Add<HorizontalScrollSnap>("Horizontal Scroll SnapForCharacter");
        set = set ?? Obj("CharacterSet");
        LobbyCharManager c = set.AddComponent<LobbyCharManager>();
        c.CoinText = Label("CoinText", set);
        c.LockSet = Obj("LockSet", set);
        c.TempCountText = Label("TempCount", set);
        c.GambleScreen = Obj("GambleScreen", set);
        c.GetaTempCharNotice = Closed("GetaTempCharNotice", set);
        return c;
    }

    /// <summary>The player swipes the character scroll to <paramref name="page"/>.</summary>
    protected static void ShowCharacter(int page) { GameObject.Find("Horizontal Scroll SnapForCharacter").GetComponent<HorizontalScrollSnap>()._currentPage = page; }

    /// <summary>The shop's InappManager with its heart/wing counters and key and coin texts.</summary>
    protected static InappManager Inapp()
    {
        InappManager m = Add<InappManager>();
        CheckPointSetManager c = m.HeartWingCounters = Add<CheckPointSetManager>("Counters", m.gameObject);
        c.InfiniteHearts = Obj("InfiniteHearts", c.gameObject);
        c.HeartsText = Label("HeartsText", c.gameObject).gameObject;
        c.InfiniteWings = Obj("InfiniteWings", c.gameObject);
        c.WingText = Label("WingText", c.gameObject).gameObject;
        m.KeyText = Label("ShopKey");
        m.CoinText = Label("ShopCoin");
        return m;
    }

    /// <summary>
    /// LobbyManager: every panel field an object of that name, closed, but the lobby, main button, stage set,
    /// shop camera and character set; five menu icons and canvases, the sound, quality, resolution, controller
    /// and joystick settings.
    /// </summary>
    protected static LobbyManager Menus()
    {
        GameObject ui = Obj("UI");
        LobbyManager lobby = Add<LobbyManager>();
        foreach (FieldInfo f in typeof(LobbyManager).GetFields().Where(f => f.FieldType == typeof(GameObject)))
            f.SetValue(lobby, Closed(f.Name, ui));
        foreach (GameObject go in new[] { lobby.Lobby, lobby.MainButton, lobby.StageSet, lobby.InAppShopCamera, lobby.CharacterSet }) go.SetActive(true);
        lobby.MoveMainBtn.AddComponent<DOTweenAnimation>();
        lobby.CharacterCamera.AddComponent<Camera>().enabled = false;
        lobby.QulityText = Label("Quality", ui); lobby.ResolutinText = Label("Resolution", ui);
        for (int i = 0; i < 5; i++)
        {
            lobby.MainIconList.Add(Obj("Icon" + i, ui, typeof(Image), typeof(DOTweenAnimation)));
            lobby.MainIconName.Add(Label("IconName" + i, ui).gameObject);
        }
        lobby.CanvasSet = Enumerable.Range(0, 5).Select(i => Obj("Canvas" + i, ui, typeof(Canvas), typeof(CanvasScaler))).ToArray();
        foreach (DOTweenAnimation a in ui.GetComponentsInChildren<DOTweenAnimation>()) a.autoPlay = false;
        lobby.IconText = new List<Text> { Label("BgmIcon", ui), Label("SfxIcon", ui) };
        lobby.IconColor = new List<Color> { Color.red };
        for (int i = 0; i < 3; i++)
        {
            lobby.ControllerText.Add(Label("Controller" + i, ui));
            lobby.ControllerBtn.Add(Add<Image>("ControllerBtn" + i, ui));
        }
        lobby.JoystickValueText = Label("JoystickValue", ui);
        lobby.JoystickValueSlider = Add<Slider>("JoystickSlider", ui);
        lobby.JoystickValueSlider.maxValue = 100;
        return lobby;
    }
}
