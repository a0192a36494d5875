using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The one small level served for all seven level names: a floor along +Z with the start at z=0,
/// then the tutorial, three gems, the artwork, the spawn point, the door (two gems) and, beyond it,
/// the end zone; a wall stands left of the path and a kill zone to the right.
/// </summary>
public static partial class Scenes
{
    // Layers: triggers and the player sit on "Ignore Raycast" so clicks reach the ground and the door.
    const int IgnoreRaycastLayer = 2, MapLayer = 9, WallLayer = 10;

    static void BuildLevel()
    {
        var root = Root("Level");
        Services(root);
        var material = new Material(Shader.Find("Standard"));
        var boid = BoidPrefab(material);

        // Ground 20 x 40, top at y=0 (edges at x=±10, z=-8 and z=32), and a wall beside the path.
        Solid("Ground", root, new Vector3(0, -0.5f, 12), new Vector3(20, 1, 40), MapLayer);
        Solid("Wall", root, new Vector3(-4, 1, 6), new Vector3(4, 2, 0.5f), WallLayer);

        Add<BoidManager>("BoidManager", root);
        var gemManager = Add<GemManager>("GemManager", root);
        gemManager.loseGemsLayerMask = 1 << WallLayer;
        var gemPrefab = Prefab("Gem");
        GemParts(gemPrefab, boid, material, 0);
        gemManager.gemPrefab = Engine.MakePrefab(gemPrefab);

        var start = Obj("Start", root).transform;
        var player = BuildPlayer(root, start, boid, material);
        BuildCamera(root, player);
        var wayPoint = Add<WayPoint>("WayPoint", root);
        wayPoint.spriteRenderer = Add<SpriteRenderer>("Marker", wayPoint.transform);
        wayPoint.spriteRenderer.sprite = BlankSprite();

        // Along the path: tutorial, gems, artwork, spawn point, door, end zone; kill zone aside.
        BuildTutorial(root);
        for (int i = 0; i < 3; i++)
        {
            GemParts(Place(Obj("Gem" + i, root), new Vector3(0, 0.5f, 3 + 1.5f * i)), boid, material, i);
        }

        var artWork = Trigger("ArtWork", root, new Vector3(0, 0, 7.5f), Vector3.one).AddComponent<ArtWork>();
        artWork.id = 0;
        artWork.clip = new AudioClip { name = "artwork" };
        Add<Animator>("Model", artWork.transform);

        Trigger("SpawnPoint", root, new Vector3(0, 0, 9.5f), new Vector3(4, 1, 1)).AddComponent<SpawnPoint>();

        var kill = Trigger("KillZone", root, new Vector3(5, 0, 8), new Vector3(2, 1, 2)).AddComponent<KillZone>();
        kill.audioClips = Clips("kill", 1);
        Sound(kill.gameObject, kill.audioClips[0]);

        // The door: its own collider takes the clicks; its group (panel and a blocker across the
        // floor on the wall layer) is a sibling, so a click on the blocker is not taken for the door.
        var group = Obj("DoorGroup", root);
        var panel = Place(Obj("DoorPanel", group.transform), new Vector3(0, 1.25f, 12));
        panel.transform.localScale = new Vector3(3, 2.5f, 0.3f);
        var panelRenderer = panel.AddComponent<MeshRenderer>();
        panelRenderer.sharedMaterial = material;
        Solid("DoorBlocker", group.transform, new Vector3(0, 1, 12), new Vector3(20, 2, 0.5f), WallLayer);
        var door = Place(Obj("Door", root), new Vector3(0, 1.25f, 12)).AddComponent<Door>();
        Box(door.gameObject, new Vector3(3, 2.5f, 1), false);
        Sound(door.gameObject, null);
        door.id = 0;
        door.requiredGems = 2;
        door.openGroup = group;
        door.targetRenderer = panelRenderer;

        var end = Trigger("EndZone", root, new Vector3(0, 0, 16), new Vector3(6, 1, 1)).AddComponent<EndZoneTrigger>();
        end.audioSource = Sound(end.gameObject, new AudioClip { name = "end" });
        end.delay = 1;

        var canvas = UI("Canvas", root).transform;
        BuildPauseMenu(root, canvas);
        BuildPanels(root, canvas);
        Open(root);
    }

