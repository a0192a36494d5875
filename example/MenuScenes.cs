/*
 * Builds the three menu scenes entirely from code. Each Build method makes a root, adds the shared
 * services, creates the UI objects and their components, and points every field at the objects it
 * has just made. It calls Open(root) only after all of that wiring is done. Repeated shapes
 * (cards, description panels, scroll views, text buttons) come from small helpers at the bottom,
 * which return the component the caller stores. Objects that become prefabs get their clicks
 * through PrefabClick, which rebuilds the listener from a target and a method name when it wakes;
 * scene objects get plain listeners added in code.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The menu scenes: Menu_Main (wheels, gallery, options, credits), Menu_Chargement (loading
/// screen) and Menu_Results (end of level).
/// </summary>
public static partial class Scenes
{
    /// <summary>A click listener saved in a prefab: Unity keeps such calls in the copies made by
    /// Instantiate, listeners added from code are not copied.</summary>
    public class PrefabClick : MonoBehaviour
    {
        /// <summary>
        /// Component whose method is called. In copies made by Instantiate it points at the copy's
        /// own component when that component lies inside the copied hierarchy.
        /// </summary>
        public Component target;
        /// <summary>
        /// Name of a parameterless void instance method on target. A method of any other shape
        /// makes CreateDelegate throw ArgumentException in Awake.
        /// </summary>
        public string method;

        void Awake()
        {
            // Binds a UnityAction to target from the method name at wake time, so each copy gets
            // its own listener. The Button must already be on the same object.
            GetComponent<Button>().onClick.AddListener((UnityAction)Delegate.CreateDelegate(typeof(UnityAction), target, method));
        }
    }

    static void BuildMenuMain()
    {
        var root = Root("Menu_Main");
        Services(root);
        var canvas = UI("Canvas", root).transform;

        var manager = Add<MenuManager>("MenuManager", root);
        manager.gameObject.AddComponent<AudioSource>();
        var back = TextButton("ReturnButton", canvas, "_menu_back", manager.BackToMainMenu);
        back.gameObject.AddComponent<CanvasGroup>();
        manager.returnButton = back.gameObject;
        // The debug holds: 8 s on either area toggles its flag.
        HoldArea(UI("DebugArtWorkArea", canvas, typeof(Image)), manager.DebugArtWork, manager.CancelArtworkDebug);
        HoldArea(UI("WindowsDebugArea", canvas, typeof(Image)), manager.WindowsDebug, manager.CancelWindowsDebug);

        // The main wheel gets six blank card sprites, while its elements list holds five entries
        // plus a separate quit element. The first entry has an empty language id.
        var main = Roll<MenuRoll_Main>("MenuRoll_Main", canvas, 6, root);
        main.visible = true;
        main.elements = new[] { Element(""), Element("_main_menu_gallery"), Element("_main_menu_levels"),
            Element("_main_menu_options"), Element("_main_menu_credits") };
        main.quitButtonElement = Element("_main_menu_quit");
        // One level card sprite per name in LoadingManager.levelToLoad_Names, so adding a level
        // name adds a card.
        Roll<MenuRoll_Levels>("MenuRoll_Levels", canvas, LoadingManager.levelToLoad_Names.Length, root);

        BuildGalery(canvas, root);
        BuildArtWorkMenu(canvas);
        BuildDescription(canvas);
        BuildDetailedDescription(canvas);
        BuildOptions(canvas);
        BuildCredits(canvas);
        BuildFeedback(canvas);
        Open(root);
    }

    static void BuildLoading()
    {
        var root = Root("Menu_Chargement");
        Services(root);
        var panel = Panel("LoadingScreen", root);
        var loading = panel.gameObject.AddComponent<LoadingManager>();
        loading.rectTransform_Background = Rect(UI("Background", panel.transform, typeof(Image)));
        // Fill is created inside Background, so its rect is laid out relative to the background's.
        // It starts empty because Fill sets fillAmount to 0.
        loading.fillImage = Fill("Fill", loading.rectTransform_Background);
        loading.rectTransform_Fill = Rect(loading.fillImage.gameObject);
        loading.m_Text = Label("Percent", panel.transform);
        Open(root);
    }

    static void BuildResults()
    {
        var root = Root("Menu_Results");
        Services(root);
        var panel = Panel("Results", root);
        var results = panel.gameObject.AddComponent<DisplayResults>();
        // The CanvasGroup returned by Panel is the same one the results component uses as its
        // canvasGroup.
        results.canvasGroup = panel;
        results.audioSource = panel.gameObject.AddComponent<AudioSource>();
        results.title_Text = Label("Title", panel.transform);
        results.gems_FillImage = Fill("GemsFill", panel.transform);
        results.gems_Text = Label("Gems", panel.transform);
        results.maxGems_Text = Label("MaxGems", panel.transform);
        results.artWork_FillImage = Fill("ArtworksFill", panel.transform);
        results.artWork_Text = Label("Artworks", panel.transform);
        results.maxArtworks_Text = Label("MaxArtworks", panel.transform);

        var buttons = UI("Buttons", panel.transform).transform;
        results.buttonGroup = buttons.gameObject;
        // A null id makes TextButton show the fixed English text instead of a localized one.
        TextButton("NextButton", buttons, null, results.NextLevel, "Next level");
        TextButton("RedoButton", buttons, "_menu_restartLevel", results.RedoLevel);
        results.artworkButton = TextButton("ArtworksButton", buttons, "_ingame_bonus_artworkCount", results.ShowArtWorkDescriptions);

        // The artwork list hangs from the scene root, not from the results panel, so it is not a
        // child of the panel's CanvasGroup.
        var list = UI("ArtworkList", root).transform;
        results.artWorkDescriptionsParent = list.gameObject;
        results.scrollRect = Scroll(list);
        results.scrollRectTransform = Rect(results.scrollRect.gameObject);
        results.contentPanel = results.scrollRect.content;
        results.minX = -300;
        results.maxX = -600;
        // Three description slots, ArtworkDescription1 to ArtworkDescription3, are built with
        // Description inside the scroll content. Each keeps hideOnStart off and adds a count label
        // and a Locked group with localized text.
        for (int i = 0; i < 3; i++)
        {
            var d = Description("ArtworkDescription" + (i + 1), results.contentPanel);
            d.hideOnStart = false;
            d.artWorkCount_Text = Label("Count", d.transform);
            d.unlockGroup = UI("Locked", d.transform);
            Localized("Text", d.unlockGroup.transform, "_menu_artwork_locked");
        }
        // The close button sits under the list itself, beside the scroll view rather than inside
        // its content, and gets its own CanvasGroup.
        TextButton("CloseArtworksButton", list, "_menu_back", results.HideArtWorkDescriptions).gameObject.AddComponent<CanvasGroup>();
        Open(root);
    }

    // ---- Menu_Main parts ----

    static T Roll<T>(string name, Transform parent, int cards, Transform root) where T : MenuRoll
    {
        // The roll object carries a CanvasGroup before T is added. Anchor and Center are its
        // children, and Center is placed 500 units to the right in local space.
        var roll = UI(name, parent, typeof(CanvasGroup)).AddComponent<T>();
        roll.sprites = BlankSprites(cards);
        roll.anchor = UI("Anchor", roll.transform).transform;
        roll.center = UI("Center", roll.transform).transform;
        roll.center.localPosition = new Vector3(500, 0, 0);
        // The card name drops the MenuRoll_ prefix: MenuRoll_Levels gives LevelsCard and
        // MenuRoll_Main gives MainCard. The card is built under root, not under the roll.
        roll.elementPrefab = Card(name.Replace("MenuRoll_", "") + "Card", root);
        return roll;
    }

    static MenuRoll.Element Element(string id)
    {
        // Only languageID is set; the other Element fields keep their defaults.
        return new MenuRoll.Element { languageID = id };
    }

    static GameObject Card(string name, Transform root)
    {
        var card = UI(name, root, typeof(CanvasGroup));
        var e = card.AddComponent<MenuElement>();
        e.canvasGroup = card.GetComponent<CanvasGroup>();
        e.layoutGroupTransform = UI("Layout", card.transform).transform;
        e.image = Img("Image", e.layoutGroupTransform);
        e.title_Text = Localized("Title", e.layoutGroupTransform, "");
        // The LanguageComponent is read from the title object that Localized created, so Localized
        // must attach one or this field stays null.
        e.titleLanguageComponent = e.title_Text.GetComponent<LanguageComponent>();
        e.subtitle_Text = Label("Subtitle", e.layoutGroupTransform);
        e.lockGroup = UI("Lock", e.layoutGroupTransform, typeof(Image));
        // The click goes through PrefabClick because the card becomes a prefab, and a listener
        // added in code here would be lost in the copies.
        Clickable(card, e, "Select");
        return Engine.MakePrefab(card);
    }

    static void BuildGalery(Transform canvas, Transform root)
    {
        var galery = UI("GaleryMenu", canvas, typeof(CanvasGroup)).AddComponent<GaleryMenu>();
        galery.scrollRect = Scroll(galery.transform);
        galery.scrollRectTransform = Rect(galery.scrollRect.gameObject);
        galery.contentPanel = galery.scrollRect.content;
        galery.elementParent = galery.contentPanel;
        // The selector lives inside the scroll content, so it scrolls together with the elements.
        galery.selectionRectTransform = Rect(UI("Selector", galery.contentPanel, typeof(Image)));
        galery.minX = -300;
        galery.maxX = -1800;

        // The floor template is built under root, not under the gallery, and becomes
        // elementPrefab. Its Select click uses PrefabClick for the same reason as the cards.
        var floor = UI("Floor", root);
        var type = floor.AddComponent<DisplayGaleryType>();
        type.image = Img("Image", floor.transform);
        type.text_Stair = Label("Stair", floor.transform);
        type.text_Title = Label("Title", floor.transform);
        type.text_Progress = Label("Progress", floor.transform);
        Clickable(floor, type, "Select");
        galery.elementPrefab = Engine.MakePrefab(floor);
    }

    static void BuildArtWorkMenu(Transform canvas)
    {
        var menu = UI("ArtWorkMenu", canvas, typeof(CanvasGroup)).AddComponent<ArtWorkMenu>();
        menu.layoutRectTransform = Rect(UI("Header", menu.transform));
        menu.text_Stair = Label("Stair", menu.layoutRectTransform);
        menu.text_Title = Label("Title", menu.layoutRectTransform);
        menu.lockedSprite = BlankSprite();
        menu.unlockedSprite = BlankSprite();
        menu.audioClip = new AudioClip { name = "open" };
        menu.scrollRect = Scroll(menu.transform);
        menu.scrollRectTransform = Rect(menu.scrollRect.gameObject);
        menu.contentPanel = menu.scrollRect.content;
        menu.elementParent = menu.contentPanel;
        menu.selectionRectTransform = Rect(UI("Selector", menu.contentPanel, typeof(Image)));
        // The three slots stay in the scene and are not turned into prefabs, so a listener added
        // in code is enough here, unlike the cards.
        for (int i = 0; i < 3; i++)
        {
            // Button gets a null click, so the only listener is slot.Select, which is added next
            // once the DisplayArtWork exists.
            var slot = Button("ArtWork" + (i + 1), menu.contentPanel, null).gameObject.AddComponent<DisplayArtWork>();
            slot.GetComponent<Button>().onClick.AddListener(slot.Select);
            // The slot's background is the Image already on the button object, not a new child.
            slot.image = slot.GetComponent<Image>();
            slot.iconImage = Img("Icon", slot.transform);
            slot.title_Text = Label("Title", slot.transform);
            slot.lock_GameObject = UI("Lock", slot.transform, typeof(Image));
        }
    }

    static void BuildDescription(Transform canvas)
    {
        var d = Description("ArtWorkDescription", canvas);
        d.scrollRect = Scroll(d.transform);
        // Moves the description text made by Description into the scroll content. Passing
        // worldPositionStays false keeps its local position, rotation and scale unchanged under
        // the new parent.
        d.description_Text.transform.SetParent(d.scrollRect.content, false);
        d.fadeImage = Img("Fade", d.transform);
        d.setCharacterLimit = true;
        d.shortTitleText = Label("ShortTitle", d.transform);
        d.shortSubTitleText = Label("ShortSubTitle", d.transform);
        // The detailed button calls ShowDetailed on this panel, and its own Image is stored as
        // detailedDescription_Image.
        var detailed = Button("DetailedButton", d.transform, d.ShowDetailed);
        d.detailedDescription_Image = detailed.GetComponent<Image>();
        d.plusSprite = BlankSprite();
        d.joystickSprite = BlankSprite();
    }

    /// <summary>An artwork description panel with the texts and image every use of it fills.</summary>
    static ArtWorkDescription Description(string name, Transform parent)
    {
        // Shared by BuildDescription and the three results slots. The object carries a CanvasGroup
        // and an AudioSource before ArtWorkDescription is added.
        var d = UI(name, parent, typeof(CanvasGroup), typeof(AudioSource)).AddComponent<ArtWorkDescription>();
        d.category_Text = Label("Category", d.transform);
        d.title_Text = Label("Title", d.transform);
        d.authorName_Text = Label("Author", d.transform);
        d.description_Text = Label("Description", d.transform);
        d.image = Img("Image", d.transform);
        d.image.gameObject.AddComponent<AspectRatioFitter>();
        d.pictureCredits_Text = Label("PictureCredits", d.transform);
        d.artistCredits_Text = Label("ArtistCredits", d.transform);
        return d;
    }

    static void BuildDetailedDescription(Transform canvas)
    {
        var d = UI("ArtWorkDetailedDescription", canvas, typeof(CanvasGroup), typeof(AudioSource)).AddComponent<ArtWorkDetailedDescription>();
        d.category_Text = Label("Category", d.transform);
        d.title_Text = Label("Title", d.transform);
        d.image = Img("Image", d.transform);
        d.scrollRect = Scroll(d.transform);
        d.description_Text = Label("Description", d.scrollRect.content);
        d.fadeImage = Img("Fade", d.transform);
        d.photoCredits_Text = Label("PictureCredits", d.transform);
        d.artistCredits_Text = Label("ArtistCredits", d.transform);
        d.extraGroup = UI("Links", d.transform);
        for (int i = 0; i < 2; i++)
        {
            // link copies i because C# shares one for-loop variable across iterations. Capturing i
            // directly would make both buttons call OpenURL(2) once the loop ends; with the copy,
            // the first calls OpenURL(0) and the second OpenURL(1).
            int link = i;
            TextButton("LinkButton" + (i + 1), d.extraGroup.transform, null, () => d.OpenURL(link));
        }
    }

    static void BuildOptions(Transform canvas)
    {
        var options = UI("DisplayOptions", canvas, typeof(CanvasGroup)).AddComponent<DisplayOptions>();
        Localized("FXLabel", options.transform, "_menu_options_fx");
        options.fx_Slider = UI("FXSlider", options.transform).AddComponent<Slider>();
        // The new slider value v is not passed on; OnChangeFXVolume is called with no argument.
        // The ambient slider below works the same way.
        options.fx_Slider.onValueChanged.AddListener(v => options.OnChangeFXVolume());
        options.fx_CurrentValue = Label("FXValue", options.transform);
        Localized("AmbientLabel", options.transform, "_menu_options_ambiant");
        options.ambiant_Slider = UI("AmbientSlider", options.transform).AddComponent<Slider>();
        options.ambiant_Slider.onValueChanged.AddListener(v => options.OnChangeAmbiantVolume());
        options.ambiant_CurrentValue = Label("AmbientValue", options.transform);

        Localized("LanguageLabel", options.transform, "_menu_options_language");
        // The array order sets the language index: 0 Français, 1 English, 2 Español, 3 中文. Each
        // name serves as both the object name and the shown text.
        string[] names = { "Français", "English", "Español", "中文" };
        options.languageButtons = new Button[names.Length];
        for (int i = 0; i < names.Length; i++)
        {
            // Copied per iteration for the same closure reason as the link buttons, so each button
            // passes its own index.
            int language = i;
            options.languageButtons[i] = TextButton(names[i], options.transform, null, () => options.OnChangeLanguage(language), names[i]);
        }
        options.eraseSaveButton = TextButton("EraseSaveButton", options.transform, "_menu_resetSave", options.OnResetSave);
    }

    static void BuildCredits(Transform canvas)
    {
        var credits = UI("DisplayCredits", canvas, typeof(CanvasGroup)).AddComponent<DisplayCredits>();
        credits.scrollRect = Scroll(credits.transform);
        Localized("Title", credits.scrollRect.content, "_main_menu_credits");
        // The credits body is a fixed English label placed under a localized title, both inside
        // the scroll content.
        Label("Text", credits.scrollRect.content, "A game of light, colour and artworks.");
        credits.fadeImage = Img("Fade", credits.transform);
        credits.autoScrollSpeed = 0.05f;
    }

    static void BuildFeedback(Transform canvas)
    {
        var feedback = Add<ArtWorkFeedback>("ArtWorkFeedback", canvas);
        feedback.canvasGroup = Panel("FeedbackPanel", feedback.transform);
        // group is the same object that holds canvasGroup, and the feedback text and both buttons
        // are created as its children.
        feedback.group = feedback.canvasGroup.gameObject;
        feedback.uiText = Label("Text", feedback.group.transform);
        feedback.textColor = new Color(1, 0.8f, 0.2f, 1);
        feedback.confirmButton_Obj = TextButton("ConfirmButton", feedback.group.transform, "_menu_yes", feedback.Confirm).gameObject;
        feedback.returnButton_Obj = TextButton("FeedbackReturnButton", feedback.group.transform, "_menu_back", feedback.Hide).gameObject;
    }

    // ---- small shapes ----

    /// <summary>A button with a text child, localized when id is given, else showing text.</summary>
    static Button TextButton(string name, Transform parent, string id, UnityAction onClick, string text = "")
    {
        var b = Button(name, parent, onClick);
        // Only null selects the plain label, so an empty id still goes through Localized. text
        // defaults to empty, so a null id with no text gives a blank label.
        if (id != null) Localized("Text", b.transform, id);
        else Label("Text", b.transform, text);
        return b;
    }

    /// <summary>Gives a prefab a button whose click calls method on target (kept in copies).</summary>
    static void Clickable(GameObject go, Component target, string method)
    {
        // Image and Button are added before PrefabClick because PrefabClick.Awake fetches the
        // Button on this object.
        go.AddComponent<Image>();
        go.AddComponent<Button>();
        var click = go.AddComponent<PrefabClick>();
        click.target = target;
        click.method = method;
    }

    static ScrollRect Scroll(Transform parent)
    {
        var scroll = UI("ScrollView", parent).AddComponent<ScrollRect>();
        // The content is a child of the ScrollView object and is stored as the ScrollRect's
        // content.
        scroll.content = Rect(UI("Content", scroll.transform));
        return scroll;
    }

    static Image Img(string name, Transform parent)
    {
        var image = UI(name, parent).AddComponent<Image>();
        image.sprite = BlankSprite();
        return image;
    }

    static Image Fill(string name, Transform parent)
    {
        var image = Img(name, parent);
        // fillAmount 0 makes the fill start empty.
        image.fillAmount = 0;
        return image;
    }

    static RectTransform Rect(GameObject go)
    {
        // The cast throws InvalidCastException if the object has a plain Transform instead of a
        // RectTransform.
        return (RectTransform)go.transform;
    }
}
