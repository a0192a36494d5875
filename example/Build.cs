using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Small helpers the scene builders share: objects are made under an inactive scene root, filled
/// in, then the root is activated as a loaded scene is.
/// </summary>
public static partial class Scenes
{
    /// <summary>Registers every scene the game opens by name (build index = level index + 4).</summary>
    public static void Register()
    {
        Engine.RegisterScene("Menu_Main", 0, BuildMenuMain);
        Engine.RegisterScene("Menu_Chargement", 1, BuildLoading);
        Engine.RegisterScene("Menu_Results", 2, BuildResults);
        for (int i = 0; i < LoadingManager.levelToLoad_Names.Length; i++)
        {
            Engine.RegisterScene(LoadingManager.levelToLoad_Names[i], i + 4, BuildLevel);
        }
    }

    public static GameObject Obj(string name, Transform parent, params Type[] components)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent, false);
        foreach (var t in components) go.AddComponent(t);
        return go;
    }

    public static T Add<T>(string name, Transform parent) where T : Component
    {
        return Obj(name, parent).AddComponent<T>();
    }

    /// <summary>A scene root, inactive while the builder fills it.</summary>
    public static Transform Root(string name)
    {
        var go = new GameObject(name);
        go.SetActive(false);
        return go.transform;
    }

    public static GameObject UI(string name, Transform parent, params Type[] components)
    {
        var go = Obj(name, parent);
        go.AddComponent<RectTransform>();
        foreach (var t in components) go.AddComponent(t);
        return go;
    }

    public static Text Label(string name, Transform parent, string text = "")
    {
        var t = UI(name, parent).AddComponent<Text>();
        t.text = text;
        return t;
    }

    /// <summary>A text whose content comes from the language table.</summary>
    public static Text Localized(string name, Transform parent, string id)
    {
        var t = Label(name, parent);
        t.gameObject.AddComponent<LanguageComponent>().language_ID = id;
        return t;
    }

    public static Button Button(string name, Transform parent, UnityAction onClick)
    {
        var go = UI(name, parent, typeof(Image));
        var b = go.AddComponent<Button>();
        if (onClick != null) b.onClick.AddListener(onClick);
        return b;
    }

    /// <summary>An on-screen area whose pointer down and up call the given methods, as an
    /// EventTrigger set in the editor does.</summary>
    public static GameObject HoldArea(GameObject go, UnityAction down, UnityAction up)
    {
        var trigger = go.AddComponent<EventTrigger>();
        foreach (var (id, call) in new[] { (EventTriggerType.PointerDown, down), (EventTriggerType.PointerUp, up) })
        {
            var entry = new EventTrigger.Entry { eventID = id };
            entry.callback.AddListener(data => call());
            trigger.triggers.Add(entry);
        }
        return go;
    }

    public static CanvasGroup Panel(string name, Transform parent)
    {
        return UI(name, parent).AddComponent<CanvasGroup>();
    }

    public static Sprite BlankSprite()
    {
        return Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), new Vector2(0.5f, 0.5f));
    }

    public static Sprite[] BlankSprites(int count)
    {
        var sprites = new Sprite[count];
        for (int i = 0; i < count; i++) sprites[i] = BlankSprite();
        return sprites;
    }

    public static AudioClip[] Clips(string name, int count)
    {
        var clips = new AudioClip[count];
        for (int i = 0; i < count; i++) clips[i] = new AudioClip { name = name + i };
        return clips;
    }

    /// <summary>The services every scene has: texts, artworks, input, sound and the screen cover.</summary>
    public static void Services(Transform root)
    {
        var language = Add<LanguageManager>("LanguageManager", root);
        language.csvFile = Resources.Load<TextAsset>("Languages");
        var artworks = Add<ArtWorkLoader>("ArtWorkLoader", root);
        artworks.csvFile = Resources.Load<TextAsset>("ArtWorks");
        var touch = Add<TouchManager>("TouchManager", root);
        touch.platformSpecificSprites_Close = BlankSprites(3);
        touch.platformSpecificSprites_Validate = BlankSprites(3);
        Add<SwipeManager>("SwipeManager", root);
        SoundService(root);
        Panel("Transition", root).gameObject.AddComponent<Transition>();
    }

    static void SoundService(Transform root)
    {
        var sound = Add<SoundManager>("SoundManager", root);
        sound.sounds = new[] { new SoundManager.Sound { clips = Clips("absorb", 2) }, new SoundManager.Sound { clips = Clips("addGem", 2) } };
        sound.uiClips = Clips("ui", 2);
        sound.fx_AudioSource = Add<AudioSource>("FX", sound.transform);
        sound.ui_AudioSource = Add<AudioSource>("UI", sound.transform);
        sound.gem_AudioSource = Add<AudioSource>("Gem", sound.transform);
        sound.music_AudioSources = new AudioSource[2];
        for (int i = 0; i < 2; i++)
        {
            var track = Add<AudioSource>("Music" + i, sound.transform);
            track.clip = Clips("music", 1)[0];
            track.loop = true;
            track.playOnAwake = i == 0;
            sound.music_AudioSources[i] = track;
        }
    }

    /// <summary>Activates a built scene root, as Unity does when a scene is loaded.</summary>
    public static void Open(Transform root)
    {
        root.gameObject.SetActive(true);
    }
}
