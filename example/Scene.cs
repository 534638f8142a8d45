// The scene a Unity build would load, built in code: every manager, panel, text, image and button
// the scripts read, the fighter prefabs, pools, camera, audio and legacy clips, with the assets of
// src/Data. Buttons are wired to the public methods they call, as in the scene file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Spine.Unity;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Purchasing;
using UnityEngine.UI;

public partial class Scene
{
    /// <summary>
    /// Parent of the managers, camera, canvas and background that Create makes. The effect and
    /// hazard prefabs come from GameObject.CreatePrefab and are not placed under it.
    /// </summary>
    public GameObject root;
    public GameObject loadingPage;
    /// <summary>
    /// Starts inactive. The LoadingPage component on loadingPage holds it as uiMain.
    /// </summary>
    public GameObject mainUI;

    /// <summary>
    /// Read from the Data folder at the start of Create, so each manager built afterwards can be
    /// given them.
    /// </summary>
    public GameConfig config;
    public WeaponData weapons;
    public ItemData items;
    public ComboData combos;

    /// <summary>
    /// Builds a fresh scene that saves into saveDir and plays the loading page.
    /// </summary>
    public static Scene Build(string saveDir, int seed = 0, bool android = false)
    {
        Engine.Reset();
        // The save directory and persistentDataPath are set before any component is created, so
        // scripts that read persistentDataPath while Create runs already see saveDir.
        Directory.CreateDirectory(saveDir);
        Application.persistentDataPath = saveDir;
        Application.platform = android ? RuntimePlatform.Android : RuntimePlatform.WindowsPlayer;
        // Seeding Unity's Random makes two builds with the same seed draw the same values.
        UnityEngine.Random.InitState(seed);
        var scene = new Scene();
        Engine.BeginLoad();
        scene.Create();
        Engine.EndLoad();
        // The clip has one event at 2 seconds that names OnLoadComplete. It is played only after
        // EndLoad.
        scene.loadingPage.GetComponent<Animation>().Play("LoadingPage");
        return scene;
    }