    /// <summary>The first tutorial (id 0, text TUTO_&lt;level&gt;_1), in the levels whose text the table has.</summary>
    static void BuildTutorial(Transform root)
    {
        string level = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
        if (!Resources.Load<TextAsset>("Languages").text.Contains("TUTO_" + level + "_1,")) return;
        var tutorial = Trigger("Tutorial", root, new Vector3(0, 0, 1.2f), new Vector3(4, 1, 0.8f)).AddComponent<PopupInfo_Trigger>();
        tutorial.boxCollider = tutorial.GetComponent<BoxCollider>();
        tutorial.boxCollider.enabled = false; // enabled by its Start unless the tutorial is done
        tutorial.id = 0;
        tutorial.iconType = PopupInfo.IconType.Tap;
        var feedback = Prefab("TutorialMarker");
        feedback.AddComponent<SpriteRenderer>().sprite = BlankSprite();
        tutorial.feedbackPrefab = Engine.MakePrefab(feedback);
    }

    /// <summary>An inactive object outside the scene, filled in and then made a prefab.</summary>
    static GameObject Prefab(string name)
    {
        var go = new GameObject(name);
        go.SetActive(false);
        return go;
    }

    static GameObject Place(GameObject go, Vector3 position)
    {
        go.transform.position = position;
        return go;
    }

    static BoxCollider Box(GameObject go, Vector3 size, bool trigger)
    {
        var box = go.AddComponent<BoxCollider>();
        box.size = size;
        box.isTrigger = trigger;
        return box;
    }

    /// <summary>A solid box collider on the given layer.</summary>
    static GameObject Solid(string name, Transform parent, Vector3 position, Vector3 size, int layer)
    {
        var go = Place(Obj(name, parent), position);
        go.layer = layer;
        Box(go, size, false);
        return go;
    }

    /// <summary>A trigger box standing on the ground at position (so a warp there lands on the
    /// ground); clicks pass through it.</summary>
    static GameObject Trigger(string name, Transform parent, Vector3 position, Vector3 size)
    {
        var go = Place(Obj(name, parent), position);
        go.layer = IgnoreRaycastLayer;
        Box(go, size, true).center = new Vector3(0, size.y / 2 + 0.05f, 0);
        return go;
    }

    static AudioSource Sound(GameObject go, AudioClip clip)
    {
        var source = go.AddComponent<AudioSource>();
        source.clip = clip;
        return source;
    }

    /// <summary>One swarm particle: a mesh with a sprite child (Boids reads both).</summary>
    static GameObject BoidPrefab(Material material)
    {
        var go = Prefab("Boid");
        go.AddComponent<MeshRenderer>().sharedMaterial = material;
        Add<SpriteRenderer>("Sprite", go.transform).sprite = BlankSprite();
        return Engine.MakePrefab(go);
    }

    static void Swarm(Boids swarm, Transform center, GameObject boid, Material material, int amount)
    {
        swarm.prefab = boid;
        swarm.center = center;
        swarm.amount = amount;
        swarm.sampleMeshMaterial = material;
        // Tuned as a scene would be: tight rings that turn back quickly to their centre.
        swarm.targetSpeed = 20;
        swarm.minDistance = 0.1f;
        swarm.maxDistance = 0.25f;
    }

    /// <summary>A gem: its swarm (added first, since Gem.Start uses the swarm's arrays), the gem,
    /// its pick-up trigger and sound.</summary>
    static Gem GemParts(GameObject go, GameObject boid, Material material, int id)
    {
        go.layer = IgnoreRaycastLayer;
        var swarm = go.AddComponent<GemBoids>();
        Swarm(swarm, go.transform, boid, material, 6);
        swarm.meshTransform = go.transform;
        var gem = go.AddComponent<Gem>();
        gem.id = id;
        gem.gemBoid = swarm;
        gem.boidCenter = go.transform;
        Box(go, Vector3.one * 0.8f, true).center = new Vector3(0, 0.1f, 0);
        Sound(go, null);
        return gem;
    }

