/*
 * Builds each level mechanic out of bare components on top of the opened level and drives it with
 * the same simulated input and time as the level tests. Level opens the level, optionally picks up
 * gems and returns a fresh root. The small builders at the bottom add objects under that root. The
 * objects only come alive when Start opens the root and runs a little time, so every field must be
 * set before Start. Fill, SwipeOn and Warp each include a wait, so the asserts that follow see a
 * settled state.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Level mechanics the example level lacks: each test opens the example level (player at the
/// origin, gems at z = 3, 4.5, 6) and adds the mechanic's objects as a loaded scene does.
/// No script may throw or log an error meanwhile.
/// </summary>
public class MechanicsTests : GameTest, System.IDisposable
{
    /// <summary>
    /// xUnit calls Dispose after every test, so this error check covers each test without being
    /// repeated in it.
    /// </summary>
    public void Dispose() { Assert.Empty(Engine.errors); }

    // Activated objects
    [Fact]
    public void FilledObjectsDoTheirEffect()
    {
        // Three gems, one for each fillable, since Fillable sets requiredGems to 1.
        var root = Level(3);
        var platform = Fillable<BonusPlatform>(root, new Vector3(-2, 0.5f, 2));
        platform.activatableObject = Obj(root);
        // The platform's activatable object starts hidden, so seeing it shown proves the platform
        // fired.
        platform.activatableObject.SetActive(false);
        var obstacle = Fillable<Obstacle>(root, new Vector3(0, 0.5f, 2));
        obstacle.objectsToActivate = new[] { Obj(root) };
        var painting = Fillable<FinalPainting>(root, new Vector3(2, 0.5f, 2));
        painting.audioSource = painting.GetComponent<AudioSource>();
        var reward = Add<DisplayReward>(root);
        reward.group = Obj(reward.transform);
        reward.animator = reward.gameObject.AddComponent<Animator>();
        Start(root);
        // Before any gem is given, neither the reward group nor the obstacle's object is shown.
        Assert.False(reward.group.activeSelf || obstacle.objectsToActivate[0].activeSelf);

        // Each Fill spends one gem, so after the three fills the player holds none.
        foreach (var a in new Activable[] { platform, obstacle, painting }) Fill(a);
        Run(2.5f);
        Assert.Empty(GemManager.Instance.gems);
        // The filled platform fully materializes (_Materialize 1) and becomes solid on layer 9
        // with its collider on.
        Assert.Equal(1, platform.targetRenderer.material.GetFloat("_Materialize"), 3);
        Assert.True(platform.gameObject.layer == 9 && platform.boxCollider.enabled);
        Assert.True(platform.activatableObject.activeSelf);
        // The obstacle hides itself, shows its objects and fades its material to alpha 0.
        Assert.False(obstacle.gameObject.activeSelf);
        Assert.True(obstacle.objectsToActivate[0].activeSelf);
        Assert.Equal(0, obstacle.targetRenderer.material.color.a, 3);
        // Filling the final painting opens the reward display and plays the painting's sound.
        Assert.True(reward.group.activeSelf && reward.animator.GetBool("Opened"));
        Assert.True(painting.audioSource.isPlaying);

        // Set to activate on start, a movable rides its path with the camera on it and input locked
        // until a second after it stops.
        root = Scenes.Root("Movable");
        // A second root, opened while the first one stays in place.
        var movable = Fillable<MovableObject>(root, new Vector3(4, 0.5f, 0));
        movable.activateOnStart = movable.cameraFollowsMovement = true;
        movable.moveSpeed = 4;
        movable.loopAudioSource = movable.GetComponent<AudioSource>();
        movable.pathParent = Path(root, new Vector3(4, 0.5f, 2), new Vector3(6, 0.5f, 2));
        // From (4, 0.5, 0) through (4, 0.5, 2) to (6, 0.5, 2) is 4 units, about a second at speed
        // 4. At 1.5 s the ride is therefore over but the extra second of lock still holds; by 4 s
        // the lock is off.
        Start(root, 1.5f);
        Assert.True(TouchManager.Instance.locked);
        Assert.Same(movable.transform, CameraBehavior.Instance.targetPosition);
        Run(2.5f);
        // The movable ends exactly on its last path point, and the camera returns to the waypoint
        // marker.
        Assert.Equal(new Vector3(6, 0.5f, 2), movable.transform.position);
        Assert.False(TouchManager.Instance.locked);
        Assert.Same(WayPoint.Instance.transform, CameraBehavior.Instance.targetPosition);
    }

    // Fans
    [Fact]
    public void FanCarriesThePlayerAlongItsPathAndStopsWhenFilled()
    {
        var root = Level();
        // The fan sits at z -1.5 with its trigger box at (2.5, 0.5, 0). Its path runs from (2.5,
        // 0, 2.5) to (2.5, 0, 4).
        var fan = Fillable<Fan>(root, new Vector3(2.5f, 0.5f, -1.5f));
        fan.pathParent = Path(root, new Vector3(2.5f, 0, 2.5f), new Vector3(2.5f, 0, 4));
        fan.colliderTransform = Trigger(fan.transform, new Vector3(2.5f, 0.5f, 0), Vector3.one).transform;
        fan.colliderTransform.gameObject.AddComponent<Fan_Trigger>().targetFan = fan;
        fan._particleSystem = fan.gameObject.AddComponent<ParticleSystem>();
        fan.gameObject.AddComponent<Animator>();
        fan.Fx_AudioSource = fan.loopAudioSource = fan.GetComponent<AudioSource>();
        Start(root);
        // The particles and the loop sound are started by hand, so the later check can see them
        // stopped.
        fan._particleSystem.Play();
        fan.loopAudioSource.Play();

        // Walking into the trigger hands the player to the fan: input is locked and Player
        // disabled while carried, and both come back once the player reaches the path end at z 4.
        Click(new Vector3(2.5f, 0, 0));
        Run(1.2f);
        Assert.True(TouchManager.Instance.locked);
        Assert.False(Player.Instance.enabled);
        Run(2.5f);
        Near(new Vector3(2.5f, 0, 4), Player.Instance.transform.position);
        Assert.True(Player.Instance.enabled);
        Assert.False(TouchManager.Instance.locked);

        TakeGems(1);
        // Filling stops the fan: trigger hidden, particles, loop sound and animator off, and
        // colour gray.
        Fill(fan);
        Run(1);
        Assert.False(fan.colliderTransform.gameObject.activeSelf);
        Assert.False(fan._particleSystem.isPlaying || fan.loopAudioSource.isPlaying || fan.GetComponent<Animator>().enabled);
        Assert.Equal(Color.gray, fan.targetRenderer.material.color);
    }

    // Fountain
    [Fact]
    public void FilledFountainGrowsItsRevealAndItsTrailsWashTheStainAway()
    {
        var root = Level(1);
        var fountain = Fillable<Fountain>(root, new Vector3(2, 0.5f, 2));
        // trailMaxAmount 2 caps the trails at two, the count checked after filling.
        fountain.trailMaxAmount = 2;
        fountain.trailRate = 1;
        // Two paths: a long one passing near the stain at (-1, 0, 7), and a single-point one used
        // after ChangePath.
        fountain.pathParents = new[] { Path(root, new Vector3(2, 0.5f, 3), new Vector3(2, 0.5f, 7), new Vector3(-2, 0.5f, 7)), Path(root, new Vector3(2, 0.5f, 3)) };
        fountain.revealSource = Add<RevealSource>(root);
        fountain.revealSource.gameObject.SetActive(false);
        fountain.pencilObj = Obj(root);
        var stain = At(root, new Vector3(-1, 0, 7)).gameObject.AddComponent<CofeeStain>();
        // The stain gets a SpriteRenderer child and also serves as the fountain's coffee-stain
        // target.
        Add<SpriteRenderer>(fountain.targetCoffeeStain = stain.transform);
        var trail = Prefab("Trail");
        trail.AddComponent<FountainTrail>().trailRenderer = trail.AddComponent<TrailRenderer>();
        // The trail template is built inactive and registered as a prefab, which the fountain then
        // copies.
        fountain.trailPrefab = Engine.MakePrefab(trail);
        Start(root);

        Fill(fountain);
        // Filling switches the reveal source on and makes it grow. Within 1.5 s it reaches scale
        // 10 and stops growing, and the pencil object is hidden.
        Assert.True(fountain.revealSource.gameObject.activeSelf && fountain.revealSource.growing);
        Run(1.5f);
        Assert.Equal(Vector3.one * 10, fountain.revealSource.transform.localScale);
        Assert.False(fountain.revealSource.growing || fountain.pencilObj.activeSelf);
        var trails = fountain.GetComponentsInChildren<FountainTrail>();
        Assert.Equal(2, trails.Length);
        // One trail is already past z 5 while the stain still exists. Two seconds later the stain
        // object is destroyed and compares equal to null.
        Assert.True(trails[0].transform.position.z > 5 && stain != null);
        Run(2);
        Assert.True(stain == null);

        // Moving trails switch to a shorter path and run it from its last point.
        fountain.ChangePath();
        Run(3);
        // Both trails end on the single point of the short path.
        Assert.All(trails, t => Near(new Vector3(2, 0.5f, 3), t.transform.position));
    }

    // Colour doors and notes
    [Fact]
    public void ColourChangeOpensMatchingDoorsAndNotesOpenTheLastDoor()
    {
        // Two gems, one for each note.
        var root = Level(2);
        var colours = ColourScene(root);
        var blue = ColourDoor(root, ColorManager.ColorType.Blue);
        var yellow = ColourDoor(root, ColorManager.ColorType.Yellow);
        var last = ColourDoor(root, ColorManager.ColorType.Green);
        // The green door closes only once two notes are filled.
        last.noteShapeToOpen = 2;
        var notes = new[] { -1.5f, 1.5f }.Select(x =>
        {
            var note = Fillable<NoteShape>(root, new Vector3(x, 0.5f, 2));
            note.correctColorType = ColorManager.ColorType.Orange;
            note.signRenderer = Block(note.transform, new Vector3(x, 2, 2)).GetComponent<MeshRenderer>();
            note.colorActivable = last;
            return note;
        }).ToArray();
        var mover = Add<MoveActivable>(root);
        mover.changePosition = true;
        // An anchor at y 1 with double scale, so the later scale check shows that only the
        // position was copied.
        mover.anchor_Correct = At(root, Vector3.up);
        mover.anchor_Correct.localScale = Vector3.one * 2;
        Start(root, 1);
        Assert.True(blue.boxCollider.enabled && yellow.boxCollider.enabled && last.boxCollider.enabled);

        // Blue opens only the blue door and tints the floor, the vignette and the camera
        // background. The background is blue mixed halfway with white, (0.5, 0.5, 1), and the
        // saved colour is 2, blue's index in the colours array.
        colours.ChangeColorType(ColorManager.ColorType.Blue);
        Run(0.5f);
        Assert.False(blue.boxCollider.enabled);
        Assert.True(blue.animator.GetBool("opened") && yellow.boxCollider.enabled);
        Assert.Equal(Color.blue, colours.floor_Renderer.material.color);
        Assert.Equal(Color.blue, colours.vignette_Images[0].color);
        Assert.Equal(new Color(0.5f, 0.5f, 1), Camera.main.backgroundColor);
        Assert.Equal(2, SaveManager.GetColor());

        // One filled note leaves the last door's collider on. The second reaches noteShapeToOpen 2
        // and turns it off, and its material becomes orange (1, 0.5, 0), its correct colour.
        Fill(notes[0]);
        Assert.True(last.boxCollider.enabled);
        Fill(notes[1]);
        Assert.False(last.boxCollider.enabled);
        Assert.Equal(new Color(1, 0.5f, 0), notes[1].targetRenderer.material.color);
        mover.Move(mover.anchor_Correct); // position only
        Run(1);
        // A second later both notes are hidden.
        Assert.All(notes, n => Assert.False(n.gameObject.activeSelf));
        Assert.Equal(Vector3.up, mover.transform.position);
        Assert.Equal(Vector3.one, mover.transform.localScale);

        // Back in the level, the saved colour comes back and opens the blue door again.
        root = Level();
        colours = ColourScene(root);
        blue = ColourDoor(root, ColorManager.ColorType.Blue);
        // Reopening keeps the level info, so the saved colour 2 comes back as Blue and opens the
        // new blue door.
        Start(root, 1);
        Assert.Equal(ColorManager.ColorType.Blue, colours.currentColorType);
        Assert.False(blue.boxCollider.enabled);
    }

    // Position switchers
    [Fact]
    public void SwitcherMovesOneAnchorPerGemButNotUnderThePlayer()
    {
        var root = Level(2);
        LightSourceIn(root);
        var switcher = Switcher<PositionSwitcher_Platform>(root);
        // The mask selects layer 9, which is the switcher's own layer. The test below expects a
        // move or a take-back to be refused with the same-platform notice while the player stands
        // on the switcher at (3, 1, 2).
        switcher.layerMask = 1 << 9;
        switcher.gameObject.layer = 9;
        Start(root, 1);
        // Four BlockerFeedback objects besides the select one, one for each anchor.
        Assert.Equal(4, root.GetComponentsInChildren<BlockerFeedback>().Count(f => !(f is BlockerFeedback_Select)));

        // A 100 px swipe to the right moves the switcher one anchor along, from x 1.5 to 3, and
        // spends one of the two gems.
        SwipeOn(switcher, new Vector2(100, 0));
        Assert.Equal(new Vector3(3, 0.5f, 2), switcher.transform.position);
        Assert.Single(GemManager.Instance.gems);

        Warp(new Vector3(3, 1, 2), 1.5f);
        SwipeOn(switcher, new Vector2(100, 0));
        Assert.Equal(new Vector3(3, 0.5f, 2), switcher.transform.position);
        Assert.Equal(LanguageManager.Instance.GetContent("_ingame_samePlatform"), PopupInfo.Instance.uiText.text);
        Assert.Single(GemManager.Instance.gems);
        SwipeOn(switcher, new Vector2(-100, 0)); // taking back is refused too
        Assert.Single(switcher.gems);
    }

    [Fact]
    public void SwipeTowardNextFillsTowardPreviousTakesBackElseShakes()
    {
        var root = Level(1);
        var switcher = Switcher<PositionSwitcher>(root);
        // Id 1 is the switcher's id.
        switcher.id = 1;
        Start(root, 1);
        Vector3 first = new Vector3(1.5f, 0.5f, 2), second = new Vector3(3, 0.5f, 2);

        // A swipe left at the first anchor shakes the switcher. It is off the anchor after 0.1 s
        // and back on it a second later, and no gem is spent.
        SwipeOn(switcher, new Vector2(-100, 0), 0.1f); // no previous anchor: shakes
        Assert.NotEqual(first, switcher.transform.position);
        Run(1);
        Assert.Equal(first, switcher.transform.position);
        Assert.Single(GemManager.Instance.gems);
        // A swipe right fills: the switcher moves to x 3 and takes the only gem. A swipe left then
        // takes the gem back and returns it to x 1.5.
        SwipeOn(switcher, new Vector2(100, 0));
        Assert.Equal(second, switcher.transform.position);
        Assert.Empty(GemManager.Instance.gems);
        SwipeOn(switcher, new Vector2(0, 100)); // across: shakes in place
        Assert.Equal(second, switcher.transform.position);
        SwipeOn(switcher, new Vector2(-100, 0));
        Assert.Equal(first, switcher.transform.position);
        Assert.Single(GemManager.Instance.gems);

        // A tap on the ground walks again after the switcher took the presses.
        Click(new Vector3(-2, 0, 1));
        Run(2);
        Near(new Vector3(-2, 0, 1), Player.Instance.transform.position);

        // Gems saved in it come back on reload while it moves, and it goes on to their anchor.
        PlayerPrefs.SetString("gem_1", "1");
        PlayerPrefs.SetString("gem_2", "1");
        // With the two PlayerPrefs entries set, LoadGems restores them while the switcher moves.
        GemManager.Instance.LoadGems();
        Run(1.5f);
        // x 4.5 is two anchors past the first, one for each restored gem.
        Assert.Equal(new Vector3(4.5f, 0.5f, 2), switcher.transform.position);
    }

    // Raisable blocks
    [Fact]
    public void GemRaisesTheBlockALevelCarryingThePlayer()
    {
        var root = Level(1);
        var preview = Add<RaisableBlockFeedback>(root);
        preview.group = Obj(preview.transform);
        preview._transform = preview.transform;
        preview._renderer = Mesh(Obj(preview.group.transform)).GetComponent<MeshRenderer>();
        var block = Fillable<RaisableBlock>(root, new Vector3(2, 0, 2));
        // Four levels at heights 1 to 4, coloured red scaled by h/4. The block starts at the first
        // level, height 1.
        block.requiredGems = 3;
        block.levels = new[] { 1f, 2f, 3f, 4f }.Select(h => new RaisableBlock.Level { height = h, color = Color.red * h / 4 }).ToArray();
        block.anchor = Mesh(Obj(block.transform)).transform;
        block.raisableBlockTrigger = Trigger(block.transform, Vector3.zero, Vector3.one).AddComponent<RaisableBlockTrigger>();
        block.clip_GoUp = block.clip_GoDown = Scenes.Clips("block", 1);
        Scenes.Open(root);
        // Standing on top at y 1 puts the player inside the block's trigger.
        Warp(new Vector3(2, 1, 2), 1.5f);
        Assert.True(block.playerIsInside);

        Vector2 from = Camera.main.WorldToScreenPoint(new Vector3(2, 0.5f, 2));
        Engine.SetMouse(from);
        Engine.Press("mouse0");
        // Pressing on the block shows the preview of the next level: height 2 × 0.99 and alpha
        // 0.25.
        Step();
        Assert.True(preview.group.activeSelf);
        Assert.Equal(2 * 0.99f, preview.transform.localScale.y, 4);
        Assert.Equal(0.25f, preview._renderer.material.color.a);
        // Dragging up 100 px and releasing raises the block one level. Anchor and collider height
        // become 2, the player is carried to y 2, and the one held gem is spent.
        Engine.SetMouse(from + new Vector2(0, 100));
        Step();
        Engine.Release("mouse0");
        Run(1);
        Assert.False(preview.group.activeSelf);
        Assert.Equal(2, block.anchor.localScale.y);
        Assert.Equal(2, block.boxCollider.size.y);
        Near(new Vector3(2, 2, 2), Player.Instance.transform.position, 0.05f);
        Assert.Empty(GemManager.Instance.gems);

        // A downward swipe lowers the block back to height 1, brings the player down to y 1 and
        // gives the gem back.
        Swipe(from, from - new Vector2(0, 100));
        Run(1);
        Assert.Equal(1, block.anchor.localScale.y);
        Near(new Vector3(2, 1, 2), Player.Instance.transform.position, 0.05f);
        Assert.Single(GemManager.Instance.gems);
    }

    // Lemmings
    [Fact]
    public void WalkersReleasedByThePlayerReachTheEndZoneAndWin()
    {
        var root = Level();
        var spawner = Lemmings(root);
        var end = Trigger(root, new Vector3(-7, 0.5f, -3), Vector3.one).AddComponent<LemmingEndZone>();
        end.requiredAmount = 2;
        end.uiText = Scenes.Label("Count", end.transform);
        end.audioSource = end.gameObject.AddComponent<AudioSource>();
        Start(root);
        // The counter starts at the required amount, 2.
        Assert.Equal("2", end.uiText.text);

        // Spawns come every 0.5 s. Each walker waits 0.5 s, then covers the 5 units from x -2 to
        // the end zone at x -7 at speed 3, about 2.2 s after its spawn. So by 2.5 s all three are
        // out, one has arrived and the counter reads 1.
        Warp(spawner.transform.position, 2.5f);
        Assert.Equal(3, LemmingManager.Instance.lemmings.Count);
        Assert.Equal("1", end.uiText.text);
        Run(0.5f);
        // The second walker, spawned 0.5 s later, has arrived by 3 s.
        Assert.Equal(2, end.currentAmount);
        Run(1);
        // Reaching the required amount destroys the end zone object within a second.
        Assert.True(end == null);
    }

    [Fact]
    public void WalkerTurnsAtAWallAndAnObstacleFadesItBackIntoThePool()
    {
        var root = Level();
        var spawner = Lemmings(root);
        // A pool of a single walker.
        spawner.maxAmount = 1;
        // A solid wall on layer 10, the walkers' turn mask, standing across their path at x -4.
        var wall = Trigger(root, new Vector3(-4, 0.5f, -3), new Vector3(0.5f, 2, 2));
        wall.layer = 10;
        wall.GetComponent<BoxCollider>().isTrigger = false;
        Trigger(root, new Vector3(-2.75f, 0.5f, -1), Vector3.one).tag = "Obstacle";
        Start(root);
        // The walker's pool entry is taken before spawning. The same object must be back in the
        // pool at the end.
        var walker = spawner.lemmings_ToCreate[0];

        Warp(spawner.transform.position, 1.5f);
        Assert.True(walker.activeSelf);
        // After meeting the wall, the walker faces +Z.
        Near(Vector3.forward, walker.transform.forward, 0.01f);
        Run(0.5f);
        // Touching the Obstacle-tagged trigger makes the walker's material red. Once the player
        // leaves, the walker ends inactive and back in the pool, and the manager's list is empty.
        Assert.Equal(Color.red.r, walker.GetComponentInChildren<MeshRenderer>().material.color.r);
        Warp(Vector3.zero, 1.5f);
        Assert.False(walker.activeSelf);
        Assert.Same(walker, spawner.lemmings_ToCreate.Single());
        Assert.Empty(LemmingManager.Instance.lemmings);
    }

    // Mirror puzzle
    [Fact]
    public void WrongMirrorTileFailsAndTilesResetAfterFiveSeconds()
    {
        var root = Level();
        var grid = Mirror(root);
        var line = Mesh(Obj(root)).AddComponent<DrawLine>();
        // The guide line is revealed over two steps.
        line.step_MaxAmount = 2;
        var steps = grid.GetComponentsInChildren<Step>(true);
        // Only the first tile is marked correct.
        steps[0].isCorrect = true;
        Start(root);
        var reveal = line.GetComponent<MeshRenderer>().material;

        // Entering the trigger hides it without locking input and sends the guide on toward its
        // second waypoint, index 1.
        Warp(grid.triggerObj.transform.position, 1.5f);
        Assert.False(grid.triggerObj.activeSelf || TouchManager.Instance.locked);
        Assert.Equal(1, grid.mirrorPlayer.targetIndex);

        // A correct tile flips over, so its up becomes down. It glows green, moves the step index
        // to 1 and reveals more than 0.2 of the line.
        Warp(steps[0].transform.position, 1);
        Near(Vector3.down, steps[0].flipTransform.up, 0.01f);
        Assert.Equal(Color.green, steps[0].meshRenderer.material.GetColor("_EmissionColor"));
        Assert.Equal(1, grid.currentStepIndex);
        Assert.True(reveal.GetFloat("_Reveal") > 0.2f);

        // A wrong tile glows red, locks input and sets both the step index and the guide's index
        // back to 0.
        Warp(steps[1].transform.position, 0.5f);
        Assert.Equal(Color.red, steps[1].meshRenderer.material.GetColor("_EmissionColor"));
        Assert.True(TouchManager.Instance.locked);
        Assert.Equal(0, grid.currentStepIndex + grid.mirrorPlayer.targetIndex);
        // Within 4 s the player is back at the origin and the line is hidden. The trigger, the
        // tile colliders and the flips come back at 5.5 s.
        Run(4);
        Near(Vector3.zero, Player.Instance.transform.position);
        Assert.Equal(0, reveal.GetFloat("_Reveal"));
        Assert.False(grid.triggerObj.activeSelf);
        Run(1.5f);
        Assert.True(grid.triggerObj.activeSelf && steps[0].GetComponent<BoxCollider>().enabled);
        Near(Vector3.up, steps[0].flipTransform.up, 0.01f);
    }

    [Fact]
    public void OrderedGridGradesByListSkipsOptionalTilesAndWinsOnTheWinningTile()
    {
        var root = Level();
        var grid = Mirror(root);
        var steps = grid.GetComponentsInChildren<Step>(true);
        grid.followListOrder = true;
        grid.correctSteps.AddRange(new[] { steps[0], steps[2] }); // isCorrect left false
        steps[1].optional = true;
        // The optional tile starts unwalkable, and its walkable collider object is hidden at
        // start.
        steps[1].walkable = false;
        steps[2].winningTile = true;
        grid.mirror_MeshRenderer = Mesh(Obj(root)).GetComponent<MeshRenderer>();
        grid.activateOnFinish = Obj(root);
        grid.activateOnFinish.SetActive(false);
        Start(root);
        Assert.False(steps[1].walkableColliderObject.activeSelf);
        Warp(grid.triggerObj.transform.position, 1.5f);

        // The tiles are crossed in order. Listed tile 0 glows green, optional tile 1 glows cyan
        // and does not advance the index, and listed tile 2 glows green and wins, so the index
        // ends at 2.
        foreach (var step in steps) Warp(step.transform.position, 0.5f);
        var colours = steps.Select(s => s.meshRenderer.material.GetColor("_EmissionColor"));
        Assert.Equal(new[] { Color.green, Color.cyan, Color.green }, colours);
        Assert.Equal(2, grid.currentStepIndex);
        Assert.True(grid.won);
        // Winning makes every tile walkable and shows every walkable collider object.
        Assert.All(steps, s => Assert.True(s.walkable && s.walkableColliderObject.activeSelf));
        // Two seconds after the win the mirror is fully faded (_FadeOut 1) and hidden, and the
        // finish object is shown.
        Run(2);
        Assert.Equal(1, grid.mirror_MeshRenderer.material.GetFloat("_FadeOut"));
        Assert.False(grid.mirror_MeshRenderer.gameObject.activeSelf);
        Assert.True(grid.activateOnFinish.activeSelf);
    }

    [Fact]
    public void DuplicatorShowsAMirroredDoubleThatFollowsTheMarker()
    {
        var root = Level();
        var swarm = Swarm(root);
        // A 4 × 1 × 2 zone around (-3, 0.5, -2). The layer-11 mirror plane sits at z -5.
        var duplicator = Trigger(root, new Vector3(-3, 0.5f, -2), new Vector3(4, 1, 2)).AddComponent<PlayerDuplicator>();
        duplicator.boids = swarm;
        duplicator.doubleObj = swarm.center.gameObject;
        duplicator.rotationCenter = Obj(root).transform;
        duplicator.middle = At(root, new Vector3(-3, 0, -2));
        duplicator.middle.rotation = Quaternion.Euler(0, 180, 0);
        duplicator.mirrorLayerMask = 1 << 11;
        Trigger(root, new Vector3(-3, 0.5f, -5), new Vector3(4, 2, 0.2f)).layer = 11;
        Start(root);
        Assert.False(duplicator.doubleObj.activeSelf);

        Warp(new Vector3(-3, 0, -2), 1.5f);
        Assert.True(duplicator.doubleObj.activeSelf);
        // The double appears beyond the mirror plane and follows the player's x: a walk from x -3
        // to -2 moves it from (-3, 0, -7.8) to (-2, 0, -7.8).
        Near(new Vector3(-3, 0, -7.8f), duplicator.doubleObj.transform.position, 0.1f);
        Click(new Vector3(-2, 0, -2));
        Run(1.5f);
        Near(new Vector3(-2, 0, -7.8f), duplicator.doubleObj.transform.position, 0.1f);
        Warp(Vector3.zero, 0.5f);
        // Leaving the zone hides the double and turns the swarm off.
        Assert.False(duplicator.doubleObj.activeSelf || swarm.isActive);
    }

    // Light puzzle
    [Fact]
    public void ZoneCastsTheBlockersShadowAndTheShockWaveGrowsIt()
    {
        var root = Level(1);
        var light = LightSourceIn(root);
        // The player's zone at (-3, 0.5, 0) casts the shadow of the blocker at (-3, 1, 3).
        var zone = Trigger(root, new Vector3(-3, 0.5f, 0), new Vector3(2, 1, 2)).AddComponent<LightPuzzleTrigger>();
        zone.lightBlocker = Block(root, new Vector3(-3, 1, 3)).transform;
        var permanent = Shadow<LightMesh_Permanent>(root, light);
        var wave = Shadow<LightMesh_ShockWave>(root, light);
        wave.meshCollider = wave.gameObject.AddComponent<MeshCollider>();
        wave.meshCollider.enabled = false;
        Start(root);
        // The blocker starts on layer 0 and is moved to 13, the shadows' mask layer, while the
        // player is in the zone.
        Assert.Equal(0, zone.lightBlocker.gameObject.layer);

        Warp(new Vector3(-3, 0, 0), 2);
        Assert.Same(zone, LightPuzzleTrigger.currentLightPuzzleTrigger);
        Assert.Equal(13, zone.lightBlocker.gameObject.layer);
        var edges = permanent.meshFilter.mesh.vertices; // near points on the blocker's face, one each side
        // The near points lie on the blocker's front face at z 3 - 0.5 = 2.5 and on opposite sides
        // of x -3, so their offsets from -3 multiply to a negative. The far points reach past z
        // 20.
        Assert.All(new[] { edges[0], edges[2] }, v => Assert.Equal(2.5f, v.z, 2));
        Assert.True((edges[0].x + 3) * (edges[2].x + 3) < 0);
        Assert.All(new[] { edges[1], edges[3] }, v => Assert.True(v.z > 20));
        Assert.Equal(20, permanent.targetRenderer.material.GetFloat("_Progression"));
        Assert.False(wave.meshCollider.enabled);

        // A half-second charge and release turns the wave mesh collider on and extends it past z
        // 20. The wave's _Progression then grows by about 1 in the next second.
        Engine.Press("ShockWave");
        Run(0.5f);
        Engine.Release("ShockWave");
        Run(0.5f);
        Assert.True(wave.meshCollider.enabled && wave.meshCollider.bounds.max.z > 20);
        float progression = wave.targetRenderer.material.GetFloat("_Progression");
        Run(1);
        Assert.Equal(progression + 1, wave.targetRenderer.material.GetFloat("_Progression"), 1);
        Vector3 left = light.transform.position; // the light stays where the wave left it
        Warp(new Vector3(-3, 0, -1.5f), 1);
        Assert.Equal(left, light.transform.position);
    }

    [Fact]
    public void MovingLightAndLightPlatformPingPongAlongTheirPaths()
    {
        var root = Level();
        var points = new[] { new Vector3(-4, 3, 0), new Vector3(-3, 3, 0), new Vector3(-2, 3, 0) };
        var moving = Add<MovingLight>(root);
        moving.pathParent = Path(root, points);
        moving.spotLight = moving.gameObject.AddComponent<Light>();
        moving.coneMeshTransform = Obj(moving.transform).transform;
        moving.coneScaleRange = new Vector2(0, 2);
        moving.angle = 45;
        moving.lightBlocker = Block(root, new Vector3(-3, 3, 2)).transform;
        moving.platformTransform = Obj(root).transform;
        moving.platformTransform.localScale = new Vector3(1, 1, 2);
        var platform = Add<LightPlatform>(root);
        platform.pathParent = Path(root, points);
        // Both use a 0.5 s tween and a 0.5 s stay, so their indices match on every step.
        moving.tweenTime = moving.timeAtEachPoint = platform.tweenTime = platform.timeAtEachPoint = 0.5f;
        Scenes.Open(root);
        var visited = new System.Collections.Generic.List<int> { 0 };
        // 275 steps, recording each change of index. The visited order 0, 1, 2, 1, 0, 1 shows the
        // ping-pong along the three points.
        for (int i = 0; i < 275; i++)
        {
            Step();
            Assert.Equal(moving.index, platform.index);
            if (visited.Last() != platform.index) visited.Add(platform.index);
        }
        Assert.Equal(new[] { 0, 1, 2, 1, 0, 1 }, visited);
        // Ends on the middle point with the cone scaled to 1, inside its range of 0 to 2.
        Assert.Equal(points[1], moving.transform.position);
        Assert.Equal(1, moving.coneMeshTransform.localScale.x);
        // The platform transform ends at (-3, 0, 3).
        Near(new Vector3(-3, 0, 3), moving.platformTransform.position, 0.01f);
    }

    // Music and score
    [Fact]
    public void TriggersSwitchTheMusicTrackAndTheShownScorePart()
    {
        var root = Level();
        var partition = Add<PartitionManager>(root);
        partition.partitions = new[] { Obj(root), Obj(root), Obj(root) };
        var toSecond = Trigger(root, new Vector3(-3, 0.5f, -2), Vector3.one).AddComponent<MusicTrigger>();
        toSecond.targetIndex = 1;
        // Only this trigger fades the other track. The second trigger keeps the default.
        toSecond.fadeOther = true;
        var toFirst = Trigger(root, new Vector3(3, 0.5f, -2), Vector3.one).AddComponent<MusicTrigger>();
        toFirst.gameObject.AddComponent<PartAppearTrigger>().partitionIndex = 1;
        Start(root);
        var tracks = SoundManager.Instance.music_AudioSources;
        // Track 0 plays at start and track 1 is silent.
        Assert.True(tracks[0].isPlaying && !tracks[1].isPlaying);

        // The first trigger plays track 1 and fades track 0 to volume 0.
        Warp(toSecond.transform.position, 2);
        Assert.True(tracks[1].isPlaying);
        Assert.Equal(new[] { 0f, 1f }, tracks.Select(t => t.volume));
        Warp(toFirst.transform.position, 2); // without fadeOther the other track stays
        Assert.Equal(new[] { 1f, 1f }, tracks.Select(t => t.volume));
        // The part-appear trigger shows only partition 1.
        Assert.Equal(new[] { false, true, false }, partition.partitions.Select(p => p.activeSelf));
    }

    // Visual helpers
    [Fact]
    public void VisualHelpersDoTheirSmallJobs()
    {
        Engine.LoadScene("Level_CentrePompidou");
        Run(1);
        var root = Scenes.Root("Mechanics");
        var center = At(root, new Vector3(0, 3, 0));
        var knob = Prefab("Knob");
        Add<SpriteRenderer>(knob.transform);
        knob.AddComponent<Particle_Knob>();
        // Six knob particles, started around the centre at (0, 3, 0).
        var knobs = Particles(root, center, 6, knob);
        var trail = Prefab("Trail");
        trail.AddComponent<TrailRenderer>();
        trail.AddComponent<Particle_Trail>();
        var trails = Particles(root, center, 1, trail);
        var outlines = Add<OutlineManager>(root);
        outlines.copyMat = new Material();
        var copyPrefab = Mesh(Prefab("OutlineCopy"));
        copyPrefab.AddComponent<MeshFilter>();
        outlines.outlinePrefab = Engine.MakePrefab(copyPrefab);
        var outlined = Mesh(Obj(root));
        outlined.AddComponent<MeshFilter>().sharedMesh = new Mesh { name = "statue" };
        var outline = outlined.AddComponent<Outline>();
        var dissolve = Add<DissolveManager>(root);
        var dissolving = Mesh(Obj(root)).AddComponent<DissolveMesh>();
        var icon = Scenes.UI("Icon", root, typeof(Image), typeof(PlatformSpecificImage));
        var mask = Add<SpriteRenderer>(root);
        // The sprite uses the left half of a 4 × 4 texture, a rect 2 wide of 4, so the
        // controller's expected UVs run from (0, 0) to (0.5, 1).
        mask.sprite = Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 2, 4), Vector2.zero);
        mask.sharedMaterial = new Material();
        mask.gameObject.AddComponent<SpriteMaskController>();
        var post = Add<PostProcessExample>(root);
        // A mirror at z 10: the mirror camera is expected at the main camera reflected in the
        // plane z = 10, so z' = 20 - z.
        var mirror = At(root, new Vector3(0, 0, 10));
        Mesh(Add<MirrorReflectionScript>(mirror).gameObject);
        var mirrorCamera = Add<MirrorCameraScript>(mirror);
        mirrorCamera.gameObject.AddComponent<Camera>();
        var orbit = Add<RotationTest>(root);
        orbit.target = Obj(root).transform;
        orbit.rotateTarget = At(root, Vector3.right);
        orbit.axis = Vector3.up;
        // The orbit keeps rotateTarget 2 units from its target, and the script's own object
        // follows rotateTarget.
        orbit.distance = 2;
        orbit.movementSpeed = 100;
        Start(root, 1);

        Assert.Equal(6, knobs.particles.Count);
        Assert.All(knobs.particles, p => Assert.True(Vector3.Distance(p.transform.position, center.position) < 1.5f));
        // The trail particle's TrailRenderer time is 4.
        Assert.Equal(4, trails.GetComponentInChildren<TrailRenderer>().time, 3);
        var copy = outlined.transform.GetChild(0);
        Assert.Same(outlines.copyMat, copy.GetComponent<MeshRenderer>().sharedMaterial);
        Assert.Equal("statue", copy.GetComponent<MeshFilter>().sharedMesh.name);
        // Hide turns off the outline copy, which is the first child of the outlined object and
        // uses copyMat and the outlined mesh.
        outline.Hide();
        Assert.False(copy.gameObject.activeSelf);
        var dissolveMaterial = dissolving.GetComponent<MeshRenderer>().material;
        // The dissolve value starts at 1. With showRevealables on, it drops to about 0.5 after
        // half a second.
        Assert.Equal(1, dissolveMaterial.GetFloat("_Dissolve"));
        dissolve.showRevealables = true;
        Run(0.5f);
        Assert.Equal(0.5f, dissolveMaterial.GetFloat("_Dissolve"), 1);
        Assert.Same(TouchManager.Instance.platformSpecificSprites_Validate[1], icon.GetComponent<Image>().sprite);
        Assert.Equal(new Vector4(0, 0, 0.5f, 1), mask.sharedMaterial.GetVector("_CustomUVS"));
        Assert.False(post.enabled);
        Assert.False(mirrorCamera.GetComponent<Camera>().enabled);
        Vector3 main = Camera.main.transform.position;
        Near(new Vector3(main.x, main.y, 20 - main.z), mirrorCamera.transform.position, 0.01f);
        Assert.Equal(2, Vector3.Distance(orbit.rotateTarget.position, orbit.target.position), 3);
        Near(orbit.rotateTarget.position, orbit.transform.position, 0.1f);

        // A thousand cube copies, each within |x| ≤ 4 and y 0 to 8, and instancing enabled on the
        // material.
        var gpu = Add<SimpleGPUInstancingExample>(root = Scenes.Root("Instancing"));
        gpu.InstancedMaterial = new Material();
        gpu.Prefab = Engine.MakePrefab(Mesh(new GameObject("Cube"))).transform;
        Scenes.Open(root);
        var copies = Object.FindObjectsOfType<MeshRenderer>().Where(r => r.name == "Cube(Clone)").ToList();
        Assert.Equal(1000, copies.Count);
        Assert.All(copies, c => Assert.True(c.transform.position.y >= 0 && c.transform.position.y <= 8 && Mathf.Abs(c.transform.position.x) <= 4));
        Assert.True(gpu.InstancedMaterial.enableInstancing);
    }

    // ---- scene-making helpers ----

    /// <summary>Opens the example level, gives the player gems, and a root for the mechanic.</summary>
    static Transform Level(int gems = 0)
    {
        // Every mechanic test starts from this level, so the player is at the origin and its gems
        // are at z 3, 4.5 and 6.
        Open("Level_CentrePompidou");
        if (gems > 0) TakeGems(gems);
        return Scenes.Root("Mechanics");
    }

    /// <summary>Puts the player on the level's first gems, then back at the start.</summary>
    static void TakeGems(int count)
    {
        // Gem i lies at z = 3 + 1.5·i, and 0.1 s on it picks it up. After a second at the origin,
        // the count check fails at once if any pickup was missed.
        for (int i = 0; i < count; i++) Warp(new Vector3(0, 0, 3 + 1.5f * i), 0.1f);
        Warp(Vector3.zero, 1);
        Assert.Equal(count, GemManager.Instance.gems.Count);
    }

    /// <summary>Activates the built objects as a loaded scene and lets them start.</summary>
    static void Start(Transform root, float seconds = 0.5f)
    {
        // Opening the root is what wakes the built objects, as loading a scene would.
        Scenes.Open(root);
        Run(seconds);
    }

    /// <summary>Puts the player there, as a fall or respawn does, for the given time.</summary>
    static void Warp(Vector3 position, float seconds)
    {
        Player.Instance.Warp(position);
        Run(seconds);
    }

    /// <summary>A tap on the activable, which gives it one gem; then its cool-down.</summary>
    static void Fill(Activable activable)
    {
        // Since Fillable sets requiredGems to 1, one click completes the activable. The 0.7 s wait
        // covers its cool-down.
        Click(activable.transform.position);
        Run(0.7f);
    }

    /// <summary>A drag starting on the block, by a screen offset, then the move's time.</summary>
    static void SwipeOn(Component block, Vector2 offset, float wait = 1)
    {
        // The drag starts from the block's screen point after a 0.1 s rest there, then waits for
        // the move; the default is one second.
        Vector2 from = Camera.main.WorldToScreenPoint(block.transform.position);
        Engine.SetMouse(from);
        Run(0.1f);
        Swipe(from, from + offset);
        Run(wait);
    }

    static T Add<T>(Transform parent) where T : Component { return Obj(parent).AddComponent<T>(); }

    static GameObject Obj(Transform parent) { return Scenes.Obj("Part", parent); }

    static Transform At(Transform parent, Vector3 position)
    {
        var t = Obj(parent).transform;
        t.position = position;
        return t;
    }

    /// <summary>
    /// Built inactive, so its components do not start; only copies made from it are used.
    /// </summary>
    static GameObject Prefab(string name)
    {
        var go = new GameObject(name);
        go.SetActive(false);
        return go;
    }

    static GameObject Mesh(GameObject go)
    {
        // Each renderer gets a new material of its own, so tests can set and read its values
        // without affecting other objects.
        go.AddComponent<MeshRenderer>().sharedMaterial = new Material();
        return go;
    }

    /// <summary>A unit cube that takes clicks.</summary>
    static GameObject Block(Transform parent, Vector3 position)
    {
        var go = Mesh(At(parent, position).gameObject);
        go.AddComponent<BoxCollider>();
        return go;
    }

    /// <summary>An activable block with its sound, that one gem fills.</summary>
    static T Fillable<T>(Transform parent, Vector3 position) where T : Activable
    {
        var activable = Block(parent, position).AddComponent<T>();
        activable.gameObject.AddComponent<AudioSource>();
        // One gem fills it, so a single Fill completes it.
        activable.requiredGems = 1;
        return activable;
    }

    static GameObject Trigger(Transform parent, Vector3 position, Vector3 size)
    {
        var go = At(parent, position).gameObject;
        go.layer = 2; // clicks pass through
        var box = go.AddComponent<BoxCollider>();
        box.size = size;
        box.isTrigger = true;
        return go;
    }

    /// <summary>A parent whose children are the given points, in order.</summary>
    static Transform Path(Transform parent, params Vector3[] points)
    {
        var path = Obj(parent).transform;
        // Children are created in the given order, which is the path's order.
        foreach (var p in points) At(path, p);
        return path;
    }

    static ColorManager ColourScene(Transform root)
    {
        var colours = Add<ColorManager>(root);
        // Five colours in ColorType order. Blue is at index 2, the value saved after changing to
        // Blue.
        colours.colors = new[] { Color.white, Color.yellow, Color.blue, Color.green, new Color(1, 0.5f, 0) };
        colours.floor_Renderer = Mesh(Obj(root)).GetComponent<MeshRenderer>();
        colours.vignette_Images = new[] { Scenes.UI("Vignette", root).AddComponent<Image>() };
        return colours;
    }

    /// <summary>A colour door far down the path; its panel holds the collider it opens.</summary>
    static ColorActivable ColourDoor(Transform root, ColorManager.ColorType type)
    {
        var door = Add<ColorActivable>(root);
        door.colorType = type;
        // The panel sits at x = the type's integer value, y 1, z 20, so doors of different colours
        // stay apart and away from the walking area.
        door.door = Block(door.transform, new Vector3((int)type, 1, 20)).transform;
        door.boxCollider = door.door.GetComponent<BoxCollider>();
        door.animator = door.gameObject.AddComponent<Animator>();
        return door;
    }

    /// <summary>A block on four anchors along +X (x = 1.5, 3, 4.5, 6), with its line feedbacks.</summary>
    static T Switcher<T>(Transform root) where T : PositionSwitcher
    {
        var select = Add<BlockerFeedback_Select>(root);
        select.mesh_Group = Obj(select.transform);
        select.lineRenderer1 = Add<LineRenderer>(select.transform);
        select.lineRenderer2 = Add<LineRenderer>(select.transform);
        var feedback = Prefab("Feedback");
        var lines = feedback.AddComponent<BlockerFeedback>();
        lines.lineRenderer1 = Add<LineRenderer>(feedback.transform);
        lines.lineRenderer2 = Add<LineRenderer>(feedback.transform);
        var switcher = Block(root, new Vector3(1.5f, 0.5f, 2)).AddComponent<T>();
        switcher.gameObject.AddComponent<AudioSource>();
        switcher.blockerFeedback_Prefab = Engine.MakePrefab(feedback);
        // Four anchors along +X at x 1.5, 3, 4.5 and 6. The switcher starts on the first.
        switcher.blocker_AnchorParent = Path(root, new[] { 1.5f, 3, 4.5f, 6 }.Select(x => new Vector3(x, 0.5f, 2)).ToArray());
        return switcher;
    }

    /// <summary>A small swarm made of the player's particle, around its own center.</summary>
    static TrailBoids Swarm(Transform root)
    {
        var swarm = Add<TrailBoids>(root);
        // Reuses the particle prefab and material of the player's swarm.
        swarm.prefab = Player.Instance.boids.prefab;
        swarm.sampleMeshMaterial = Player.Instance.boids.sampleMeshMaterial;
        swarm.center = Obj(swarm.transform).transform;
        swarm.amount = 4;
        return swarm;
    }

    /// <summary>The floating light that follows the player, with its swarm.</summary>
    static LightSource LightSourceIn(Transform root)
    {
        var light = Add<LightSource>(root);
        light.boids = Swarm(root);
        // The light's own transform becomes the swarm's centre.
        light.boids.center = light.transform;
        return light;
    }

    /// <summary>A shadow mesh cast from the light: its two edge anchors under an anchor group.</summary>
    static T Shadow<T>(Transform root, LightSource light) where T : LightMesh
    {
        var shadow = Mesh(Obj(root)).AddComponent<T>();
        shadow.meshFilter = shadow.gameObject.AddComponent<MeshFilter>();
        shadow.targetRenderer = shadow.GetComponent<MeshRenderer>();
        shadow.origin_Transform = light.transform;
        // Shadows only look at layer 13, the layer the light puzzle moves its blocker to.
        shadow.layerMask = 1 << 13;
        shadow.anchorGroup = Obj(root).transform;
        shadow.anchors = new[] { Obj(shadow.anchorGroup).transform, Obj(shadow.anchorGroup).transform };
        return shadow;
    }

    /// <summary>A spawner at (-2, 0, -3) facing -X pooling three walkers that turn at layer 10.</summary>
    static LemmingSpawner Lemmings(Transform root)
    {
        var manager = Add<LemmingManager>(root);
        manager.initMat = new Material();
        manager.fadeMat = new Material();
        manager.lemming_Meshes = new[] { Engine.MakePrefab(Mesh(Prefab("LemmingMesh"))) };
        var walker = Prefab("Lemming");
        walker.tag = "Lemming";
        walker.AddComponent<BoxCollider>().size = Vector3.one * 0.5f;
        walker.AddComponent<AudioSource>();
        walker.AddComponent<Animator>();
        var lemming = walker.AddComponent<Lemming>();
        lemming.bodyTransform = Obj(walker.transform).transform;
        lemming.fallLayerMask = 1 << 9;
        lemming.layerMask = 1 << 10;
        lemming.speed = 3;
        // Walkers wait 0.5 s before walking at 3 units per second. They turn at layer 10 and check
        // falls against layer 9.
        lemming.timerBeforeWalk = 0.5f;
        var spawner = Trigger(root, new Vector3(-2, 0, -3), Vector3.one).AddComponent<LemmingSpawner>();
        // A -90° turn about y makes the spawner face -X.
        spawner.transform.rotation = Quaternion.Euler(0, -90, 0);
        spawner.maxAmount = 3;
        spawner.spawnRate = 0.5f;
        spawner.prefab = Engine.MakePrefab(walker);
        return spawner;
    }

    /// <summary>A mirror grid: trigger at (3, 0.5, -1), tiles at x = 2, 3, 4 (z = -3), a guide.</summary>
    static MirrorGrid Mirror(Transform root)
    {
        var manager = Add<StepManager>(root);
        manager.rotationAxis = Vector3.right;
        manager.clips = Scenes.Clips("flip", 1);
        var guide = Swarm(root); // started before the grid, which disables it
        var grid = Add<MirrorGrid>(root);
        var mirror = Obj(grid.transform).AddComponent<MirrorPlayer>();
        mirror.targetTransform = guide.center;
        mirror.boids = guide;
        // Guide waypoints at (2, 0, -5) and (4, 0, -5).
        mirror.wayPointParent = Path(grid.transform, new Vector3(2, 0, -5), new Vector3(4, 0, -5));
        grid.triggerObj = Trigger(grid.transform, new Vector3(3, 0.5f, -1), Vector3.one);
        grid.triggerObj.AddComponent<MirrorGridTrigger>();
        grid.teleportAnchor = At(grid.transform, new Vector3(3, 0, -2));
        for (int x = 2; x <= 4; x++)
        {
            // Three tiles at x 2, 3 and 4 on z -3, each with a flip pivot, a mesh under it and a
            // walkable collider object.
            var step = Trigger(grid.transform, new Vector3(x, 0, -3), new Vector3(0.8f, 0.5f, 0.8f)).AddComponent<Step>();
            step.flipTransform = Obj(step.transform).transform;
            step.meshTransform = Mesh(Obj(step.flipTransform)).transform;
            step.meshRenderer = step.meshTransform.GetComponent<MeshRenderer>();
            step.walkableColliderObject = Obj(step.transform);
        }
        return grid;
    }

    static ParticleManager Particles(Transform root, Transform center, int amount, GameObject prefab)
    {
        var manager = Add<ParticleManager>(root);
        manager.particleAmount = amount;
        manager.startTransform = center;
        // The particle template is registered as a prefab, and the manager spawns the given amount
        // around the start transform.
        manager.particlePrefab = Engine.MakePrefab(prefab);
        return manager;
    }
}
