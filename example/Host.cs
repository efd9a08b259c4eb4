// The host: plays Unity's part for the game in src/ (the engine cannot run here). It builds the
// scenes as the scene files would, runs the frame loop and passes a user's taps to the handlers.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using Assets.Script.AchievementManagers;
using Assets.SimpleAndroidNotifications;
using com.clans.server;
using com.clans.support;
using com.ixnenor.mazemilitia;
using Facebook.Unity;
using Firebase.Messaging;
using Firebase.RemoteConfig;
using Ixnenor.MazeMilitia.Gameplaycode;
using PathologicalGames;
using Prototype.NetworkLobby;
using torrelio.ui.mazemilitia;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;
using SaveData = torrelio.ui.mazemilitia.DataManager;
using MatchGameManager = torrelio.ui.mazemilitia.GameManager;

/// <summary>
/// The scene builders, boot, taps and the printed screen, shared by the program and the tests.
/// </summary>
public static class Host
{
    /// <summary>Seconds of frames run after each step.</summary>
    public const float SettleSeconds = 0.5f;

    const BindingFlags AllFields = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
    static readonly Assembly Game = typeof(MainMenuManager).Assembly;

    /// <summary>Lengths of the UI arrays a scene fills (the rest are wired by hand).</summary>
    static readonly Dictionary<string, int> ArraySizes = new Dictionary<string, int> { { "explosiveValuesText", 3 }, { "starImages", 5 }, { "levelViewTexts", 4 } };

    /// <summary>Popups that scale their first child in and out.</summary>
    static readonly Type[] ScaledPopups = { typeof(PopupPanel1), typeof(BannerEventPopup), typeof(ExitPanelPopup), typeof(EnterNamePopup), typeof(LevelupgradePopup), typeof(CrateScript) };

    /// <summary>Inactive root of the scene being built that holds its prefabs.</summary>
    static Transform prefabs;

    #region Boot and steps

    /// <summary>Registers the scene builders under the names the game loads.</summary>
    public static void RegisterScenes()
    {
        SceneManager.RegisterScene("Logo", BuildLogo);
        SceneManager.RegisterScene("Mainmenu", BuildMainmenu);
        SceneManager.RegisterScene("LobbyScene", BuildLobbyScene);
        SceneManager.RegisterScene("WarehouseMazeOnline", BuildMatch);
        SceneManager.RegisterScene("GunTrial", BuildTrial);
    }

    /// <summary>
    /// Starts from a clean engine with saves in dataPath: loads the first scene and runs frames
    /// until the main menu has loaded and settled. show gets the logo and the menu screens;
    /// friendsFile fills the Facebook graph with the stand-in user's friends.
    /// </summary>
    public static void Boot(string dataPath, string remoteConfigFile = null, Action<string> show = null, string friendsFile = null)
    {
        Engine.Reset();
        ClearGameStatics();
        Application.persistentDataPath = dataPath;
        FirebaseRemoteConfig.FetchFile = remoteConfigFile;
        FacebookGraph.AddFriends(friendsFile);
        WebBackend.RedirectFcm();
        RegisterScenes();
        SceneManager.LoadScene("Logo");
        Engine.Run(1.5f);
        // The remote config fetch finishes on its own thread while the logo plays in real time.
        System.Threading.SpinWait.SpinUntil(() => UpdateChecker.Instance.remoteValueInitiliazed, 2000);
        show?.Invoke(Screen("logo"));
        for (int i = 0; i < 1000 && SceneManager.GetActiveScene().name != "Mainmenu"; i++)
        {
            Engine.Frame();
        }
        Engine.Run(3f);
        show?.Invoke(Screen("main menu"));
    }