    static Player BuildPlayer(Transform root, Transform start, GameObject boid, Material material)
    {
        var go = Obj("Player", root);
        go.tag = "Player";
        go.layer = IgnoreRaycastLayer;
        Box(go, new Vector3(0.6f, 1, 0.6f), true).center = new Vector3(0, 0.55f, 0);
        go.AddComponent<UnityEngine.AI.NavMeshAgent>();
        var player = go.AddComponent<Player>();
        player.meshTransform = Place(Obj("Mesh", go.transform), new Vector3(0, 0.5f, 0)).transform;
        player.fallLayerMask = 1 << MapLayer;
        player.collisionMaskLayer = 1 << WallLayer;
        player.debugCollisions = false;
        player.lastSpawnPoint = start; // until a spawn point is entered
        player.movementAudioSource = Sound(go, null);
        player.movementLoopSource = Sound(go, new AudioClip { name = "movementLoop" });
        player.fxAudioSource = Sound(go, null);
        player.tapSource = Sound(go, null);
        player.gem_clips = Clips("gem", 3);
        player.movementClips = Clips("step", 3);
        player.getHit_Clip = new AudioClip { name = "getHit" };
        player.appear_Clip = new AudioClip { name = "appear" };
        player.respawn_Clip = new AudioClip { name = "respawn" };
        player.touchClip = new AudioClip { name = "touch" };

        var boids = Add<PlayerBoids>("PlayerBoids", root);
        Swarm(boids, Place(Obj("BoidsCenter", go.transform), new Vector3(0, 0.5f, 0)).transform, boid, material, 12);
        boids.audioSource_Loop = Sound(boids.gameObject, null);
        boids.audioSource_FX = Sound(boids.gameObject, null);
        boids.charge_Clip = new AudioClip { name = "charge" };
        boids.shockWave_Clip = new AudioClip { name = "shockWave" };
        boids.holdCharge = new AudioClip { name = "holdCharge" };
        player.boids = boids;
        return player;
    }

    /// <summary>The camera 7 up and 6 behind the player, looking 50° down the +Z path.</summary>
    static void BuildCamera(Transform root, Player player)
    {
        var go = Place(Obj("Main Camera", root), new Vector3(0, 7, -6));
        go.tag = "MainCamera";
        go.transform.rotation = Quaternion.Euler(50, 0, 0);
        var follow = go.AddComponent<CameraBehavior>();
        follow._camera = go.AddComponent<Camera>();
        follow.initDecal = new Vector3(0, 7, -6);
        follow.enableMovement = true;
        follow.followingPlayer = true;
        follow.targetPosition = player.transform;
    }

    static void BuildPauseMenu(Transform root, Transform canvas)
    {
        var manager = Add<GameManager>("GameManager", root);
        var menu = Panel("PauseMenu", canvas);
        Label("Title", menu.transform, "Pause");
        var buttons = UI("Buttons", menu.transform);
        var confirm = Button("ConfirmButton", buttons.transform, manager.Confirm);
        Localized("Text", confirm.transform, "_main_menu_quit");
        var cancel = Button("CancelButton", buttons.transform, manager.Cancel);
        Localized("Text", cancel.transform, "_menu_back");
        manager.menuAnimator = menu.gameObject.AddComponent<Animator>();
        manager.menuGroup = menu.gameObject;
        manager.buttonObj = buttons;
        manager.confirmButton = confirm.gameObject;
        manager.cancelButton = cancel.gameObject;

        // The on-screen hold button (mobile only; GameManager hides it elsewhere).
        var pause = UI("PauseButton", canvas, typeof(Image));
        var pauseButton = pause.AddComponent<PauseButton>();
        pauseButton.fillImage = UI("Fill", pause.transform).AddComponent<Image>();
        manager.pauseButton_Obj = HoldArea(pause, pauseButton.OnPointerDown, pauseButton.OnPointerUp);

        // A 10 s hold on this area toggles the fps panel.
        HoldArea(UI("FpsArea", canvas, typeof(Image)), manager.OnPointerHold, manager.OnPointerUp);
        var fps = Panel("FPS", canvas);
        fps.gameObject.AddComponent<DisplayFPS>().fpsText = Label("Text", fps.transform);
        manager.fpsGroup = fps.gameObject;
    }

