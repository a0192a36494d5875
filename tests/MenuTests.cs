/*
 * Drives the menu scenes through simulated stick, swipe, tap and click input, then checks the
 * state their components expose once game time has run forward. Each test opens a scene and acts
 * on it through the base class input helpers. It then asserts on singleton Instance members such
 * as the wheel index and card alpha, on the loading scene name, on saved values and on the
 * engine's error list. The waits between steps matter: a second after a wheel turn lets the
 * lockout end and the rotation settle, and shorter waits let panel transitions finish before
 * visibility is checked. The private helpers at the end bundle recurring sequences: turning the
 * wheel, reaching the options panel, and reading volumes and labels.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The menu scenes as the engine runs them,
/// and the rules they rest on: the wheel wraps both ways, the loading screen and an unknown level.
/// </summary>
public class MenuTests : GameTest
{
    // Main menu wheel
    [Fact]
    public void WheelTurnsByStickOrSwipeWithALockoutAndSubmitRunsTheCentredCard()
    {
        // Language 1 gives English titles, so the card texts below can be compared with English
        // strings.
        SaveManager.SetLanguage(1);
        Open("Menu_Main");
        var wheel = MenuRoll_Main.Instance;
        // Eighteen cards are six entries repeated over three laps, as the wrap rule states; card 1
        // shows "2 / 6", its place among the six.
        Assert.Equal(18, wheel.menuElements.Length);
        Assert.Equal("New\ngame", wheel.menuElements[0].title_Text.text);
        Assert.Equal("2 / 6", wheel.menuElements[1].subtitle_Text.text);

        // Stick down advances to the next card; the second push, with no time run in between, is
        // swallowed by the lockout.
        Stick(0, -1);
        Assert.Equal(1, wheel.elementIndex);
        Stick(0, -1); // still locked out
        Assert.Equal(1, wheel.elementIndex);
        Run(1);
        // After a second the anchor sits at 20 degrees for index 1, which is 360 / 18 slots per
        // card; the centred card is fully opaque and its neighbour dims to 0.3.
        Assert.Equal(20, wheel.anchor.localEulerAngles.z, 1);
        Assert.Equal(1, wheel.menuElements[1].canvasGroup.alpha, 2);
        Assert.Equal(0.3f, wheel.menuElements[0].canvasGroup.alpha, 2);
        // An upward swipe advances like stick-down, to 2; the downward swipe below steps back to
        // 1, and each is followed by a wait for the lockout.
        Swipe(new Vector2(900, 300), new Vector2(900, 700));
        Assert.Equal(2, wheel.elementIndex);
        Run(1);
        Swipe(new Vector2(900, 700), new Vector2(900, 300));
        Assert.Equal(1, wheel.elementIndex);
        Run(1);

        Tap("Submit"); // Gallery
        Run(0.6f);
        Assert.True(GaleryMenu.Instance.visible);
        Assert.False(wheel.visible);
        // Submit opens the centred card's panel, hides the wheel and shows a return button, and
        // Cancel reverses all three.
        Assert.True(Named("ReturnButton").activeSelf);
        Tap("Cancel");
        Run(0.6f);
        Assert.False(GaleryMenu.Instance.visible);
        Assert.True(wheel.visible);
        Assert.False(MenuManager.Instance.returnButton.activeSelf);

        // With a saved level the first card reads Continue and loads that level.
        SaveManager.SetCurrentLevel(2);
        // Reopening the scene rebuilds the wheel, so the cards are read again from the new
        // Instance.
        Open("Menu_Main");
        var cards = MenuRoll_Main.Instance.menuElements;
        Assert.Equal("Continue", cards[0].title_Text.text);
        // Only the centred card reacts to a click, so the Gallery card at index 1 opens nothing
        // here.
        cards[1].GetComponent<Button>().OnPointerClick(null); // not centred: ignored
        Run(0.6f);
        Assert.False(GaleryMenu.Instance.visible);
        // Clicking the centred first card goes through the loading scene first, which hands over
        // to the level named at index 2.
        cards[0].GetComponent<Button>().OnPointerClick(null);
        Run(0.6f);
        Assert.Equal("Menu_Chargement", Scene);
        Run(1.5f);
        Assert.Equal(LoadingManager.levelToLoad_Names[2], Scene);
        // Every test ends by requiring that the engine logged no errors during the whole run.
        Assert.Empty(Engine.errors);
    }

    // Rule: the wheel wraps both ways over all its slots (6 cards × 3 laps).
    [Fact]
    public void WheelWrapsFromTheFirstSlotToTheLastAndBack()
    {
        // The quit callback records the request instead of exiting, so the Quit card's effect can
        // be asserted.
        bool quit = false;
        Engine.onQuit = () => quit = true;
        Open("Menu_Main");
        var wheel = MenuRoll_Main.Instance;
        // Stick up from slot 0 wraps to the last slot, 17, whose card index 5 is the sixth entry;
        // 17 × 20 gives the 340 degree rotation checked below.
        Stick(0, 1);
        Assert.Equal(17, wheel.elementIndex);
        Assert.Equal(5, wheel.menuElements[17].index); // Quit
        Run(1);
        Assert.Equal(340, wheel.anchor.localEulerAngles.z, 1);
        // Stepping down from 17 wraps forward to 0, and stepping up again lands back on Quit for
        // the submit.
        Stick(0, -1);
        Assert.Equal(0, wheel.elementIndex);
        Run(1);
        Stick(0, 1);
        Run(1);
        Tap("Submit");
        Run(0.6f);
        Assert.True(quit);
        Assert.Empty(Engine.errors);
    }

    // Level select
    [Fact]
    public void LevelWheelShowsEachLevelWithItsFloorAndSubmitLoadsItFresh()
    {
        SaveManager.SetLanguage(1);
        Open("Menu_Main");
        // Two turns reach the Levels card, the third entry.
        Turn(2); // Levels
        Tap("Submit");
        Run(0.6f);
        var levels = MenuRoll_Levels.Instance;
        Assert.True(levels.visible);
        // Card 2 shows FLOOR 03, one more than its index, so the floor label is counted from 1.
        Assert.Equal(21, levels.menuElements.Length);
        Assert.Equal("Colour\nsystems", levels.menuElements[1].title_Text.text);
        Assert.Equal("FLOOR 03", levels.menuElements[2].subtitle_Text.text);

        Turn(1);
        Assert.Equal(1, levels.elementIndex);
        SaveManager.SetCurrentLevel(1); // same level: LoadingManager alone would keep the info
        // Gems and a gem assignment are saved first so that Submit can be seen clearing them at
        // once, before the scene changes.
        SaveManager.SetPickedUpGems(2);
        SaveManager.SetGemToPlayer(0);
        Tap("Submit");
        Assert.Equal(0, SaveManager.GetPickedUpGems());
        Assert.False(PlayerPrefs.HasKey("gem_0"));
        Run(0.6f);
        Assert.Equal("Menu_Chargement", Scene);
        Run(1.5f);
        Assert.Equal("Level_Molnar", Scene);
        // The level index that LoadingManager keeps matches the chosen card.
        Assert.Equal(1, LoadingManager.GetLevelIndex());
        Assert.Empty(Engine.errors);
    }

    // Loading screen
    [Fact]
    public void LoadingScreenFollowsTheAsyncLoadThenOpensTheLevel()
    {
        // Loading level 3 shows the loading scene and stores 3 as the current level after two
        // steps.
        LoadingManager.LoadScene(3);
        Step();
        Step();
        Assert.Equal("Menu_Chargement", Scene);
        Assert.Equal(3, SaveManager.GetCurrentLevel());
        var percent = Named("Percent").GetComponent<Text>();
        var fill = Named("Fill").GetComponent<Image>();
        Assert.Equal("0", percent.text);

        // The loop steps one frame at a time until the level replaces the loading scene or five
        // seconds of game time pass. Each frame it checks that the fill matches the percent text,
        // for example "40" gives 0.40, and records each new percent value.
        var seen = new List<int>();
        while (Scene == "Menu_Chargement" && Time.time < 5)
        {
            Step();
            if (Scene != "Menu_Chargement") break;
            int p = int.Parse(percent.text);
            Assert.Equal(p / 100f, fill.fillAmount, 2);
            if (seen.Count == 0 || seen.Last() != p) seen.Add(p);
        }
        // The recorded values may never go down, must hold at least five distinct values and must
        // reach 80, so progress is shown in steps rather than as a jump; the failure message lists
        // them.
        Assert.Equal(seen.OrderBy(p => p), seen);
        Assert.True(seen.Count >= 5 && seen.Last() >= 80, string.Join(",", seen));
        // Index 3 resolves to this scene name.
        Assert.Equal("Level_Arlequin (gd)", Scene);
        Assert.Empty(Engine.errors);
    }

    // Rule: a level id past the list loads the editor scene ("EDITEUR") instead of failing.
    [Fact]
    public void LoadingAnOutOfRangeLevelOpensTheEditorScene()
    {
        bool built = false;
        // The editor scene is registered with a build callback so the test can tell it was
        // actually constructed.
        Engine.RegisterScene("EDITEUR", 99, () => built = true);
        // Length is one past the last valid index, the smallest out-of-range id.
        LoadingManager.LoadScene(LoadingManager.levelToLoad_Names.Length);
        Run(2);
        Assert.True(built);
        Assert.Equal("EDITEUR", Scene);
        Assert.Empty(Engine.errors);
    }

    // Options
    [Fact]
    public void OptionsSetVolumesSwitchLanguageAndEraseTheSave()
    {
        SaveManager.SetLanguage(1);
        OpenOptions();
        Slider("FXSlider").value = 0.3f;
        Slider("AmbientSlider").value = 0.6f;
        // Slider changes write through at once: labels show whole percents, the ambient value
        // drives the first music source and the save, and the FX value drives all three effect
        // sources.
        Assert.Equal("30%", Label("FXValue"));
        Assert.Equal("60%", Label("AmbientValue"));
        Assert.Equal(0.6f, SoundManager.Instance.music_AudioSources[0].volume, 3);
        Assert.Equal(0.6f, SaveManager.GetMusicVolume(), 3);
        AssertFxVolume(0.3f);
        // Opening a level checks that the saved volumes are still applied in a new scene.
        Open("Level_Molnar");
        AssertFxVolume(0.3f);

        // Reopening the options must show the stored values, not defaults.
        OpenOptions();
        Assert.Equal("30%", Label("FXValue"));
        Assert.Equal(0.6f, Slider("AmbientSlider").value, 3);
        Assert.Equal(0.6f, SoundManager.Instance.music_AudioSources[0].volume, 3);
        AssertFxVolume(0.3f);

        // Switching to French relabels the options, the return button and the wheel cards
        // immediately, and marks the chosen language white and the other gray.
        Click("Français");
        Assert.Equal("Effets sonores", Label("FXLabel"));
        Assert.Equal("Retour", Named("ReturnButton").GetComponentInChildren<Text>().text);
        Assert.Equal("Galerie", MenuRoll_Main.Instance.menuElements[1].title_Text.text);
        Assert.Equal(Color.white, Named("Français").GetComponentInChildren<Text>().color);
        Assert.Equal(Color.gray, Named("English").GetComponentInChildren<Text>().color);

        // An artwork is saved first so that erasure can be observed; the erase button only asks
        // for confirmation and removes nothing until Confirm.
        SaveManager.AddArtwork("Artwork One");
        Click("EraseSaveButton");
        Assert.True(ArtWorkFeedback.Instance.visible);
        Assert.Equal("Effacer toute la progression ?", ArtWorkFeedback.Instance.uiText.text);
        Assert.True(SaveManager.HasArtwork("Artwork One"));
        Click("ConfirmButton");
        Assert.False(SaveManager.HasArtwork("Artwork One"));
        // Erasing also resets the saved language to -1 and leaves the erase button disabled and
        // grayed.
        Assert.Equal(-1, SaveManager.GetLanguage());
        var erase = DisplayOptions.Instance.eraseSaveButton;
        Assert.False(erase.interactable);
        Assert.Equal(Color.gray, erase.GetComponentInChildren<Text>().color);
        Assert.Empty(Engine.errors);
    }

    // Credits, and the rule: Next after the last level returns to the menu with the credits and
    // a fresh save.
    [Fact]
    public void CreditsOpenAtTheTopAndAfterTheLastLevelScrollUntilPushedDown()
    {
        Open("Menu_Main");
        // Two steps backwards wrap past Quit to Credits, the fifth entry.
        Turn(-2); // Quit, then Credits
        Tap("Submit");
        Run(0.6f);
        var credits = DisplayCredits.Instance;
        Assert.True(credits.visible);
        // Credits opened by hand do not scroll and stay at the top, where
        // verticalNormalizedPosition is 1.
        Assert.False(credits.autoScroll);
        Run(1);
        Assert.Equal(1, credits.scrollRect.verticalNormalizedPosition);

        // Index 6 with its level info saved is the last level, so Next on the results screen
        // returns to the main menu instead of loading another level.
        LoadingManager.SetLevelIndex(6);
        SaveManager.SetCurrentLevel(6);
        LevelTests.SaveLevelInfo();
        Open("Menu_Results", 0.5f);
        Click("NextButton");
        Run(2);
        Assert.Equal("Menu_Main", Scene);
        // The main menu is a new scene, so the credits panel is fetched again.
        credits = DisplayCredits.Instance;
        Assert.True(credits.visible);
        Assert.True(credits.autoScroll);
        Assert.False(MenuRoll_Main.Instance.visible);
        // The credits flag is consumed, the level index and saved level go back to -1 and the
        // level info is cleared.
        Assert.False(LoadingManager.showCredits);
        Assert.Equal(-1, LoadingManager.GetLevelIndex());
        Assert.Equal(-1, SaveManager.GetCurrentLevel());
        LevelTests.AssertLevelInfo(false);
        Run(1);
        // After a second of auto-scrolling the position has moved down from 1 into the 0.85 to
        // 0.95 range.
        Assert.InRange(credits.scrollRect.verticalNormalizedPosition, 0.85f, 0.95f);
        // A stick push stops the auto-scroll, and the position then stays where it was.
        Stick(0, -1);
        float stopped = credits.scrollRect.verticalNormalizedPosition;
        Run(1);
        Assert.False(credits.autoScroll);
        Assert.Equal(stopped, credits.scrollRect.verticalNormalizedPosition);
        Assert.Empty(Engine.errors);
    }

    // Gallery (keys choose the floor)
    [Fact]
    public void GalleryFloorsListTheirArtworksAndOpenTheUnlockedOnes()
    {
        string url = null;
        // URL opens are captured in a variable rather than leaving the game.
        Engine.onOpenURL = u => url = u;
        // Language 0 selects French, the language of the expected labels.
        SaveManager.SetLanguage(0);
        SaveManager.AddArtwork("Artwork One");
        Open("Menu_Main");
        Turn(1);
        Tap("Submit");
        Run(1.1f);
        // Floors are sorted by index since FindObjectsOfType gives no order; the first shows 1 of
        // its 2 artworks unlocked, the second 0 of 1.
        var floors = Object.FindObjectsOfType<DisplayGaleryType>().OrderBy(f => f.index).ToArray();
        Assert.Equal(7, floors.Length);
        Assert.Equal("1 / 2", floors[0].text_Progress.text);
        Assert.Equal("0 / 1", floors[1].text_Progress.text);
        Assert.Equal("ÉTAGE 02", floors[1].text_Stair.text);

        // The right key moves selection to floor 1, whose only artwork is locked. It is shown gray
        // and translucent with its lock, and submitting it opens a notice naming the level it is
        // found in.
        Tap("SwitchTarget_Right");
        Assert.Equal(1, GaleryMenu.Instance.selectionIndex);
        Run(0.6f);
        Tap("Submit");
        Run(1.1f);
        var menu = ArtWorkMenu.Instance;
        Assert.True(menu.visible);
        Assert.Equal("Étage 2", menu.text_Stair.text);
        var slots = menu.displayArtWorks.Where(s => s.gameObject.activeSelf).ToArray();
        Assert.Single(slots);
        Assert.True(slots[0].lock_GameObject.activeSelf);
        Assert.Equal(new Color(0.4f, 0.4f, 0.4f, 0.6f), slots[0].image.color);
        Tap("Submit");
        Assert.True(ArtWorkFeedback.Instance.visible);
        Assert.StartsWith("Œuvre à découvrir dans le niveau", ArtWorkFeedback.Instance.uiText.text);
        Assert.Contains("SYSTÈMES DE COULEURS", ArtWorkFeedback.Instance.uiText.text);
        Click("FeedbackReturnButton");
        Run(0.6f);

        Click("ReturnButton"); // back one level: the floors
        Run(1.1f);
        Assert.False(menu.visible);
        Assert.True(GaleryMenu.Instance.visible);
        // The left key returns to floor 0, whose first artwork was saved, so it opens unlocked,
        // with the artist name in capitals on the card.
        Tap("SwitchTarget_Left");
        Run(0.6f);
        Tap("Submit");
        Run(1.1f);
        Assert.Equal("ARTIST ONE PLACEHOLDER", menu.displayArtWorks[0].title_Text.text);
        Assert.False(menu.displayArtWorks[0].lock_GameObject.activeSelf);
        Tap("Submit");
        Run(0.6f);
        var d = ArtWorkDescription.Instance;
        Assert.True(d.visible);
        Assert.Equal("Artwork One", d.title_Text.text);
        Assert.Equal("Artist One Placeholder", d.authorName_Text.text);
        Assert.Contains("<i>Couleur et fonction</i>", d.description_Text.text);
        Assert.Equal("Photo: placeholder, 2021", d.pictureCredits_Text.text);
        Assert.Equal("Artist rights: placeholder", d.artistCredits_Text.text);
        // The image's aspect ratio is 8/6, about 1.333, compared to three decimals.
        Assert.Equal(8f / 6f, d.image.GetComponent<AspectRatioFitter>().aspectRatio, 3);

        // The detailed view shows two extra French link buttons; clicking the second passes its
        // link to the captured URL handler.
        Tap("ShowArtworks");
        Run(0.6f);
        var detailed = ArtWorkDetailedDescription.Instance;
        Assert.True(detailed.visible);
        Assert.True(detailed.extraGroup.activeSelf);
        Assert.Equal("Entretien avec l'artiste", Named("LinkButton1").GetComponentInChildren<Text>().text);
        Assert.Equal("Notice de l'œuvre", Named("LinkButton2").GetComponentInChildren<Text>().text);
        Click("LinkButton2");
        Assert.Equal("https://example.com/artwork-one/notes", url);
        Tap("Cancel");
        Run(0.6f);
        Assert.False(detailed.visible);
        Assert.True(menu.visible);

        LanguageManager.Instance.ChangeLanguage(1); // no extra links in English
        // Display is called again directly so the change of language reaches the open panel.
        detailed.Display(ArtWorkLoader.Instance.GetArtworkInfo("Artwork One"));
        Assert.False(detailed.extraGroup.activeSelf);
        Assert.Empty(Engine.errors);
    }

    // Debug tools
    [Fact]
    public void DebugHoldsToggleWithANoticeAndTheDebugPanelsShowLiveValues()
    {
        // Each debug area has to be held for long enough before it toggles: a hold of 7 does
        // nothing and a hold of 8 switches it and shows a notice.
        Open("Menu_Main");
        HoldOnScreen("DebugArtWorkArea", 7); // released too early
        Run(2);
        Assert.False(ArtWorkLoader.Instance.debugArtWork);
        HoldOnScreen("DebugArtWorkArea", 8);
        Assert.True(ArtWorkLoader.Instance.debugArtWork);
        Assert.Equal("Debug Artwork activé", ArtWorkFeedback.Instance.uiText.text);
        Click("FeedbackReturnButton");
        Run(0.6f);
        // With the artwork debug on, a locked artwork of floor 1 opens its description anyway.
        ArtWorkMenu.Instance.Display(1, ArtWorkLoader.Instance.galeries[1]);
        ArtWorkMenu.Instance.displayArtWorks[0].Select(); // locked, opened anyway
        Run(0.6f);
        Assert.Equal("Artwork Three", ArtWorkDescription.Instance.title_Text.text);
        Assert.True(ArtWorkDescription.Instance.visible);
        // The PC debug flag is static, so the finally block resets it for later tests even when an
        // assertion fails.
        try
        {
            HoldOnScreen("WindowsDebugArea", 8);
            Assert.True(ArtWorkLoader.debugWindows);
            Assert.Equal("Debug PC activé", ArtWorkFeedback.Instance.uiText.text);
            Click("FeedbackReturnButton");
            Run(0.6f);
            // A second hold switches the flag back off.
            HoldOnScreen("WindowsDebugArea", 8);
            Assert.False(ArtWorkLoader.debugWindows);
            Assert.Equal("Debug PC désactivé", ArtWorkFeedback.Instance.uiText.text);
        }
        finally { ArtWorkLoader.debugWindows = false; }

        Open("Level_Molnar");
        var fpsGroup = GameManager.Instance.fpsGroup;
        var fps = fpsGroup.GetComponent<DisplayFPS>();
        // The FPS area needs a hold of 10; after three seconds the counter reads between 50 and
        // 51.
        HoldOnScreen("FpsArea", 9); // released too early
        Assert.False(fpsGroup.activeSelf);
        HoldOnScreen("FpsArea", 10);
        Assert.True(fpsGroup.activeSelf);
        Run(3);
        Assert.InRange(float.Parse(fps.fpsText.text.Replace("FPS : ", "")), 50, 51);

        // Debug objects are built inactive and filled in, so their fields are set before the
        // object is activated.
        var debug = Inactive("Debug");
        var text = debug.AddComponent<DebugText>();
        text.uiText = debug.AddComponent<Text>();
        debug.SetActive(true);
        DebugText.Instance.Display("hello");
        Assert.Equal("hello", text.uiText.text);

        var panel = Inactive("BoidInterface");
        var ui = panel.AddComponent<BoidInterface>();
        ui.group = Scenes.Obj("Group", panel.transform);
        var sliders = new List<DebugSlider>();
        // The sliders are indexed by TargetParameter values, with slider 0 mirroring the camera
        // speed; a maximum of 1000 keeps the assigned values from being clamped to the default
        // range.
        for (int i = 0; i < 18; i++)
        {
            var s = Scenes.Obj("Slider" + i, panel.transform).AddComponent<DebugSlider>();
            s.slider = s.gameObject.AddComponent<Slider>();
            s.slider.maxValue = 1000;
            s.sliderText = Scenes.Label("Value", s.transform);
            sliders.Add(s);
        }
        panel.SetActive(true);
        // One step lets the panel copy the current boid and camera values into the sliders.
        Step();
        var boids = Player.Instance.boids;
        Assert.Equal(boids.amount, sliders[(int)BoidInterface.TargetParameter.Amount].slider.value);
        Assert.Equal(CameraBehavior.Instance.speed, sliders[0].slider.value);
        Assert.Equal(boids.minMoveSpeed + "", sliders[(int)BoidInterface.TargetParameter.MinMovingSpeed].sliderText.text);
        // Setting Amount to 20 and calling Reset rebuilds the flock: its group object then has 20
        // children and the manager still lists exactly this one flock.
        sliders[(int)BoidInterface.TargetParameter.Amount].slider.value = 20;
        ui.Reset();
        Step();
        Assert.Equal(20, Named("Boids_" + boids.center.name).transform.Cast<Transform>().Count());
        Assert.Single(BoidManager.Instance.boids_List, boids);
        // P hides the slider group and a second P shows it again.
        Tap("P");
        Assert.False(ui.group.activeSelf);
        Tap("P");
        Assert.True(ui.group.activeSelf);
        Assert.Empty(Engine.errors);
    }

    // ---- helpers ----

    /// <summary>Turns the main wheel by steps (positive: next card), waiting out each lockout.</summary>
    static void Turn(int steps)
    {
        // Positive steps push the stick down, to the next card, and negative steps push it up;
        // each push is followed by a one-second wait so the next one is not swallowed by the
        // lockout.
        for (int i = 0; i < System.Math.Abs(steps); i++)
        {
            Stick(0, steps > 0 ? -1 : 1);
            Run(1);
        }
    }

    /// <summary>
    /// Options is the fourth card, three turns from the start.
    /// </summary>
    static void OpenOptions()
    {
        Open("Menu_Main");
        Turn(3);
        Tap("Submit");
        Run(0.6f);
        Assert.True(DisplayOptions.Instance.visible);
    }

    /// <summary>
    /// The FX volume has to match on the effects, interface and gem sources and in the save, to
    /// three decimals.
    /// </summary>
    static void AssertFxVolume(float volume)
    {
        var sound = SoundManager.Instance;
        foreach (var source in new[] { sound.fx_AudioSource, sound.ui_AudioSource, sound.gem_AudioSource })
            Assert.Equal(volume, source.volume, 3);
        Assert.Equal(volume, SaveManager.GetFXVolume(), 3);
    }

    /// <summary>
    /// Invokes the onClick event directly, skipping pointer handling.
    /// </summary>
    static void Click(string button) { Named(button).GetComponent<Button>().onClick.Invoke(); }
    static Slider Slider(string name) { return Named(name).GetComponent<Slider>(); }
    static string Label(string name) { return Named(name).GetComponent<Text>().text; }

    /// <summary>
    /// Returns a new object that is already inactive, so components added to it stay idle until
    /// SetActive(true).
    /// </summary>
    static GameObject Inactive(string name)
    {
        var go = new GameObject(name);
        go.SetActive(false);
        return go;
    }
}
