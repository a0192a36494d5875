/*
 * Drives the example level through the inherited GameTest helpers and checks the results through
 * the game's singletons and SaveManager. Open loads a scene, Run and Step advance simulated time,
 * and Click, Tap, Stick and HoldOnScreen feed input. Each test opens a scene, acts, and ends by
 * asserting that Engine.errors stayed empty, so a script that logs an error fails the test even if
 * every other check passes. Extra objects are built under a Scenes root and only come alive when
 * Scenes.Open activates it. SaveLevelInfo and AssertLevelInfo are internal so other test classes
 * can reuse the same wiped-or-kept check.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The example level as the engine runs it, and the rules it rests on: level
/// info wiped or kept, hold timing on activables.
/// </summary>
public class LevelTests : GameTest
{
    /// <summary>
    /// Spot in front of the door shared by the door, gem and tutorial tests; every warp here is
    /// followed by Run(1) so the player settles before the door is tapped.
    /// </summary>
    static readonly Vector3 DoorFront = new Vector3(0, 0, 10);

    // Level start
    [Fact]
    public void LevelStartTakesTheIndexFromTheBuildIndexAndRestoresTheSavedPlace()
    {
        // This saved position is set before a direct open and is expected to be thrown away, which
        // the check on the player's position below shows.
        SaveManager.SetPlayerPosition(new Vector3(3, 0, 5));
        Open("Level_Molnar");
        // The level index comes from the scene's build index, 1 for this scene, and not from
        // anything saved.
        Assert.Equal(1, LoadingManager.GetLevelIndex());
        Near(Vector3.zero, Player.Instance.GetTransform.position); // opened directly: level info wiped

        // Going through the main menu first and then saving a position and spot 0 makes the next
        // open a return to the current level, so the saved place is restored instead of wiped.
        Open("Menu_Main");
        SaveManager.SetPlayerPosition(new Vector3(3, 0, 5));
        SaveManager.SetCurrentSpawnPoint(0);
        Open("Level_Molnar");
        Near(new Vector3(3, 0, 5), Player.Instance.GetTransform.position);
        // Spawn point 0 resolves to the scene object named SpawnPoint.
        Assert.Same(Named("SpawnPoint").transform, Player.Instance.lastSpawnPoint);
        // The camera sits at the player plus an offset of (0, 7, -6): (3, 0, 5) + (0, 7, -6) = (3,
        // 7, -1). The camera test below finds the same offset.
        Near(new Vector3(3, 7, -1), Camera.main.transform.position);
        Assert.Empty(Engine.errors);
    }

    // Pause menu
    [Fact]
    public void PauseOpensTheMenuLockedAndCancelOrConfirmLeaveIt()
    {
        Open("Level_Molnar");
        Player.Instance.Warp(new Vector3(2, 0, 3));
        // A short run lets the opening fade end, so the transition cover starts fully clear.
        Run(0.1f);
        Assert.Equal(0, Cover("Transition").alpha);
        // Pausing also stores the player's current position, which the save check below reads back
        // as (2, 0, 3).
        Tap("Pause");
        Assert.True(GameManager.Instance.menuGroup.activeSelf);
        Assert.True(TouchManager.Instance.locked);
        Assert.True(GameManager.Instance.menuAnimator.GetBool("Opened"));
        Near(new Vector3(2, 0, 3), SaveManager.GetPlayerPosition());

        // Cancel starts a closing animation. The menu group and the input lock stay on until it
        // ends, which is within one second here.
        Tap("Cancel");
        Assert.True(GameManager.Instance.menuGroup.activeSelf);
        Assert.True(TouchManager.Instance.locked);
        Run(1);
        Assert.False(GameManager.Instance.menuGroup.activeSelf);
        Assert.False(TouchManager.Instance.locked);

        // Submit leaves for the main menu behind the transition cover. At 0.4 s the scene has not
        // changed yet and the cover is over half opaque; by 0.7 s the main menu is loaded.
        Tap("Pause");
        Tap("Submit");
        Run(0.4f);
        Assert.Equal("Level_Molnar", Scene);
        Assert.True(Cover("Transition").alpha > 0.5f);
        Run(0.3f);
        Assert.Equal("Menu_Main", Scene);

        // On mobile, the on-screen button opens it when held for a second.
        Engine.mobile = true;
        Open("Level_Molnar");
        // Each hold is separate. The 0.5 s hold is too short, and the 1.1 s hold passes the
        // one-second threshold.
        HoldOnScreen("PauseButton", 0.5f);
        Assert.False(GameManager.Instance.menuGroup.activeSelf);
        HoldOnScreen("PauseButton", 1.1f);
        Assert.True(GameManager.Instance.menuGroup.activeSelf);
        Assert.Empty(Engine.errors);
    }

    // Walking
    [Fact]
    public void ClickWalksThePlayerOnTheGroundWithinWallsAndEdges()
    {
        Open("Level_Molnar");
        // A click puts the waypoint marker on the clicked ground point and shows its sprite. The
        // sprite is hidden again once the player arrives, within 2.5 s.
        Click(new Vector3(2, 0, 2));
        Near(new Vector3(2, 0, 2), WayPoint.Instance.transform.position);
        Assert.True(WayPoint.Instance.spriteRenderer.enabled);
        Run(2.5f);
        Near(new Vector3(2, 0, 2), Player.Instance.GetTransform.position);
        Assert.False(WayPoint.Instance.spriteRenderer.enabled);

        // The wall (z 5.75 to 6.25 for x -6 to -2) stops it.
        Player.Instance.Warp(new Vector3(-4, 0, 4));
        // Run(1) settles the warp before the new click, so the walk starts from (-4, 0, 4).
        Run(1);
        Click(new Vector3(-4, 0, 8));
        Run(2.5f);
        float z = Player.Instance.GetTransform.position.z;
        // The walk toward z 8 must end before the wall's near face at 5.75. The lower bound only
        // asks that the player got most of the way from z 4.
        Assert.InRange(z, 4.8f, 5.75f);

        // Put off the floor's edge (x = 10), it comes back to the last ground.
        Player.Instance.GetTransform.position = new Vector3(11, 0, z);
        Step();
        // One Step is enough for the player to be put back at x -4, the last ground point, keeping
        // its z.
        Near(new Vector3(-4, 0, z), Player.Instance.GetTransform.position);

        // While touch input is locked, the click is ignored and the player stays put for a full
        // second. Unlock restores input for the stick check.
        TouchManager.Instance.Lock();
        Click(new Vector3(-4, 0, 2));
        Run(1);
        Near(new Vector3(-4, 0, z), Player.Instance.GetTransform.position);
        TouchManager.Instance.Unlock();

        // In joystick mode the stick walks it a step along the camera's facing.
        Stick(0, -1);
        Run(1);
        // With the camera behind the player on -z, pulling the stick down walks one unit toward
        // -z: z becomes z - 1 after a second.
        Near(new Vector3(-4, 0, z - 1), Player.Instance.GetTransform.position);
        Assert.Empty(Engine.errors);
    }

    // Camera
    [Fact]
    public void CameraFollowsThePlayerAndTriggersRetargetIt()
    {
        Open("Level_Molnar");
        Player.Instance.Warp(new Vector3(3, 0, 1));
        Run(1.5f);
        // After 1.5 s the camera has caught up to the player plus the (0, 7, -6) offset: (3, 0, 1)
        // becomes (3, 7, -5).
        Near(new Vector3(3, 7, -5), Camera.main.transform.position);

        // The triggers are built under a fresh root and only come alive when Scenes.Open activates
        // it, as a loaded scene would. Every field is therefore set before that call.
        var root = Scenes.Root("Cameras");
        var look = Scenes.Obj("Look", root).transform;
        look.position = new Vector3(-3, 0, 10);
        // The position trigger at (-3, 0, 3) retargets the camera to the Look point for its 1.5 s
        // delay and then gives the target back.
        var position = Zone("PositionTrigger", root, new Vector3(-3, 0, 3)).AddComponent<Camera_PositionTrigger>();
        position.targetPosition = look;
        position.hasDelay = true;
        position.delay = 1.5f;
        var anchor = Scenes.Obj("Anchor", root).transform;
        anchor.position = new Vector3(8, 9, 0);
        anchor.rotation = Quaternion.Euler(45, -30, 0);
        // The angle trigger at (3, 0, 3) moves the camera onto the anchor at (8, 9, 0) and to its
        // 45° and -30° rotation.
        var angle = Zone("AngleTrigger", root, new Vector3(3, 0, 3)).AddComponent<CameraAngleTrigger>();
        angle.cameraAnchor = anchor;
        Scenes.Open(root);

        Player.Instance.Warp(new Vector3(-3, 0, 3));
        Run(1);
        Assert.Same(look, CameraBehavior.Instance.targetPosition);
        // Retargeted to Look at (-3, 0, 10), the camera sits at that point plus the usual offset:
        // (-3, 7, 4).
        Near(new Vector3(-3, 7, 4), Camera.main.transform.position);
        Run(1.5f);
        // Once the delay has run out, the target goes back to the waypoint marker left at the warp
        // spot, so the camera is at (-3, 0, 3) + (0, 7, -6) = (-3, 7, -3).
        Assert.Same(WayPoint.Instance.transform, CameraBehavior.Instance.targetPosition);
        Near(new Vector3(-3, 7, -3), Camera.main.transform.position);

        Player.Instance.Warp(new Vector3(3, 0, 3));
        Run(3);
        // Within 3 s the camera reaches the anchor's position and comes within 5 degrees of its
        // rotation.
        Near(anchor.position, Camera.main.transform.position);
        Assert.True(Quaternion.Angle(anchor.rotation, Camera.main.transform.rotation) < 5);

        // Set to look at the player, it turns the camera toward the player.
        Player.Instance.Warp(new Vector3(0, 0, 3));
        // The player steps off the trigger first, then lookAtPlayer is set and the player steps
        // back on, so the trigger fires again with the new setting.
        Run(0.2f);
        angle.lookAtPlayer = true;
        Player.Instance.Warp(new Vector3(3, 0, 3));
        Run(3);
        Assert.Same(Player.Instance.GetTransform, CameraBehavior.Instance.targetLookAt);
        // The camera's forward must point from the anchor toward the player's spot within 5
        // degrees.
        Assert.True(Vector3.Angle(new Vector3(3, 0, 3) - anchor.position, Camera.main.transform.forward) < 5);
        Assert.Empty(Engine.errors);
    }

    // Gems
    [Fact]
    public void GemsArePickedUpGivenToTheDoorAndRestored()
    {
        Open("Level_Molnar");
        var door = Named("Door").GetComponent<Door>();
        Player.Instance.Warp(DoorFront);
        Run(1);
        TapDoor(); // no gem: the notice tells how many are missing
        // The notice fills the XXX placeholder in the localised text with the missing count: the
        // door needs 2 and none is held.
        Assert.Equal(LanguageManager.Instance.GetContent("_ingame_lackingGems").Replace("XXX", "2"), PopupInfo.Instance.uiText.text);
        Assert.True(PopupInfo.Instance.group.activeSelf);
        Assert.True(TouchManager.Instance.locked);
        // Submit closes the notice. The lock lasts through its closing, which takes about a
        // second.
        Tap("Submit");
        Run(1.1f);
        Assert.False(TouchManager.Instance.locked);

        Player.Instance.Warp(Vector3.zero);
        Run(1);
        // Walking from the origin to z 5 passes over the gems at z 3 and 4.5, so ids 0 and 1 are
        // picked up in that order.
        Click(new Vector3(0, 0, 5));
        Run(3);
        var held = GemManager.Instance.gems;
        Assert.Equal(new[] { 0, 1 }, held.Select(g => g.id));
        // Each held gem's swarm trails the player's own swarm object.
        Assert.All(held, g => Assert.Same(Player.Instance.boids, g.gemBoid.trail_TargetBoids));
        Assert.Equal(2, SaveManager.GetPickedUpGems());

        Player.Instance.Warp(DoorFront);
        Run(1);
        TapDoor();
        // One tap gives the door one gem, and the display reads 1 of a maximum of 2.
        Assert.Single(door.gems);
        Assert.True(GemDisplay.Instance.visible);
        Assert.Equal("1", GemDisplay.Instance.gemCount_Text.text);
        Assert.Equal("2", GemDisplay.Instance.gemMax_Text.text);
        GemDisplay.Instance.Hide(); // shown again right after hiding, it stays
        door.ShowGemDisplay();
        Run(0.5f);
        // Both visibility and a fully opaque canvas group are checked, so a late fade-out from the
        // earlier Hide would fail this.
        Assert.True(GemDisplay.Instance.visible && GemDisplay.Instance.canvasGroup.alpha == 1);

        // Reopening from inside the level keeps the level info, so the door still holds gem 0 and
        // the player still holds gem 1.
        Open("Level_Molnar");
        door = Named("Door").GetComponent<Door>();
        Player.Instance.Warp(door.gems[0].transform.position); // touching it leaves it in the door
        Run(1);
        Assert.Equal(new[] { 0 }, door.gems.Select(g => g.id));
        Assert.Equal(new[] { 1 }, GemManager.Instance.gems.Select(g => g.id));
        // The picked-up count stays 2: touching a gem already given to the door is not a new
        // pickup.
        Assert.Equal(2, SaveManager.GetPickedUpGems());
        Assert.Empty(Engine.errors);
    }

    // Door
    [Fact]
    public void DoorFilledWithTwoGemsOpensTheWay()
    {
        Open("Level_Molnar");
        // TakeGem walks over gem 0 at z 3 and gem 1 at z 4.5.
        TakeGem(0);
        TakeGem(1);
        var door = Named("Door").GetComponent<Door>();
        Player.Instance.Warp(DoorFront);
        Run(1);
        // The first tap with both gems shows the door's open group. The second tap activates the
        // door, spends the held gems and hides the group.
        TapDoor();
        Assert.True(door.openGroup.activeSelf);
        TapDoor();
        Assert.True(door.activated);
        Assert.False(door.openGroup.activeSelf);
        Assert.Empty(GemManager.Instance.gems);

        // Walking to z 14, past the door front at z 10, shows the way is open.
        Click(new Vector3(0, 0, 14));
        Run(3);
        Near(new Vector3(0, 0, 14), Player.Instance.GetTransform.position);
        Assert.Empty(Engine.errors);
    }

    // Joystick targeting
    [Fact]
    public void JoystickTargetsTheActivablesOnScreenAndFillsTheTarget()
    {
        Open("Level_Molnar");
        TakeGem(0);
        var root = Scenes.Root("Activables");
        // An extra activable block beside the door at (3, 0.5, 10), so the joystick has two
        // targets on screen.
        var block = Block("Block", root, new Vector3(3, 0.5f, 10)).AddComponent<Activable>();
        Scenes.Open(root);
        var door = Named("Door").GetComponent<Door>();
        Player.Instance.Warp(new Vector3(0, 0, 8));
        Run(1);
        // Any stick input switches to joystick mode. After half a second the target marker is
        // visible and starts on the door.
        Stick(0.5f, 0); // joystick mode
        Run(0.5f);
        var target = DisplayActivables.Instance.activableTarget;
        Assert.True(target.visible);
        Assert.Same(door.transform, target.currentTarget);

        // With two targets, Right and Left each alternate between them and wrap around.
        Tap("SwitchTarget_Right");
        Assert.Same(block.transform, target.currentTarget);
        Tap("SwitchTarget_Right");
        Assert.Same(door.transform, target.currentTarget);
        Tap("SwitchTarget_Left");
        Assert.Same(block.transform, target.currentTarget);
        Tap("SwitchTarget_Left");
        Assert.Same(door.transform, target.currentTarget);

        // Submit gives the held gem to the targeted door, and Cancel takes it back.
        Tap("Submit");
        Assert.Single(door.gems);
        Assert.Empty(GemManager.Instance.gems);
        Tap("Cancel");
        Assert.Empty(door.gems);
        Assert.Single(GemManager.Instance.gems);
        Assert.Empty(Engine.errors);
    }

    // Artwork pickup
    [Fact]
    public void ArtworkIsSavedCountedAndShownThenHiddenOnReload()
    {
        Open("Level_Molnar");
        var artwork = Named("ArtWork").GetComponent<ArtWork>();
        Player.Instance.Warp(artwork.transform.position);
        // Touching the artwork saves it by name, counts it for this level and shows the bonus
        // notice in upper case.
        Run(0.5f);
        Assert.True(SaveManager.HasArtwork(artwork.artWorkName));
        Assert.Equal(1, SaveManager.GetArtworkCountInLevel());
        Assert.True(BonusFeedback.Instance.visible);
        Assert.Equal(LanguageManager.Instance.GetContent("_ingame_bonus_newArtwork").ToUpper(), BonusFeedback.Instance.uiText.text);

        Tap("ShowArtworks");
        var description = ArtWorkDescription.Instance;
        Assert.True(description.visible);
        Assert.Equal(artwork.artWorkName, description.title_Text.text);
        Assert.True(TouchManager.Instance.locked);
        // As with the pause menu, the lock holds through a closing that lasts under half a second.
        Tap("Cancel");
        Assert.True(TouchManager.Instance.locked);
        Run(0.5f);
        Assert.False(description.visible);
        Assert.False(TouchManager.Instance.locked);

        // Once saved, the artwork is no longer in the reopened level.
        Open("Level_Molnar");
        Assert.Empty(Object.FindObjectsOfType<ArtWork>());
        Assert.Empty(Engine.errors);
    }

    // Shock wave
    [Fact]
    public void HoldingShockWaveChargesAndReleasingFiresIt()
    {
        Open("Level_Molnar");
        TakeGem(0);
        var root = Scenes.Root("Reveal");
        // PlayerReveal gets its own RevealSource. The source is mobile while no wave is being
        // fired.
        var reveal = Scenes.Add<PlayerReveal>("PlayerReveal", root);
        reveal.revealSource = reveal.gameObject.AddComponent<RevealSource>();
        Scenes.Open(root);
        Run(0.5f);
        Assert.True(reveal.revealSource.mobile);

        var boids = Player.Instance.boids;
        float restY = boids.center.localPosition.y;
        // Holding the key charges the wave: the wave flag and the input lock go on and the swarm
        // centre rises more than a unit above rest.
        Engine.Press("ShockWave");
        Run(1);
        Assert.True(boids.waveActive);
        Assert.True(TouchManager.Instance.locked);
        Assert.True(boids.center.localPosition.y > restY + 1);

        // Releasing fires it. Within 0.4 s the wave distance is between 1 and 2, the centre is
        // back at rest height to 3 places, the held gem orbits at the wave distance, and the
        // reveal source stops being mobile.
        Engine.Release("ShockWave");
        Run(0.4f);
        Assert.InRange(boids.waveDistance, 1, 2);
        Assert.Equal(restY, boids.center.localPosition.y, 3);
        Assert.Equal(boids.waveDistance, GemManager.Instance.gems[0].gemBoid.rotationDistance, 3);
        Assert.False(reveal.revealSource.mobile);
        // A second later the wave has ended and input unlocks.
        Run(1);
        Assert.False(boids.waveActive);
        Assert.False(TouchManager.Instance.locked);
        Assert.Empty(Engine.errors);
    }

    // Rule: on mobile the wave is charged by two fingers held and fired when they lift.
    [Fact]
    public void OnMobileTwoFingersChargeTheWaveAndLiftingThemFiresIt()
    {
        Engine.mobile = true;
        Open("Level_Molnar");
        TakeGem(0);
        var boids = Player.Instance.boids;
        // Holding mouse0 with two touches 200 px apart on one row stands for two fingers. Clearing
        // the touches and releasing mouse0 lifts them.
        Vector2 finger = new Vector2(960, 300);
        Engine.SetMouse(finger);
        Engine.Press("mouse0");
        Engine.SetTouches(finger, finger + new Vector2(200, 0));
        Run(1);
        Assert.True(boids.waveActive);

        Engine.SetTouches();
        Engine.Release("mouse0");
        Run(0.4f);
        Assert.InRange(boids.waveDistance, 1, 2);
        Assert.Empty(Engine.errors);
    }

    // Swarms
    [Fact]
    public void SwarmsOrbitTheirCentreFollowTheTrailAndFade()
    {
        // A fixed seed makes the swarm particles' random placement the same on every run.
        Random.InitState(7);
        Open("Level_Molnar");
        // Gem 2's swarm is idle at (0, 0.5, 6): every particle stays within 1.5 of that point, yet
        // their positions change over half a second.
        var idle = Swarm("Gem2");
        var before = idle.Select(b => b.position).ToList();
        Run(0.5f);
        Assert.All(idle, b => Assert.True(Vector3.Distance(b.position, new Vector3(0, 0.5f, 6)) < 1.5f));
        Assert.NotEqual(before, idle.Select(b => b.position).ToList());

        // The held gem's swarm walks the player's trail.
        Click(new Vector3(0, 0, 3.2f));
        // Walking to z 3.2 picks up gem 0 at z 3, and the following walk along +x lays down the
        // player's trail.
        Run(2);
        Click(new Vector3(4, 0, 3.2f));
        Run(4);
        var trail = Player.Instance.boids.trailPoints;
        Assert.True(trail.Count > 20);
        // The trail has more than 20 points, and its newest point lies within 0.3 of the swarm
        // centre.
        Near(Player.Instance.boids.center.position, trail[trail.Count - 1], 0.3f);
        Vector3 swarm = Mean(Swarm("Gem0"));
        // The gem's swarm lags somewhere back along that trail, between x 1 and 4 and close to z
        // 3.2.
        Assert.InRange(swarm.x, 1, 4);
        Assert.InRange(swarm.z, 2.7f, 3.7f);

        var sprite = Swarm("BoidsCenter")[0].GetComponentInChildren<SpriteRenderer>();
        // Hide fades the centre sprite out in about half a second: partly faded at 0.25 s and gone
        // by 0.55 s. Show brings it back to full within 0.6 s.
        Player.Instance.Hide();
        Run(0.25f);
        Assert.InRange(sprite.color.a, 0.05f, 0.95f);
        Run(0.3f);
        Assert.Equal(0, sprite.color.a, 3);
        Player.Instance.Show();
        Run(0.6f);
        Assert.Equal(1, sprite.color.a, 3);
        Assert.Empty(Engine.errors);
    }

    // Hazards and respawn
    [Fact]
    public void KillZoneRespawnsThePlayerAtTheLastSpawnPointBehindTheFade()
    {
        Open("Level_Molnar");
        // Standing at (0, 0, 9.5) records spawn point 0, the object named SpawnPoint.
        Player.Instance.Warp(new Vector3(0, 0, 9.5f));
        Run(0.2f);
        Assert.Equal(0, SaveManager.GetCurrentSpawnPoint());
        Assert.Same(Named("SpawnPoint").transform, Player.Instance.lastSpawnPoint);

        // The kill zone at (5, 0, 8) locks input and brings the cutscene cover to full. The player
        // is back at the spawn by 3 s but stays locked until the cover clears, by 5 s.
        Player.Instance.Warp(new Vector3(5, 0, 8));
        Run(1);
        Assert.True(TouchManager.Instance.locked);
        Assert.Equal(1, Cover("Cutscene").alpha, 3);
        Run(2);
        Near(new Vector3(0, 0, 9.5f), Player.Instance.GetTransform.position);
        Assert.True(TouchManager.Instance.locked);
        Run(2);
        Assert.False(TouchManager.Instance.locked);
        Assert.Equal(0, Cover("Cutscene").alpha, 3);
        Near(new Vector3(0, 0, 9.5f), Player.Instance.GetTransform.position);
        Assert.Empty(Engine.errors);
    }

    // Level end and results
    [Fact]
    public void EndZoneOpensTheResultsAndNextLoadsTheNextLevel()
    {
        // The other level holds three gems. Two are taken, and the artwork at z 7.5 is touched
        // before the end zone.
        Open("Level_CentrePompidou");
        TakeGem(0);
        TakeGem(1);
        Player.Instance.Warp(new Vector3(0, 0, 7.5f)); // the artwork
        Run(0.2f);
        // z 16 is the end zone. Input locks at once, and the results scene is loaded about 3.7 s
        // later.
        Player.Instance.Warp(new Vector3(0, 0, 16));
        Run(0.5f);
        Assert.True(TouchManager.Instance.locked);
        Run(3.2f);
        Assert.Equal("Menu_Results", Scene);
        // The counters start at 0 and ease up to their values over the next five seconds. The
        // buttons appear after that.
        Assert.Equal("0", Named("Gems").GetComponent<Text>().text);

        Run(5); // the counters ease up
        Assert.Equal("2", Named("Gems").GetComponent<Text>().text);
        Assert.Equal("/3", Named("MaxGems").GetComponent<Text>().text);
        Assert.Equal("1", Named("Artworks").GetComponent<Text>().text);
        Assert.True(Named("Buttons").activeSelf);

        // Next goes through the loading scene, reached after about 1.55 s, to the next level.
        // Index 1 becomes both the current level and the loading index, and the picked-up gem
        // count starts again at 0.
        ClickButton("NextButton");
        Run(1.55f);
        Assert.Equal("Menu_Chargement", Scene);
        Run(1.5f);
        Assert.Equal("Level_Molnar", Scene);
        Assert.Equal(1, SaveManager.GetCurrentLevel());
        Assert.Equal(1, LoadingManager.GetLevelIndex());
        Assert.Equal(0, SaveManager.GetPickedUpGems());
        Assert.Empty(Engine.errors);
    }

    // Tutorial popups
    [Fact]
    public void TutorialShowsThePerInputTextLocksUntilClosedAndIsSkippedOnReload()
    {
        Open("Level_CentrePompidou");
        var root = Scenes.Root("Tutorials");
        // Two trigger zones: id 1 shows its text and id 2 hides any popup shown.
        Tutorial(root, 1, new Vector3(4, 0, 1.2f), PopupInfo_Trigger.Type.Show);
        Tutorial(root, 2, new Vector3(7, 0, 1.2f), PopupInfo_Trigger.Type.Hide);
        Scenes.Open(root);
        var popup = PopupInfo.Instance;

        Click(new Vector3(0, 0, 1.5f));
        Run(1);
        // The text key is built from the input kind, the scene name and the id. Desktop input also
        // picks the desktop icon set.
        Assert.Equal(LanguageManager.Instance.GetContent("DESKTOP_TUTO_Level_CentrePompidou_1"), popup.uiText.text);
        Assert.Same(popup.iconSprites_Desktop[(int)PopupInfo.IconType.Tap], popup.iconImage.sprite);
        Assert.True(TouchManager.Instance.locked);
        // Tutorial slot 0 is saved as seen.
        Assert.Equal(1, SaveManager.GetTuto(0));
        // Two more seconds do not unlock input; only the close button does.
        Run(2);
        Assert.True(TouchManager.Instance.locked);
        var close = Named("CloseButton");
        // The close button shows the platform-specific close sprite at index 1.
        Assert.Same(TouchManager.Instance.platformSpecificSprites_Close[1], close.GetComponent<Image>().sprite);
        ClickButton("CloseButton");
        Run(1.1f);
        Assert.False(TouchManager.Instance.locked);
        Assert.False(popup.group.activeSelf);
        Click(new Vector3(1, 0, 2)); // walking works again
        Run(1.5f);
        Near(new Vector3(1, 0, 2), Player.Instance.GetTransform.position);

        // In joystick mode the joystick text shows, and a timed notice closed just before does not
        // close it; a Hide trigger does.
        Player.Instance.Warp(DoorFront);
        Run(1);
        // With no gems, the door tap brings up the lacking-gems notice, and Submit closes it just
        // before the tutorial trigger is reached.
        TapDoor();
        Tap("Submit");
        Stick(0, 0.5f);
        Player.Instance.Warp(new Vector3(4, 0, 1.2f));
        Run(0.5f);
        Assert.Equal(LanguageManager.Instance.GetContent("JOYSTICK_TUTO_Level_CentrePompidou_2"), popup.uiText.text);
        Run(2);
        Assert.True(TouchManager.Instance.locked && popup.group.activeSelf);
        // Stepping on the Hide trigger closes the popup and unlocks input within 1.2 s.
        Player.Instance.Warp(new Vector3(7, 0, 1.2f));
        Run(1.2f);
        Assert.False(TouchManager.Instance.locked);
        Assert.False(popup.group.activeSelf);

        Open("Level_CentrePompidou");
        Assert.Empty(Object.FindObjectsOfType<PopupInfo_Trigger>());
        Assert.Empty(Engine.errors);
    }

    // Rule: a new level or a redo wipes the level info but keeps artworks, language and volumes;
    // going back to the current level keeps it.
    [Fact]
    public void RedoAndNewLevelWipeLevelInfoButKeepArtworksLanguageAndVolumes()
    {
        // Makes level 1 both the loading index and the current level, then fills every level-info
        // field and the values that must survive.
        LoadingManager.SetLevelIndex(1);
        SaveManager.SetCurrentLevel(1);
        SaveLevelInfo();
        SaveManager.AddArtwork("Some title");
        SaveManager.SetLanguage(2);
        SaveManager.SetFXVolume(0.3f);
        SaveManager.SetMusicVolume(0.4f);
        Open("Menu_Results");
        // Redo reloads the same level but wipes its level info, while the artwork, the language
        // and both volumes stay.
        ClickButton("RedoButton");
        Run(3);
        Assert.Equal("Level_Molnar", Scene);
        AssertLevelInfo(false);
        Assert.True(SaveManager.HasArtwork("Some title"));
        Assert.Equal(2, SaveManager.GetLanguage());
        Assert.Equal(0.3f, SaveManager.GetFXVolume());
        Assert.Equal(0.4f, SaveManager.GetMusicVolume());

        SaveLevelInfo();
        // Loading index 1 again while it is the current level keeps the info.
        LoadingManager.LoadScene(1);
        Run(2);
        Assert.Equal("Level_Molnar", Scene);
        AssertLevelInfo(true);

        // Index 2 is a new level, so the info is wiped again while the artwork stays.
        LoadingManager.LoadScene(2);
        Run(2);
        Assert.Equal("Level_Mondrian (gd)_Robin", Scene);
        AssertLevelInfo(false);
        Assert.True(SaveManager.HasArtwork("Some title"));
        Assert.Empty(Engine.errors);
    }

    // Rule: a hold takes a gem back after 0.5 s, then one every 0.7 s; a release before fills.
    [Fact]
    public void HoldingAnActivableTakesGemsBackOnTime()
    {
        Open("Level_Molnar");
        TakeGem(0);
        TakeGem(1);
        TakeGem(2);
        var root = Scenes.Root("Activables");
        var block = Block("Block", root, new Vector3(3, 0.5f, 2)).AddComponent<Activable>();
        Scenes.Open(root);
        Run(0.5f);
        // Each short click on the block gives it one of the three held gems. After two clicks the
        // block holds 2 and the player holds 1.
        Click(block.transform.position, 0.3f);
        Run(0.7f);
        Click(block.transform.position, 0.3f);
        Run(0.7f);
        Assert.Equal(2, block.gems.Count);

        // A press held on the block's screen point: at 0.46 s it still holds 2, at 0.56 s one has
        // come back (past 0.5 s), at 1.16 s still one, and at 1.31 s none (past 0.5 + 0.7 = 1.2
        // s).
        Vector3 p = Camera.main.WorldToScreenPoint(block.transform.position);
        Engine.SetMouse(new Vector2(p.x, p.y));
        Engine.Press("mouse0");
        Run(0.46f);
        Assert.Equal(2, block.gems.Count);
        Run(0.1f);
        Assert.Single(block.gems);
        Run(0.6f);
        Assert.Single(block.gems);
        Run(0.15f);
        Assert.Empty(block.gems);
        // Releasing after the block is empty gives nothing more back, and all three gems are with
        // the player.
        Engine.Release("mouse0");
        Run(0.7f);
        Assert.Empty(block.gems);
        Assert.Equal(3, GemManager.Instance.gems.Count);
        Assert.Equal(3, SaveManager.GetPickedUpGems()); // counted once
        Assert.Empty(Engine.errors);
    }

    // ---- helpers ----

    /// <summary>Puts the player on a gem of the level, then back at the start.</summary>
    static void TakeGem(int id)
    {
        // Gem id i lies at z = 3 + 1.5·i, so 3, 4.5 and 6. A 0.1 s stay picks it up, and the 0.5 s
        // at the origin lets the pickup settle.
        Player.Instance.Warp(new Vector3(0, 0, 3 + 1.5f * id));
        Run(0.1f);
        Player.Instance.Warp(Vector3.zero);
        Run(0.5f);
    }

    /// <summary>A tap on the door, then its cool-down.</summary>
    static void TapDoor()
    {
        // The 0.7 s wait covers the door's cool-down, so a following tap counts.
        Click(Named("Door").transform.position);
        Run(0.7f);
    }

    static void ClickButton(string name)
    {
        // Calls the button's click handler directly with an empty event, without going through a
        // screen position or raycasts.
        Named(name).GetComponent<Button>().OnPointerClick(new UnityEngine.EventSystems.PointerEventData());
    }

    static CanvasGroup Cover(string name)
    {
        // Fade covers are looked up by object name and read through their CanvasGroup alpha.
        return Named(name).GetComponent<CanvasGroup>();
    }

    /// <summary>The particles of the swarm around the named centre.</summary>
    static Transform[] Swarm(string centre)
    {
        // A swarm's particles are the direct children of the object named Boids_ plus the centre's
        // name.
        return Named("Boids_" + centre).transform.Cast<Transform>().ToArray();
    }

    static Vector3 Mean(Transform[] items)
    {
        Vector3 sum = Vector3.zero;
        foreach (var t in items) sum += t.position;
        // Divides by the count, so an empty array gives NaN components.
        return sum / items.Length;
    }

    /// <summary>A trigger standing on the ground that clicks pass through.</summary>
    static GameObject Zone(string name, Transform parent, Vector3 position)
    {
        var go = Scenes.Obj(name, parent);
        go.transform.position = position;
        go.layer = 2;
        var box = go.AddComponent<BoxCollider>();
        // With the default unit size, a centre lifted 0.55 makes the box span y 0.05 to 1.05, so
        // it stands on the ground.
        box.center = new Vector3(0, 0.55f, 0);
        box.isTrigger = true;
        return go;
    }

    /// <summary>A unit cube that takes clicks, with a renderer and a sound.</summary>
    static GameObject Block(string name, Transform parent, Vector3 position)
    {
        var go = Scenes.Obj(name, parent);
        go.transform.position = position;
        go.AddComponent<BoxCollider>();
        // Each block gets a new material of its own built from the Standard shader.
        go.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Standard"));
        go.AddComponent<AudioSource>();
        return go;
    }

    static void Tutorial(Transform root, int id, Vector3 position, PopupInfo_Trigger.Type type)
    {
        var trigger = Zone("Tutorial" + id, root, position).AddComponent<PopupInfo_Trigger>();
        // The component is added by code, so its box collider reference is assigned here by hand.
        trigger.boxCollider = trigger.GetComponent<BoxCollider>();
        trigger.id = id;
        trigger.type = type;
        trigger.createFeedback = false;
    }

    internal static void SaveLevelInfo()
    {
        // Each level-info field gets a value that differs from its wiped value: spawn point 0
        // against -1, picked-up gems 1 against 0, tutorial 1 against 0, colour 2 against 0.
        SaveManager.SetGemToPlayer(0);
        SaveManager.SetCurrentSpawnPoint(0);
        SaveManager.SetPickedUpGems(1);
        SaveManager.SetTuto(0, 1);
        SaveManager.SaveColor(2);
    }

    internal static void AssertLevelInfo(bool kept)
    {
        // kept chooses between the values SaveLevelInfo wrote and the wiped defaults.
        Assert.Equal(kept ? 0 : -1, SaveManager.GetCurrentSpawnPoint());
        Assert.Equal(kept ? 1 : 0, SaveManager.GetPickedUpGems());
        Assert.Equal(kept ? 1 : 0, SaveManager.GetTuto(0));
        Assert.Equal(kept ? 2 : 0, SaveManager.GetColor());
    }
}