    /// <summary>The in-level panels: tutorial popup, gem counter, joystick target, artwork prompt
    /// and description, and the cutscene cover.</summary>
    static void BuildPanels(Transform root, Transform canvas)
    {
        int icons = System.Enum.GetValues(typeof(PopupInfo.IconType)).Length;
        var popupGroup = Panel("PopupInfo", canvas);
        popupGroup.alpha = 0;
        var popup = popupGroup.gameObject.AddComponent<PopupInfo>();
        popup.rectTransform = popupGroup.GetComponent<RectTransform>();
        popup.audioSource = Sound(popup.gameObject, null);
        popup.group = UI("Group", popup.transform, typeof(Image));
        popup.backgroundImage = popup.group.GetComponent<Image>();
        popup.iconImage = UI("Icon", popup.group.transform).AddComponent<Image>();
        popup.uiText = Label("Text", popup.group.transform);
        var close = Button("CloseButton", popup.group.transform, popup.Hide);
        close.gameObject.AddComponent<PlatformSpecificImage>().type = PlatformSpecificImage.Type.Cancel;
        popup.iconSprites = BlankSprites(icons);
        popup.iconSprites_Desktop = BlankSprites(icons);
        popup.iconSprites_Joystick = BlankSprites(icons);
        popup.backgroundSprites = BlankSprites(2);

        var counter = Panel("GemDisplay", canvas);
        var display = counter.gameObject.AddComponent<GemDisplay>();
        display.canvasGroup = counter;
        display.targetRectTransform = UI("Target", counter.transform).GetComponent<RectTransform>();
        display.rectTransform_Lign = UI("Line", counter.transform, typeof(Image)).GetComponent<RectTransform>();
        display.rectTransform_Group = UI("Group", counter.transform).GetComponent<RectTransform>();
        display.counter_RectTransform = UI("Counter", display.rectTransform_Group, typeof(Image)).GetComponent<RectTransform>();
        display.counter_RectTransform.anchoredPosition = new Vector2(60, 0);
        display.gemCount_Text = Label("Count", display.counter_RectTransform);
        Label("Slash", display.counter_RectTransform, "/");
        display.gemMax_Text = Label("Max", display.counter_RectTransform);
        display.decalToTarget_Right = new Vector2(0.08f, 0.1f);
        display.decalToTarget_Left = new Vector2(-0.08f, 0.1f);
        display.minX = 0.05f;
        display.maxX = 0.85f;
        display.minY = 0.1f;
        display.maxY = 0.9f;

        var target = Panel("ActivableTarget", canvas);
        target.gameObject.AddComponent<Image>();
        Add<DisplayActivables>("DisplayActivables", root).activableTarget = target.gameObject.AddComponent<ActivableTarget>();

        var descriptionGroup = Panel("ArtWorkDescription", canvas);
        Sound(descriptionGroup.gameObject, null);
        var description = descriptionGroup.gameObject.AddComponent<ArtWorkDescription>();
        description.inGame = true;
        description.category_Text = Label("Category", description.transform);
        description.title_Text = Label("Title", description.transform);
        description.authorName_Text = Label("Author", description.transform);
        description.description_Text = Label("Description", description.transform);
        description.image = UI("Image", description.transform).AddComponent<Image>();
        description.image.gameObject.AddComponent<AspectRatioFitter>();
        Button("CloseButton", description.transform, description.Hide);

        var bonusGroup = Panel("BonusFeedback", canvas);
        var bonus = bonusGroup.gameObject.AddComponent<BonusFeedback>();
        bonus.uiText = Label("Text", bonus.transform);
        bonus.touchGroup = Button("ShowArtworkButton", bonus.transform, bonus.ShowArtWork).gameObject;
        bonus.joystickGroup = UI("ShowArtworkHint", bonus.transform, typeof(Image));

        Panel("Cutscene", canvas).gameObject.AddComponent<Cutscene>();
    }
}