    /// <summary>
    /// A boot starts the game as a new process would: its once-per-process flag and static hooks
    /// start empty.
    /// </summary>
    static void ClearGameStatics()
    {
        typeof(FireBaseHandler).GetField("_isStartedOnce", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
        PhotonChatPeer.messageReceived = null;
        PhotonChatPeer.broadcastMessageReceived = null;
        UserProfileInfo.UID = null;
        UserProfileInfo.UserName = null;
    }

    /// <summary>
    /// One user step, then SettleSeconds of frames: "wait:N" runs N seconds, "push:k=v&amp;k=v"
    /// delivers that push, "gui:Label" clicks that GUILayout button, "network:off|on" sets the
    /// internet reachability, "Type.field=text" types into that InputField (or sets that Dropdown
    /// or Toggle), "Type.SetActive:true|false" switches that component's object,
    /// "Type.Method[:arg,...]" taps.
    /// </summary>
    public static void Step(string step)
    {
        string[] device = step.Split(new[] { ':' }, 2);
        switch (device.Length > 1 ? device[0] : null)
        {
            case "wait":
                if (float.TryParse(device[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))
                {
                    Engine.Run(seconds);
                }
                else
                {
                    Engine.Record("Host: wait takes seconds, not " + device[1]);
                }
                break;
            case "push":
                FirebaseMessaging.Deliver(device[1].Split('&').Select(pair => pair.Split(new[] { '=' }, 2))
                    .ToDictionary(pair => pair[0], pair => pair.Length > 1 ? pair[1] : string.Empty));
                break;
            case "gui":
                GUILayout.Click(device[1]);
                break;
            case "network":
                Application.internetReachability = device[1] == "off" ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork;
                break;
            default:
                if (step.Contains('=') && step.IndexOf('=') < (step + ":").IndexOf(':'))
                {
                    Enter(step.Substring(0, step.IndexOf('=')), step.Substring(step.IndexOf('=') + 1));
                }
                else
                {
                    Tap(step);
                }
                break;
        }
        Engine.Run(SettleSeconds);
    }

    /// <summary>
    /// A header line, each active non-empty Text with its GameObject path, then the lines the
    /// stand-ins recorded since the last screen.
    /// </summary>
    public static string Screen(string header)
    {
        var screen = new StringBuilder("== " + header + " [" + SceneManager.GetActiveScene().name + "]\n");
        foreach (Text text in Engine.FindAll<Text>(false).Where(t => !string.IsNullOrEmpty(t.text)))
        {
            screen.Append("  " + PathOf(text.transform) + ": " + text.text.Replace("\n", " | ") + "\n");
        }
        lock (Engine.Recorded)
        {
            Engine.Recorded.ForEach(line => screen.Append("  > " + line + "\n"));
            Engine.Recorded.Clear();
        }
        return screen.ToString();
    }

    static string PathOf(Transform t)
    {
        return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
    }

    /// <summary>The first live component whose type has that short name, an active one if any.</summary>
    static Component Find(string typeName)
    {
        Component found = Engine.FindAll<Component>(true).Where(c => c.GetType().Name == typeName)
            .OrderBy(c => c.gameObject.activeInHierarchy ? 0 : 1).FirstOrDefault();
        if (found == null)
        {
            Engine.Record("Host: no " + typeName + " in the scene");
        }
        return found;
    }

    static void Tap(string step)
    {
        string[] parts = step.Split(new[] { ':' }, 2);
        string[] args = parts.Length > 1 ? parts[1].Split(',') : new string[0];
        int dot = parts[0].LastIndexOf('.');
        Component target = dot > 0 ? Find(parts[0].Substring(0, dot)) : null;
        if (target != null && parts[0].EndsWith(".SetActive") && args.Length == 1 && bool.TryParse(args[0], out bool active))
        {
            target.gameObject.SetActive(active);
            return;
        }
        MethodInfo method = target?.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public)
            .Where(m => m.Name == parts[0].Substring(dot + 1) && m.GetParameters().Count(p => !p.IsOptional) <= args.Length && m.GetParameters().Length >= args.Length)
            .OrderBy(m => m.GetParameters().Length).FirstOrDefault();
        if (method == null)
        {
            Engine.Record("Host: no " + parts[0] + " taking " + args.Length + " argument(s)");
            return;
        }
        object[] values;
        try
        {
            values = method.GetParameters().Select((p, i) => i < args.Length ? Convert(args[i], p.ParameterType, target.transform) : p.DefaultValue).ToArray();
        }
        catch (Exception e)
        {
            Engine.Record("Host: " + step + ": " + e.Message);
            return;
        }
        try
        {
            method.Invoke(target, values);
        }
        catch (TargetInvocationException e)
        {
            Console.Error.WriteLine("Exception in " + parts[0] + ": " + e.InnerException);
            Engine.Record("Exception: " + e.InnerException.GetType().FullName + ": " + e.InnerException.Message + " (in " + parts[0] + ")");
        }
    }

    /// <summary>
    /// A GameObject or component argument is the object of that name under the tapped component
    /// (as a scene's button passes itself); a TimeSpan parses as hh:mm:ss.
    /// </summary>
    static object Convert(string text, Type type, Transform under)
    {
        if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
        {
            Component named = under.GetComponentsInChildren<Component>(true)
                .FirstOrDefault(c => c.name == text && (type == typeof(GameObject) || type.IsInstanceOfType(c)));
            if (named == null)
            {
                throw new ArgumentException("no " + type.Name + " named " + text + " under " + under.name);
            }
            return type == typeof(GameObject) ? named.gameObject : (object)named;
        }
        if (type == typeof(TimeSpan))
        {
            return TimeSpan.Parse(text, CultureInfo.InvariantCulture);
        }
        return type.IsEnum ? Enum.Parse(type, text, true) : System.Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
    }

    static void Enter(string path, string text)
    {
        int dot = path.LastIndexOf('.');
        Component owner = dot > 0 ? Find(path.Substring(0, dot)) : null;
        FieldInfo field = owner == null ? null : Fields(owner.GetType()).FirstOrDefault(f => f.Name == path.Substring(dot + 1));
        switch (field?.GetValue(owner))
        {
            case InputField input:
                input.text = text;
                break;
            case Dropdown dropdown when int.TryParse(text, out int value):
                dropdown.value = value;
                break;
            case Toggle toggle when bool.TryParse(text, out bool isOn):
                toggle.isOn = isOn;
                break;
            default:
                Engine.Record("Host: cannot set " + path + " to " + text);
                break;
        }
    }

    #endregion

    #region Building by reflection

    static GameObject NewObject(string name, Transform parent, bool active = true)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent, false);
        go.SetActive(active);
        return go;
    }

    /// <summary>A new root kept across scene loads, with its inactive prefab root.</summary>
    static Transform KeptRoot(string name)
    {
        GameObject root = NewObject(name, null);
        Object.DontDestroyOnLoad(root);
        prefabs = NewObject("Prefabs", root.transform, false).transform;
        return root.transform;
    }

    static T Add<T>(Transform parent, string name = null, bool active = true) where T : Component
    {
        return (T)Make(typeof(T), parent, name ?? typeof(T).Name, active);
    }

    static Component Make(Type type, Transform parent, string name, bool active = true)
    {
        return Attach(NewObject(name, parent, active), type);
    }

    /// <summary>
    /// Adds the component after making what its serialized fields reference, so the referenced
    /// objects wake first, as a scene's would.
    /// </summary>
    static Component Attach(GameObject go, Type type)
    {
        if (typeof(Transform).IsAssignableFrom(type))
        {
            return go.transform;
        }
        if (ScaledPopups.Contains(type))
        {
            NewObject("Content", go.transform);
        }
        if (typeof(Selectable).IsAssignableFrom(type))
        {
            go.AddComponent<Image>();
            Make(typeof(Text), go.transform, "Text");
        }
        var values = new List<KeyValuePair<FieldInfo, object>>();
        foreach (FieldInfo field in type.Assembly == Game ? Fields(type) : new FieldInfo[0])
        {
            values.Add(new KeyValuePair<FieldInfo, object>(field, ValueFor(field, go.transform)));
        }
        Component component = go.AddComponent(type);
        values.Where(v => v.Value != null).ToList().ForEach(v => v.Key.SetValue(component, v.Value));
        if (component is ScrollRect scroll)
        {
            scroll.content = (RectTransform)Make(typeof(RectTransform), go.transform, "Content");
        }
        return component;
    }

    /// <summary>The fields a scene file sets: public or [SerializeField], not hidden.</summary>
    static IEnumerable<FieldInfo> Fields(Type type)
    {
        for (Type t = type; t.Assembly == Game; t = t.BaseType)
        {
            foreach (FieldInfo field in t.GetFields(AllFields))
            {
                if ((field.IsPublic || field.IsDefined(typeof(SerializeField))) && !field.IsDefined(typeof(HideInInspector)) && !field.IsDefined(typeof(NonSerializedAttribute)))
                {
                    yield return field;
                }
            }
        }
    }

    /// <summary>
    /// What the field points at: the scene's component of a game type (made if missing), a new
    /// child named after the field carrying the engine type, a prefab under the prefab root.
    /// </summary>
    static object ValueFor(FieldInfo field, Transform at)
    {
        Type type = field.FieldType;
        if (type.IsArray && ArraySizes.TryGetValue(field.Name, out int length))
        {
            Array array = Array.CreateInstance(type.GetElementType(), length);
            for (int i = 0; i < length; i++)
            {
                array.SetValue(Make(type.GetElementType(), at, field.Name + i), i);
            }
            return array;
        }
        if (type != typeof(GameObject) && !typeof(Component).IsAssignableFrom(type))
        {
            return null;
        }
        if (field.Name == "myTransform")
        {
            return at;
        }
        if (field.Name.EndsWith("Prefab") || field.Name == "oneAchievement")
        {
            return Template(type, field.Name);
        }
        Component existing = type.Assembly == Game && type != typeof(FlashAnimation)
            ? Engine.FindAll<Component>(true).FirstOrDefault(c => c.GetType() == type) : null;
        Component made = existing ?? Make(type == typeof(GameObject) ? typeof(Transform) : type, at, field.Name);
        return type == typeof(GameObject) ? (object)made.gameObject : made;
    }

    /// <summary>
    /// A prefab under the inactive root: an Image, then a label (message rows) or a highlight and
    /// a medal image before the fields (rows of a game type).
    /// </summary>
    static object Template(Type type, string name)
    {
        GameObject go = NewObject(name, prefabs);
        go.AddComponent<Image>();
        if (type != typeof(GameObject))
        {
            Make(typeof(Image), go.transform, "Highlight");
            Make(typeof(Image), go.transform, "Medal");
            return Attach(go, type);
        }
        if (name == "oneAchievement")
        {
            Make(typeof(Image), go.transform, "Icon");
            go.AddComponent<FlashAnimation>();
        }
        Make(typeof(Text), go.transform, "Label");
        return go;
    }

    static void Set(object target, string fieldName, object value)
    {
        for (Type t = target.GetType(); t != null; t = t.BaseType)
        {
            t.GetField(fieldName, AllFields)?.SetValue(target, value);
        }
    }

    static void Deactivate(params Component[] components)
    {
        Array.ForEach(components, c => c.gameObject.SetActive(false));
    }

    static IEnumerable<string> Guns(WeaponCategory category)
    {
        return WeaponUpgradeDataHolder.Instance.weaponUpgradeDataList.Where(w => w.weaponCategory == category).Select(w => w.name);
    }

    #endregion

    #region Scenes

    /// <summary>
    /// The first scene: the logo, the loading screen under the GUIManager root, and the managers
    /// the game keeps across scenes.
    /// </summary>
    static void BuildLogo()
    {
        Transform gui = NewObject("GUIManager", null).transform;
        Attach(gui.gameObject, typeof(GUIManager));
        Add<ScreenFader>(gui).gameObject.AddComponent<Image>().color = Color.clear;
        LoadingPanel loading = Add<LoadingPanel>(gui, null, false);
        loading.gameObject.AddComponent<Image>();
        Make(typeof(Text), loading.transform, "Message");
        Add<StartScreenUIManager>(gui);
        Add<LogoReveal>(null);
        Add<LogoVideoPlayer>(null).internetTime.SetActive(false);

        Transform managers = KeptRoot("Managers");
        Type[] kept =
        {
            typeof(AWSManager), typeof(WeaponUpgradeDataHolder), typeof(PlayerUpgradeDataHolder), typeof(SaveData),
            typeof(TimerConnection), typeof(AchievementManager), typeof(AchievementMediator), typeof(UpdateChecker),
            typeof(NetworkManager), typeof(com.ixnenor.mazemilitia.GameManager), typeof(Ixnenor.MazeMilitia.Gameplaycode.DataManager),
            typeof(FireBaseHandler), typeof(FireBaseWebHouk), typeof(SendToDB), typeof(Server), typeof(HeyzapAdManager),
            typeof(MyFB), typeof(FBGraphUtility), typeof(FBAppRequestReader), typeof(AtlasManager), typeof(SpriteManager),
            typeof(PrefabManager), typeof(AudioManager), typeof(BannerEvents), typeof(GameModeManager)
        };
        foreach (Type type in kept)
        {
            Make(type, managers, type.Name);
        }
        managers.GetComponentInChildren<SaveData>().ePassword = "host-save-password";
        managers.GetComponentInChildren<Server>().serverURL = WebBackend.Start();
        FireBaseWebHouk webHook = managers.GetComponentInChildren<FireBaseWebHouk>();
        webHook.serverKey = "host-server-key";
        webHook.senderId = "host-sender-id";
        SendToDB sendToDB = managers.GetComponentInChildren<SendToDB>();
        sendToDB.DeleteRequestURL = "delete.php";
        sendToDB.UserStatusRequestURL = "userstatusrequest.php";
        sendToDB.UserStatusResponseURL = "userstatusresponse.php";
    }

    /// <summary>
    /// The main menu with every panel and popup, kept across the lobby and match scenes (those
    /// load over it); loading it again keeps the first menu, as GUIManager keeps its root.
    /// </summary>
    static void BuildMainmenu()
    {
        if (MainMenuManager.Instance)
        {
            return;
        }
        Transform root = KeptRoot("Mainmenu");
        Add<SpawnPool>(root, "inGame").poolName = "inGame";
        Type[] services =
        {
            typeof(PhotonLauncher), typeof(IAPurchaser), typeof(CurrencyManager), typeof(CharacterConfigurationData),
            typeof(TakeTrial), typeof(MainMenuRecommendItem), typeof(InGameMissionWeaponDataHolder),
            typeof(NetworkManagerEventRegister), typeof(NotificationExample)
        };
        foreach (Type type in services)
        {
            Make(type, root, type.Name);
        }
        root.GetComponentInChildren<InGameMissionWeaponDataHolder>().missionDataHolderList = Guns(WeaponCategory.Primary).Concat(Guns(WeaponCategory.Secondary))
            .Select((gun, i) => new MissionDataHolder { weaponName = gun, missionUpgradeValue = 500 + 250 * i }).ToList();
        InGameEvents events = Add<InGameEvents>(root);
        Make(typeof(Text), events.inGamePlayEventImage.transform, "EventName");
        events.inGamePlayEventImage.transform.SetParent(events.inGamePlayEvents.transform, false);
        Deactivate(events.inGamePlayEvents.transform);

        UIManager ui = Add<UIManager>(root);
        Deactivate(Fields(typeof(UIManager)).Select(f => (Component)f.GetValue(ui)).ToArray());
        Add<Status>(ui.online_CreateJoinPanel.transform).gameObject.AddComponent<Text>();
        Add<ClanTimer>(ui.clanPanel.transform);
        Add<ClanManager>(ui.transform);

        MainMenuManager menu = BuildMenu(root);
        StartGameUI startGameUI = Add<StartGameUI>(root);
        startGameUI.noInternetPopup.gameObject.AddComponent<UpdateCheckerPopUp>().playStoreURL = "market://details?id=host.store.id";
        Deactivate(startGameUI.noInternetPopup, Add<DisconnectPanel>(root), Add<InstructionPanel>(root), Add<InAppPopup>(root));
        Add<UIBorderSpriteLoad>(root);

        Transform cameraRig = NewObject("CameraRig", menu.mainmenuPanels[0].transform).transform;
        UIBackgroundCameraController camera = Add<UIBackgroundCameraController>(cameraRig, "MazeCamera");
        foreach (Transform path in new[] { camera.path1ParentTransform, camera.path2ParentTransform })
        {
            for (int i = 0; i < 4; i++)
            {
                NewObject("Point" + i, path).transform.position = new Vector3(10 * i, 5, 10 * (i % 2));
            }
        }
    }

    /// <summary>MainMenuManager with its panels; the popups and screens start hidden.</summary>
    static MainMenuManager BuildMenu(Transform root)
    {
        GameObject menuObject = NewObject("MainMenuManager", root);
        Add<ProPackTimer>(menuObject.transform, "propackTimer");
        Add<XpandBonusTimer>(menuObject.transform, "xpandBonusTimer");
        var menu = (MainMenuManager)Attach(menuObject, typeof(MainMenuManager));
        Type[] onMenuScreen = { typeof(Text), typeof(Image), typeof(Button), typeof(FlashAnimation) };
        string[] shown = { "mainMenuHeading", "propackTimer", "xpandBonusTimer", "popupSequencers", "chatPanel", "dailyGiftController", "backgroundPartical", "onlineScripts", "background" };
        foreach (Transform child in menu.transform.Cast<Transform>().ToArray())
        {
            if (!child.GetComponents<Component>().Any(c => onMenuScreen.Contains(c.GetType())))
            {
                child.SetParent(root, false);
                child.gameObject.SetActive(shown.Contains(child.name));
            }
        }
        Camera menuCamera = NewObject("MenuCamera", root).AddComponent<Camera>();
        menu.mainmenuPanels = new[] { NewObject("MovingMaze", root, false), menuCamera.gameObject };
        menu.weaponUpgrader = new List<GunWeaponUpgrader> { Add<GunWeaponUpgrader>(menu.transform, "FragGrenade"), Add<GunWeaponUpgrader>(menu.transform, "RemoteC4") };
        menu.dailyGiftController.transform.SetParent(NewObject("DailyGiftPanel", root, false).transform, false);
        menu.background.sprite = Resources.Load<Sprite>("BG/MainMenuBG");

        menu.gunSelectPanel.gunsButtons = Guns(WeaponCategory.Primary).Concat(Guns(WeaponCategory.Secondary)).Select(gun =>
        {
            Button button = Add<Button>(menu.gunSelectPanel.transform, gun);
            Add<Text>(button.transform, "Name").text = gun;
            return button;
        }).ToArray();
        InGameRespawn respawn = menu.inGameRespawn;
        respawn.primaryWeapons.name = respawn.primaryWeaponObject.name;
        respawn.secondaryWeapons.name = respawn.secondaryWeaponObject.name;
        foreach (string gun in Guns(WeaponCategory.Primary))
        {
            Add<Button>(respawn.primaryWeaponObject.content, gun).GetComponentInChildren<Text>(true).text = gun;
        }
        foreach (string gun in Guns(WeaponCategory.Secondary))
        {
            Add<Button>(respawn.secondaryWeaponObject.content, gun).GetComponentInChildren<Text>(true).text = gun;
        }
        Deactivate(respawn.buyPopup.transform, respawn.minusAnimationText, respawn.equipedImage);

        InGamePlayUi hud = menu.inGamePlayui;
        foreach (Text count in new[] { hud.pulsepistolText, hud.fragGranadeText, hud.remoterText })
        {
            count.transform.SetParent(NewObject(count.name + "Button", hud.transform).transform, false);
        }
        Set(menu.popupPanel1.gameObject.AddComponent<FlashAnimation>(), "flashObject", menu.popupPanel1.giftImage.gameObject);
        Set(menu.bannerEventPopup.gameObject.AddComponent<FlashAnimation>(), "flashObject", menu.bannerEventPopup.giftImage.gameObject);

        ExitPanelPopup exit = menu.exitPanelPopup;
        exit.dayDropDown.options = new[] { "Today", "Tomorrow" }.Select(d => new Dropdown.OptionData(d)).ToList();
        exit.hourDropDown.options = Enumerable.Range(1, 24).Select(h => new Dropdown.OptionData(h + ":00")).ToList();
        menu.levelUpgradePopup.BonusCaseValue = Enumerable.Range(1, 60).Select(level => 100 * level).ToArray();
        menu.levelUpgradePopup.BonusGoldValue = Enumerable.Range(1, 60).Select(level => 5 * level).ToArray();
        NewObject("ThirdDayDailyBonus", menu.newsFeedUiPanel.transform);
        NewObject("FifthDayDailyBonus", menu.newsFeedUiPanel.transform);
        FBLeaderboard leaderboard = Add<FBLeaderboard>(menu.profilePanel.transform);
        leaderboard.yourRank = Add<FBLeaderboardPlayer>(leaderboard.transform, "yourRank");
        BuildCharacterSelection(menu.equipmentPanel.transform);
        BuildPlayerPrefab();
        return menu;
    }

    /// <summary>The outfit grid: each item holds its marker, background and thumbnail.</summary>
    static void BuildCharacterSelection(Transform parent)
    {
        GameObject panel = NewObject("CharacterSelectionPanel", parent);
        ScrollRect scroll = Add<ScrollRect>(panel.transform, "Scroll");
        scroll.content.gameObject.AddComponent<GridLayoutGroup>();
        foreach (PlayerUpgradeData outfit in PlayerUpgradeDataHolder.Instance.playerUpgradeDataList)
        {
            GameObject item = NewObject(outfit.name, scroll.content);
            item.AddComponent<Button>();
            Make(typeof(Image), item.transform, "Selected", false);
            Make(typeof(Image), item.transform, "Background");
            Make(typeof(Image), item.transform, "Thumbnail");
        }
        NewObject("Model", panel.transform).AddComponent<Renderer>();
        var selection = (CharacterSelectionPanel)Attach(panel, typeof(CharacterSelectionPanel));
        selection.currentlySelectedCharacter = scroll.content.GetChild(0).gameObject;
        selection.modelRenderer = panel.transform.Find("Model").GetComponent<Renderer>();
    }

    /// <summary>The LAN lobby: the lobby stand-in and one host heard on the network.</summary>
    static void BuildLobbyScene()
    {
        Add<LobbyManager>(null);
        const string address = "127.0.0.1";
        UIManager.Instance.lan_JoinGamePanel.RemoveFromHostList(address);
        UIManager.Instance.lan_JoinGamePanel.broadcastResults[address] = new LanBroadcastResult { AvailablePlayerCount = 3 };
        HostData host = Add<HostData>(UIManager.Instance.lan_JoinGamePanel.transform, "HostData");
        host.ipAddress = address;
        host.hostName.text = "LAN host";
        host.modeName.text = host.gameMode.ToString();
    }

    /// <summary>
    /// The player prefab the game loads from Resources: a player carrying every gun (the
    /// equipped ones make its set, so a gun bought in the match can join it) and the explosives
    /// (the remote bomb with both views), and the gun models.
    /// </summary>
    static void BuildPlayerPrefab()
    {
        GameObject playerObject = NewObject(PrefabManager.PlayerPrefabName, prefabs);
        playerObject.AddComponent<PhotonView>();
        playerObject.AddComponent<PlayerManager>();
        playerObject.AddComponent<WeaponManagerPhoton>();
        foreach (string gun in Guns(WeaponCategory.Primary).Concat(Guns(WeaponCategory.Secondary)).Concat(new[] { "FragGrenade", "RemoteC4" }))
        {
            var weapon = Add<WeaponCommonProperties>(playerObject.transform, gun);
            weapon.weaponId = WeaponUpgradeDataHolder.Instance.GetWeaponUpgradeDataOf(gun).weaponId;
            weapon.weaponType = gun == "FragGrenade" ? WeaponType.Grenade : gun == "RemoteC4" ? WeaponType.Remoter : WeaponType.Gun;
            weapon.magazineSize = weapon.weaponType == WeaponType.Gun ? 30 : 1;
            weapon.CurrentAmmo = weapon.magazineSize;
            weapon.TotalAmmo = weapon.weaponType == WeaponType.Gun ? 90 : 2;
        }
        ((RemoterEventRegister)Attach(playerObject.transform.Find("RemoteC4").gameObject, typeof(RemoterEventRegister))).isFPS = true;
        GameObject model = NewObject("Model", playerObject.transform);
        foreach (string gun in Guns(WeaponCategory.Primary))
        {
            NewObject(gun, model.transform, false);
        }
        model.AddComponent<PlayerSelectGunChecker>();
        Resources.Add(PrefabManager.PlayerPrefabName, playerObject);
    }

    /// <summary>The gun trial: the local player alone, as a scene object.</summary>
    static void BuildTrial()
    {
        Add<CameraManager>(null);
        Object.Instantiate(Resources.Load<GameObject>(PrefabManager.PlayerPrefabName));
    }

    /// <summary>
    /// The match: its GameManager and the managers the HUD asks; the players come through Photon.
    /// </summary>
    static void BuildMatch()
    {
        Add<CameraManager>(null);
        Add<PhotonPlayerInstantiation>(null);
        Add<WeaponSetManager>(null);
        Add<GunPickupObjectHandle>(null, "GunPickup", false);
        Add<MatchGameManager>(null, "GameManager");
    }

    #endregion
}