    /// <summary>
    /// Makes an empty instance of T and overwrites its serialized fields from the JSON file. For
    /// example, Load&lt;GameConfig&gt;("GameConfig") reads Data/GameConfig.json under
    /// AppContext.BaseDirectory. A missing file makes File.ReadAllText throw.
    /// </summary>
    public static T Load<T>(string file) where T : ScriptableObject
    {
        var asset = ScriptableObject.CreateInstance<T>();
        JsonUtility.FromJsonOverwrite(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Data", file + ".json")), asset);
        return asset;
    }

    private void Create()
    {
        config = Load<GameConfig>("GameConfig");
        weapons = Load<WeaponData>("WeaponData");
        items = Load<ItemData>("ItemData");
        combos = Load<ComboData>("ComboData");
        root = new GameObject("Scene");

        var gameManager = Add<GameManager>(Obj("GameManager", root));
        gameManager.weaponData = weapons;
        gameManager.itemData = items;
        gameManager.config = config;
        var itemPooler = Add<ItemPooler>(Obj("ItemPooler", root));
        gameManager.itemPooler = itemPooler;

        var audio = Add<AudioManager>(Obj("AudioManager", root));
        // clickAudio must be set before the first Btn call, because every button adds a persistent
        // listener on it. This is why the AudioManager is made before any UI.
        clickAudio = audio;
        audio.audioCount = 5;
        audio.listClip = new List<ClipInfor>();
        // One SoundFx entry per AudioType value, with a clip named after it at volume 1, so a
        // lookup by any AudioType finds a clip.
        foreach (AudioType type in Enum.GetValues(typeof(AudioType)))
        {
            audio.listClip.Add(new ClipInfor { soundType = SoundType.SoundFx, type = type, clip = new AudioClip(type.ToString()), volume = 1 });
        }
        // Each source is a child AudioSource whose clip has its own name. The fields are set
        // through Set, which reaches private serialized fields as well.
        Set(audio, "musicAudio", Sound(audio.gameObject, "Music"));
        Set(audio, "ingameAudio", Sound(audio.gameObject, "IngameMusic"));

        var camera = Obj("Main Camera", root);
        // The MainCamera tag is what Camera.main looks up.
        camera.tag = "MainCamera";
        Add<Camera>(camera).orthographicSize = 3.6f;
        Add<Resolution>(camera);
        // The background starts inactive and sits under root, not the camera. MultiTarget gets it
        // through its background field, and CreatePlay gets its GameObject.
        var background = Add<SpriteRenderer>(Obj("Background", root, false));
        var multiTarget = Add<MultiTarget>(camera);
        multiTarget.targets = new List<Transform>();
        multiTarget.minZoom = 3f;
        multiTarget.maxZoom = 5f;
        multiTarget.smoothTime = 0.2f;
        multiTarget.zoomLimited = 10f;
        multiTarget.bgs = new List<Sprite> { new Sprite("BossBg"), new Sprite("SurvivalBg"), new Sprite("CampaignBg1"), new Sprite("CampaignBg2") };
        multiTarget.pointerPlayer = Obj("PointerPlayer", root, false);
        Set(multiTarget, "background", background);

        var effects = Add<EffectPooler>(Obj("EffectPooler", root));
        effects.pools = new List<EffectPool>();
        // One pool per EffectType value, so EffectPooler.GetObject finds a prefab for every type.
        // Each prefab carries a ParticleSystem and a SelfDestruct set to 0.5.
        foreach (EffectType type in Enum.GetValues(typeof(EffectType)))
        {
            var effect = GameObject.CreatePrefab(type.ToString());
            Add<ParticleSystem>(effect);
            Add<SelfDestruct>(effect).selfdestruct_in = 0.5f;
            effects.pools.Add(new EffectPool { prefab = effect, type = type });
        }

        var environment = Add<EnvironmentController>(Obj("EnvironmentController", root));
        CreateHazards(environment);

        var canvas = UI("Canvas", root);
        loadingPage = UI("LoadingPage", canvas);
        // Only loadingPage is active at first; mainUI waits under the same canvas.
        mainUI = UI("MainUI", canvas, false);
        Add<LoadingPage>(loadingPage).uiMain = mainUI;
        Add<Animation>(loadingPage).AddClip("LoadingPage", 2f, new AnimationEvent(2f, "OnLoadComplete"));

        // The Create helpers fill this UIManager in order. Shop and inventory are also handed back
        // to GameManager.
        var ui = Add<UIManager>(mainUI);
        CreateHome(ui, gameManager, audio);
        CreateCampaignMap(ui);
        CreateBossMap(ui);
        gameManager.shop = CreateShop(ui, itemPooler);
        gameManager.inventory = CreateInventory(ui);
        CreateCharacter(ui);
        CreatePlay(ui, background.gameObject);
    }

    /// <summary>
    /// The home page, its top bar and menu buttons, and the plain panels (daily quest, free reward,
    /// settings) whose buttons call GameManager, AudioManager and UIManager directly.
    /// </summary>
    private void CreateHome(UIManager ui, GameManager gameManager, AudioManager audio)
    {
        ui.homePageUI = UI("HomePage", mainUI);
        ui.playerCoinTxt = Label("Coin", ui.homePageUI);
        ui.playerGemTxt = Label("Gem", ui.homePageUI);
        ui.centerHome = UI("CenterHome", ui.homePageUI);
        ui.mapChoose = UI("MapChoose", ui.homePageUI);
        Btn("Campaign", ui.mapChoose, ui.ShowCampaignStage);
        Btn("Survival", ui.mapChoose, ui.OnPlaySurvivalMode);
        Btn("BossMode", ui.mapChoose, ui.ShowBossStage);
        Btn("Shop", ui.homePageUI, ui.ShowShop);
        Btn("Inventory", ui.homePageUI, ui.ShowInventory);
        Btn("Character", ui.homePageUI, ui.ShowCharacterUI);
        Btn("DailyQuest", ui.homePageUI, ui.ShowDailyQuest);
        Btn("FreeReward", ui.homePageUI, ui.ShowFreeReward);
        Btn("Settings", ui.homePageUI, ui.ShowSettings);
        Btn("Test", ui.homePageUI, ui.Test);

        // The quest, reward and settings panels start inactive. Each has a button back to
        // ShowMainPage.
        ui.dailyQuest = UI("DailyQuestPanel", mainUI, false);
        Btn("CloseQuest", ui.dailyQuest, ui.ShowMainPage);
        ui.freeRewardUI = UI("FreeRewardPanel", mainUI, false);
        Btn("CloseReward", ui.freeRewardUI, ui.ShowMainPage);
        ui.settingUI = UI("SettingsPanel", mainUI, false);
        // Each settings button sets the same value on GameManager and on AudioManager, with 1 for
        // on and 0 for off.
        Btn("MusicOn", ui.settingUI, () => { gameManager.SetMusic(1); audio.SetMusic(1); });
        Btn("MusicOff", ui.settingUI, () => { gameManager.SetMusic(0); audio.SetMusic(0); });
        Btn("SoundOn", ui.settingUI, () => { gameManager.SetSound(1); audio.SetSoundAudio(1); });
        Btn("SoundOff", ui.settingUI, () => { gameManager.SetSound(0); audio.SetSoundAudio(0); });
        Btn("CloseSettings", ui.settingUI, ui.ShowMainPage);
    }

    private static void CreateHazards(EnvironmentController environment)
    {
        // Each field gets a prefab of its own from Hazard, named after the hazard.
        environment.groundHeat = Hazard("HeatGround");
        environment.guillotine = Hazard("Guillotine");
        environment.wallSpike = Hazard("WallSpike");
        environment.iceSpike = Hazard("IceSpike");
        environment.thunder = Hazard("Thunder");
        environment.magicGround = Hazard("MagicGround");
        environment.laser = Hazard("Laser");
    }

    /// <summary>
    /// A hazard prefab whose trigger covers the player's body at its stand (x -0.6), seen from the
    /// world or from the camera it may be parented to.
    /// </summary>
    private static GameObject Hazard(string name)
    {
        var hazard = GameObject.CreatePrefab(name);
        hazard.transform.position = new Vector3(-0.6f, 1f, 0);
        var collider = Add<CircleCollider2D>(hazard);
        collider.radius = 0.3f;
        // As a trigger, the collider reports overlaps to EnvironmentDamage.OnTriggerEnter2D
        // instead of pushing bodies apart. That handler only damages colliders tagged Body under a
        // Player.
        collider.isTrigger = true;
        Add<EnvironmentDamage>(hazard);
        return hazard;
    }

    #region Building blocks

    /// <summary>
    /// The AudioManager whose click sound every button plays.
    /// </summary>
    private static AudioManager clickAudio;

    /// <summary>
    /// The child keeps its local transform because worldPositionStays is false. A null parent
    /// leaves it at the top level, and active false makes it start inactive.
    /// </summary>
    public static GameObject Obj(string name, GameObject parent, bool active = true)
    {
        var go = new GameObject(name);
        if (parent != null)
        {
            go.transform.SetParent(parent.transform, false);
        }
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// Obj plus a RectTransform, for pieces placed under the canvas.
    /// </summary>
    public static GameObject UI(string name, GameObject parent, bool active = true)
    {
        var go = Obj(name, parent, active);
        go.AddComponent<RectTransform>();
        return go;
    }

    public static T Add<T>(GameObject go) where T : Component => go.AddComponent<T>();

    public static Text Label(string name, GameObject parent, string text = "")
    {
        // With raycastTarget false, the text does not catch clicks meant for what lies beneath it.
        var label = Add<Text>(UI(name, parent));
        label.text = text;
        label.raycastTarget = false;
        return label;
    }

    public static Image Pic(string name, GameObject parent, bool active = true)
    {
        // Same as Label: the image does not take raycasts, and it may start inactive.
        var image = Add<Image>(UI(name, parent, active));
        image.raycastTarget = false;
        return image;
    }

    public static Button Btn(string name, GameObject parent, UnityAction onClick = null)
    {
        var go = UI(name, parent);
        Add<Image>(go).raycastTarget = false;
        var button = Add<Button>(go);
        // Wired in the scene, so the click stays when a script removes the listeners it added.
        button.onClick.AddPersistentListener(clickAudio, "PlayBtnClick");
        // A null onClick leaves a button that only plays the click sound.
        if (onClick != null)
        {
            button.onClick.AddListener(onClick);
        }
        return button;
    }

    private static AudioSource Sound(GameObject parent, string name)
    {
        // A child AudioSource named after its role, with a clip of the same name.
        var source = Add<AudioSource>(Obj(name, parent));
        source.clip = new AudioClip(name);
        return source;
    }

    /// <summary>
    /// A private [SerializeField] field, which the scene file sets like any other.
    /// </summary>
    public static void Set(object target, string field, object value)
    {
        // The field is looked up on the target's runtime type, public or not. An unknown name
        // makes GetField return null, so the SetValue call then throws.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
    }

    #endregion
}
