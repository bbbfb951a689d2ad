// The host's part: builds the Splash and Game scenes as Unity's scene files would (objects, components, serialized values, button wiring).
using System;
using Lean.Touch;
using SPIN;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// These are the names of the skin sprites. SkinSelector asks SpriteManager for skins by
    /// spriteName, and the sprite sets key their sprites by name.
    /// </summary>
    public static readonly string[] skinSprites = { "skin_core", "skin_1", "skin_2", "skin_3", "skin_4", "skin_5", "skin_6", "skin_7" };
    /// <summary>
    /// Index 0 colours the player, and 1 to 3 colour Enemy1 to Enemy3.
    /// </summary>
    static readonly Color[] _colors = { new Color(0.2f, 0.8f, 1f), new Color(1f, 0.4f, 0.3f), new Color(0.5f, 1f, 0.4f), new Color(1f, 0.9f, 0.2f) };

    /// <summary>
    /// Program calls this before loading Splash, so both scene names are known by the time they are
    /// loaded.
    /// </summary>
    public static void register()
    {
        StandIn.AddScene("Splash", buildSplash);
        StandIn.AddScene("Game", buildGame);
    }

    /// <summary>
    /// SetParent with false keeps the new object's local position, rotation and scale, so the
    /// object sits at its parent's origin.
    /// </summary>
    static GameObject make(string name, Transform parent, params Type[] components)
    {
        var go = new GameObject(name, components);
        if (parent != null) go.transform.SetParent(parent, false);
        return go;
    }

    /// <summary>
    /// RectTransform is added first, so the object is a UI object before its other components
    /// arrive; the SkinDesc texts are positioned through it.
    /// </summary>
    static GameObject ui(string name, Transform parent, params Type[] components)
    {
        var list = new Type[components.Length + 1];
        list[0] = typeof(RectTransform);
        components.CopyTo(list, 1);
        return make(name, parent, list);
    }

    /// <summary>
    /// Makes a sprite that carries only a name, which is enough for lookups by name.
    /// </summary>
    static Sprite sprite(string name) { return new Sprite { name = name }; }

    /// <summary>
    /// Templates are deactivated before their components are added, so those components don't wake
    /// on the template itself. DontDestroyOnLoad keeps the templates when Splash gives way to Game.
    /// GetCoinUI holds an Image, so it gets the RectTransform that UI needs.
    /// </summary>
    static GameObject prefab(string name, params Type[] components)
    {
        var go = name == "GetCoinUI" ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
        go.SetActive(false);
        foreach (var type in components) go.AddComponent(type);
        UnityEngine.Object.DontDestroyOnLoad(go);
        return go;
    }

    static void buildSplash()
    {
        // Splash moves on to the Game scene.
        make("SceneTransfer", null, typeof(AsyncSceneTransfer)).GetComponent<AsyncSceneTransfer>().sceneName = "Game";
        ui("Splash", null, typeof(Image), typeof(MibeRiaSplash));

        make("GameManager", null, typeof(GameManager));
        make("FacebookManager", null, typeof(FacebookManager));
        make("toGameScene", null, typeof(toGameScene));

        var prefabs = ScriptableObject.CreateInstance<PrefabManagerScriptableObject>();
        // Fifteen templates: debris at 0 to 8, the cluster at 9, the planet at 10 and effects at
        // 11 to 14. PrefabManagerScriptableObject keys them by GameObject name, which is the name
        // callers such as SatelliteController ask for.
        var list = new GameObject[15];
        for (int i = 0; i < 9; i++) {
            var debris = prefab("Debris" + i, typeof(SpriteRenderer), typeof(CircleCollider2D), typeof(Rigidbody2D), typeof(GravityAffectee), typeof(DebrisBehaviour));
            // The collider is a trigger, so GravityAffectee's OnTriggerEnter2D runs when a
            // character touches the piece.
            debris.GetComponent<CircleCollider2D>().isTrigger = true;
            list[i] = debris;
        }
        list[9] = prefab("DebrisCluster", typeof(ClusterLifecycle));
        var planet = prefab("Planet", typeof(SpriteRenderer), typeof(CircleCollider2D), typeof(Rigidbody2D), typeof(LineRenderer), typeof(PlanetDamage), typeof(PlanetDie), typeof(OrbitalMovement));
        planet.layer = 8;
        // Radius 1 makes a planet 2 across.
        planet.GetComponent<CircleCollider2D>().radius = 1f;
        list[10] = planet;
        list[11] = prefab("HitEffect", typeof(ParticleSystem));
        list[12] = prefab("DeathParticle", typeof(ParticleSystem));
        list[13] = prefab("GetCoinUI", typeof(Image));
        list[14] = prefab("LifeLoss", typeof(ParticleSystem));
        prefabs.prefabs = list;
        // SetSerialized fills a private serialized field by its name, as a scene file would; this
        // is how the pool manager gets the template list.
        StandIn.SetSerialized(make("PoolManager", null, typeof(PoolManager)).GetComponent<PoolManager>(), "_prefabManagerSO", prefabs);

        var sprites = ScriptableObject.CreateInstance<SpriteManagerScriptableObject>();
        // Makes one sprite per rank key, named after that key.
        sprites.sprites = Array.ConvertAll(AppConst.RANKS.KEYS, sprite);
        var skins = ScriptableObject.CreateInstance<SpriteManagerScriptableObject>();
        skins.sprites = Array.ConvertAll(skinSprites, sprite);
        var spriteManager = make("SpriteManager", null, typeof(SpriteManager)).GetComponent<SpriteManager>();
        StandIn.SetSerialized(spriteManager, "_spriteManagerSO", sprites);
        StandIn.SetSerialized(spriteManager, "_skinManagerSO", skins);

        // The two AudioSources are added in this order: AudioManager takes the first for music and
        // the second for sound effects.
        var audio = make("AudioManager", null, typeof(AudioSource), typeof(AudioSource), typeof(AudioManager));
        // AudioManager finds clips by these names; any other name passed to it throws
        // KeyNotFoundException.
        StandIn.SetSerialized(audio.GetComponent<AudioManager>(), "_clips", new[] {
            new AudioClip { name = "normal" }, new AudioClip { name = "intense" }, new AudioClip { name = "explosion" }, new AudioClip { name = "death" } });

        make("IAP", null, typeof(IAPListener), typeof(IAPListenerCallbacks));
    }

    static GameObject character(string name, int layer, Color color, bool isPlayer, Vector3 position)
    {
        var types = isPlayer
            ? new[] { typeof(SpriteRenderer), typeof(CircleCollider2D), typeof(Rigidbody2D), typeof(PlayerBehaviour), typeof(PlayerGetHurt), typeof(AppliedSkin), typeof(MergeDebris), typeof(PlanetDepth), typeof(MoveToDest), typeof(TouchToMove) }
            : new[] { typeof(SpriteRenderer), typeof(CircleCollider2D), typeof(Rigidbody2D), typeof(CharacterBehaviour), typeof(CharacterGetHurt), typeof(EnemySkinSelector), typeof(MergeDebris), typeof(MoveToDest) };
        var go = make(name, null, types);
        // Each character gets its own layer: 17 for the player and 18 to 20 for Enemy1 to Enemy3.
        go.layer = layer;
        go.transform.position = position;
        go.GetComponent<CircleCollider2D>().radius = 2f;
        StandIn.SetSerialized(go.GetComponent<CharacterBehaviour>(), "_signatureColor", color);
        make("Co\u0010reForSkin0", go.transform, typeof(SpriteRenderer));
        // Children are found by name or type: CharacterBehaviour finds NameLabel by name and
        // Satellites through GetComponentInChildren.
        make("NameLabel", go.transform, typeof(Text));
        // SatelliteController finds its owner by searching up from this child.
        make("Satellites", go.transform, typeof(SatelliteController));
        var wave = make("Shockwave", go.transform, typeof(ParticleSystem), typeof(ShockwaveEffect));
        make("Ring0", wave.transform, typeof(SpriteRenderer));
        make("Ring1", wave.transform, typeof(SpriteRenderer));
        ui("DebrisFill", go.transform, typeof(Image), typeof(FillDebrisRadial));
        return go;
    }

    static Button button(string name, Transform parent, params Type[] components)
    {
        var list = new Type[components.Length + 2];
        list[0] = typeof(Image);
        list[1] = typeof(Button);
        components.CopyTo(list, 2);
        return ui(name, parent, list).GetComponent<Button>();
    }

    static void buildGame()
    {
        var cam = make("Main Camera", null, typeof(Camera), typeof(CameraBoundary), typeof(MoveCameraWithTouch));
        // Size 45 is set before Start, which is when CameraBoundary turns it into its movement
        // limits.
        cam.GetComponent<Camera>().orthographicSize = 45f;
        cam.transform.position = new Vector3(0f, 0f, -20f);
        var bg = make("BackgroundSpace", null, typeof(SpriteRenderer), typeof(BackgroundAnimation));
        bg.GetComponent<SpriteRenderer>().size = new Vector2(180f, 180f);
        make("SmallGlitter", bg.transform, typeof(ParticleSystem));

        // The player starts at the origin, and the three enemies start around it at distances from
        // 12 to 25.
        character("PlayerUFO", 17, _colors[0], true, Vector3.zero);
        var spots = new[] { new Vector3(-20f, 15f, 0f), new Vector3(22f, 10f, 0f), new Vector3(0f, -12f, 0f) };
        for (int i = 1; i < 4; i++) character("Enemy" + i, 17 + i, _colors[i], false, spots[i - 1]);

        make("KingCrown", null, typeof(SpriteRenderer));
        var canvas = ui("Canvas", null).transform;
        var board = ui("Leaderboard", canvas).transform;
        // Makes four rows spaced 60 apart, going down from y 1800 with the player's row last.
        // ScoreDisplay finds the Rank, Name and Mass children by name, and Program sorts the rows
        // by this height.
        for (int i = 0; i < 4; i++) {
            var display = ui(i < 3 ? "Score" + (i + 1) : "PlayerScore", board, i < 3 ? typeof(ScoreDisplay) : typeof(PlayerScoreDisplay));
            display.transform.position = new Vector3(0f, 1800f - i * 60f, 0f);
            foreach (var text in new[] { "Rank", "Name", "Mass" }) ui(text, display.transform, typeof(Text));
        }
        make("MassTracker", null, typeof(MassTracker));

        var edge = make("OuterEdge", null, typeof(CircleCollider2D), typeof(ParticleSystem), typeof(AudioSource), typeof(OuterEdge));
        edge.GetComponent<CircleCollider2D>().isTrigger = true;
        // Radius 130 sets the arena edge; Program steers the player back once it comes within 6 of
        // it.
        edge.GetComponent<CircleCollider2D>().radius = 130f;
        make("SafeZone", edge.transform, typeof(CircleCollider2D)).GetComponent<CircleCollider2D>().isTrigger = true;
        make("OUTER", edge.transform, typeof(ParticleSystem));
        make("-- Stage Maker ---", null, typeof(StageMaker));

        ui("GTFO", canvas, typeof(Text), typeof(GTFOMessage));
        var touchArea = ui("TouchArea", canvas, typeof(Image));
        ui("TouchPoint", touchArea.transform, typeof(Image));
        ui("InGameUI", canvas, typeof(BackToTitle));
        var kill = ui("KillMessage", canvas, typeof(Text), typeof(OnCharacterKill));
        // The kill message starts as Knocked out, with a Name child under it; Program prints both
        // after a death.
        kill.GetComponent<Text>().text = "Knocked out";
        ui("Name", kill.transform, typeof(Text));
        ui("PlayTimer", canvas, typeof(Text), typeof(PlayTimer));

        var popup = ui("PPAP", canvas, typeof(DailyPopup), typeof(BackButtonToQuit));
        var quit = ui("Quit", popup.transform);
        // The quit panel starts hidden. DailyPopup.showQuit reveals it, and its button calls
        // BackButtonToQuit.quitApplication.
        quit.SetActive(false);
        popup.GetComponent<DailyPopup>().quit = quit;
        button("QuitButton", quit.transform).onClick.AddListener(popup.GetComponent<BackButtonToQuit>().quitApplication);

        var booster = ui("BoosterPack", canvas, typeof(RawImage), typeof(BoosterPackButtonActions));
        ui("Shiny", booster.transform, typeof(Image));
        ui("Blocky", booster.transform, typeof(Image));
        var panel = ui("Panel", booster.transform, typeof(Image));
        var buy = button("BuyButton", panel.transform, typeof(IAPListener));
        // A completed purchase on BuyButton goes to the booster pack's onPurchase.
        buy.GetComponent<IAPListener>().onPurchaseComplete.AddListener(booster.GetComponent<BoosterPackButtonActions>().onPurchase);
        button("NoThanksBtn", panel.transform);
        // Clicking NoAds shows the booster pack.
        button("NoAds", canvas, typeof(NoAdsButtonAction)).onClick.AddListener(booster.GetComponent<BoosterPackButtonActions>().showSelf);

        var skinMenu = ui("SkinMenu", canvas).transform;
        var skinDesc = ui("SkinDesc", skinMenu, typeof(SkinDesc));
        // The two description lines sit 30 above and 30 below the SkinDesc centre.
        ui("DescOne", skinDesc.transform, typeof(Text)).GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 30f);
        ui("DescTwo", skinDesc.transform, typeof(Text)).GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, -30f);
        // PlayerUFO is built earlier in this method, before SkinSelector, whose Awake looks it up
        // by name. SkinDesc is passed in through the serialized field.
        StandIn.SetSerialized(ui("SkinSelector", skinMenu, typeof(SkinSelector)).GetComponent<SkinSelector>(), "_skinDesc", skinDesc.GetComponent<SkinDesc>());
        // isRight marks the next button; PrevSkin keeps false.
        button("NextSkin", skinMenu, typeof(ChangeSkinButtonActions)).GetComponent<ChangeSkinButtonActions>().isRight = true;
        button("PrevSkin", skinMenu, typeof(ChangeSkinButtonActions));
        button("BackToStart", skinMenu, typeof(BackToStartButtonActions));
        button("ExitSettings", canvas, typeof(ExitSettingsButtonActions));

        // The BGM button gets on and off icons and an Icon image child.
        var bgm = button("BGMButton", canvas, typeof(BGMButtonActions)).GetComponent<BGMButtonActions>();
        StandIn.SetSerialized(bgm, "_onIcon", sprite("icon_bgm_on"));
        StandIn.SetSerialized(bgm, "_offIcon", sprite("icon_bgm_off"));
        ui("Icon", bgm.transform, typeof(Image));
        // Program presses this button by invoking its onClick.
        button("PlayButton", canvas, typeof(PlayButtonActions));

        var result = ui("ResultUI", canvas).transform;
        var doubleCoin = button("DoubleCoinButton", result, typeof(DoubleCoinButtonAction)).transform;
        foreach (var child in new[] { "Spinner", "SpinnerSelector", "VideoIcon" }) ui(child, doubleCoin, typeof(Image));
        ui("FreeSpinLabel", doubleCoin, typeof(Text));
        ui("SpinPanel", result, typeof(YouSpinMe));

        var particleCamera = make("ParticleCamera", null, typeof(Camera));
        // The particle camera starts disabled.
        particleCamera.GetComponent<Camera>().enabled = false;
        var fanfare = make("Fanfare", particleCamera.transform);
        make("ConfettiLeft", fanfare.transform, typeof(ParticleSystem));
        make("ConfettiRight", fanfare.transform, typeof(ParticleSystem));
        make("Panpare", null, typeof(AudioSource), typeof(PanpareParticle));
        // LeanTouch supplies touch input to the scene.
        make("LeanTouch", null, typeof(LeanTouch));
    }
}
