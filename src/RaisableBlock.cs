/*
 * A block whose height follows a LevelType stepped by gems: each added gem raises it one level and
 * each absorbed gem lowers it one level. While the block is touched, swipes along its on-screen up
 * or down axis fill or absorb. UpdateLevel applies the height, colour, collider and trigger
 * position from `levels`. When RaisableBlockTrigger reports the player inside, ChangeLevel pins
 * the player to the top during the tween with gravity off. Touch input is locked for the same
 * `tweenDuration`.
 */
using UnityEngine;
using DG.Tweening;
public class RaisableBlock : Activable
{
    /// <summary>
    /// `levels` is indexed by `(int)LevelType`, so `levels[i]` describes level i.
    /// </summary>
    [System.Serializable]
    public struct Level
    {
        public LevelType levelType;
        public float height;
        public Color color;
    }

    private bool canChangeScale = true;
    public float colliderScale = 1.2f;
    public float swipeAngle = 55;
    public SwipeManager.Direction swipeDirection_Fill = SwipeManager.Direction.Up;
    public SwipeManager.Direction swipeDirection_Absorb = SwipeManager.Direction.Down;

    public Level[] levels;
    LevelType currentLevelType;
    public LevelType startLevelType;
    public float tweenDuration = 0.2f;
    public Transform anchor;
    public bool debugHeights;
    float timer;
    public bool playerIsInside;
    public RaisableBlockTrigger raisableBlockTrigger;
    public AudioClip clip_CantRaise;
    public AudioClip[] clip_GoUp;
    public AudioClip[] clip_GoDown;
    bool walkable;
    /// <summary>
    /// Max (value 3) is both the top level and the gem cap checked in Fill.
    /// </summary>
    public enum LevelType
    {
        Small,
        Medium,
        Large,
        Max
    }

    public override void Start()
    {
        base.Start();
        UpdateLevel();
        SetWalkable();
        SwipeManager.Instance.onFreeSwipe += HandleOnSwipe;
        TouchManager.Instance.onExitTouch += HandleOnExitTouch;
        // After one second the block receives `(int)startLevelType` gems. Each one raises it a
        // level through AddGem and GoUp, so Medium (1) gives one gem.
        Invoke("AddGems", 1);
    }

    void AddGems()
    {
        for (int i = 0; i < (int)startLevelType; i++)
        {
            Gem gem = GemManager.Instance.NewGem();
            gem.addedToGemCount = true;
            gem.Warp(transform.position);
            AddGem(gem);
        }
    }

    public override void Update()
    {
        base.Update();

        // `timer` is set by ChangeLevel. While it is positive, the player's y is snapped each
        // frame to the anchor's top, so the player follows the scale tween.
        if(timer > 0)
        {
            Vector3 playerPos = Player.Instance.GetTransform.position;
            playerPos.y = anchor.position.y + anchor.localScale.y;
            Player.Instance.GetTransform.position = playerPos;
            Player.Instance.MoveTo(playerPos);
            timer -= Time.deltaTime;
        }
    }

    public override void Activate()
    {
        base.Activate();
    }

    public override void Bounce(float f)
    {
    }

    bool canSwipe;

    public override void OnTouchDown()
    {
        canSwipe = true;
        // The preview shows the next level's height in that level's colour at alpha 0.25, scaled
        // to 0.99 of the block.
        if (currentLevelType < LevelType.Max)
        {
            RaisableBlockFeedback.Instance.Show();
            RaisableBlockFeedback.Instance._transform.rotation = this.GetTransform.rotation;
            RaisableBlockFeedback.Instance._transform.position = this.GetTransform.position;
            Color c = levels[(int)currentLevelType + 1].color;
            c.a = 0.25f;
            RaisableBlockFeedback.Instance._renderer.material.color = c;
            Vector3 scale = this.GetTransform.localScale;

            float nextHeight = levels[(int)currentLevelType + 1].height;
            scale.y = nextHeight;

            RaisableBlockFeedback.Instance._transform.localScale = scale * 0.99f;
        }
    }

    void HandleOnExitTouch()
    {
        RaisableBlockFeedback.Instance.Hide();
        canSwipe = false;
    }

    void SetWalkable()
    {
        boxCollider.gameObject.layer = 9; //9 = Map
        walkable = true;
    }

    void SetActivable()
    {
        // Layer 0 is Unity's Default layer.
        boxCollider.gameObject.layer = 0;
        walkable = false;
    }
    public override void ExitTouch()
    {
        base.ExitTouch();

        SetWalkable();
    }

    public override void DisplayLackingGems(string str)
    {
        str = LanguageManager.Instance.GetContent("_ingame_lackingGems_mondrian");
        base.DisplayLackingGems(str);
        Invoke("DisplayLackingGemsDelay", 0.2f);
    }

    void DisplayLackingGemsDelay()
    {
        _audioSource.clip = clip_CantRaise;
        _audioSource.Play();
    }

    public override void ShowGemDisplay()
    {
    }

    void GoDown()
    {
        // Level 0 cannot go lower, so no change or sound happens.
        if ((int)currentLevelType <= 0)
            return;
        currentLevelType--;
        ChangeLevel();
        _audioSource.clip = clip_GoDown[Random.Range(0,clip_GoDown.Length)];
        _audioSource.Play();
    }

    void GoUp()
    {
        currentLevelType++;
        ChangeLevel();
        _audioSource.clip = clip_GoUp[Random.Range(0, clip_GoUp.Length)];
        _audioSource.Play();
    }

    public override void PlayAbsorbGemSound()
    {
       
    }

    public override void PlayAddGemSound()
    {
        
    }

    public override void PlayGemLackSound()
    {
       
    }

    void ChangeLevel()
    {
        if(playerIsInside)
        {
            Vector3 playerPos = Player.Instance.GetTransform.position;
            playerPos.y = anchor.position.y + anchor.localScale.y;
            Player.Instance.GetTransform.position = playerPos;
            Player.Instance.MoveTo(playerPos);

            timer = tweenDuration;
            Player.Instance.gravityEnabled = false;
        }
        
        // Touch input stays locked until ChangeLevelDelay runs after `tweenDuration`. That call
        // also turns gravity back on, whether or not it was turned off.
        TouchManager.Instance.Lock();
        UpdateLevel();
        Invoke("ChangeLevelDelay", tweenDuration);
    }

    void ChangeLevelDelay()
    {
        TouchManager.Instance.Unlock();
        Player.Instance.gravityEnabled = true;
    }

    public override void Fill()
    {
        // For example, with 3 gems the block is already at Max and refuses a fill.
        if (gems.Count == (int)LevelType.Max)
            return;
        base.Fill();
    }
    public override void AddGem(Gem gem)
    {
        base.AddGem(gem);
        GoUp();
    }
    public override void Absorb()
    {
        base.Absorb();
        GoDown();
    }

    void HandleOnSwipe(Vector2 dir)
    {
        if (!canSwipe)
            return;
        Vector3 rbScreenPos = CameraBehavior.Instance._camera.WorldToScreenPoint(transform.position); //point d'écran du rb

        // Points 2 units up and down along the block's own axis are projected to screen, so the
        // swipe directions follow the block's tilt in the camera.
        Vector3 upPoint = transform.position + transform.up * 2;
        Vector3 downPoint = transform.position - transform.up * 2;

        Vector3 upScreenPos = CameraBehavior.Instance._camera.WorldToScreenPoint(upPoint); //point d'écran du point haut du rb.
        Vector3 downScreenPos = CameraBehavior.Instance._camera.WorldToScreenPoint(downPoint); //point d'écran du point bas du rb.

        Vector3 upDir = (upScreenPos - rbScreenPos);
        Vector3 downDir = (downScreenPos - rbScreenPos);

        // Up is checked first. With `swipeAngle` 55, a swipe 30° from the projected up direction
        // fills, and one 120° from it falls through to the down test.
        if (Vector3.Angle(dir, upDir) < swipeAngle)
        {
            Fill();
        }
        else if (Vector3.Angle(dir, downDir) < swipeAngle)
        {
            Absorb();
        }
    }

    public void UpdateLevel()
    {
        // With 3 level entries, level Max (3) is out of range. An error is logged and the visuals
        // are left unchanged.
        if ((int)currentLevelType >= levels.Length)
        {
            Debug.LogError(gameObject.name + " error : " + (int)currentLevelType + " is hight than levels limit (" + levels.Length + ")");
            return;
        }

        Level currLevel = levels[(int)currentLevelType];

        targetRenderer.material.color = currLevel.color;
        anchor.DOScale(new Vector3(1, currLevel.height, 1), tweenDuration).SetEase(Ease.OutBounce);
        // The centre sits at half height so the collider's base stays at the pivot. A height of 2
        // gives centre y 1 and size y 2.
        boxCollider.center = Vector3.up*currLevel.height/2;
        // The player trigger sits 0.5 above the block's top.
        raisableBlockTrigger.transform.localPosition = Vector3.up * (currLevel.height + 0.5f);

        float ySize = currLevel.height;
        boxCollider.size = new Vector3(colliderScale, ySize, colliderScale);
    }

    void MovePlayerDelay()
    {
        Level currLevel = levels[(int)currentLevelType];
        Vector3 playerPos = Player.Instance.GetTransform.position;
        playerPos.y = currLevel.height;

        Player.Instance.GetTransform.position = playerPos;
        Player.Instance.MoveTo(playerPos);
    }

    public override void OnDrawGizmos()
    {
        base.OnDrawGizmos();
        Gizmos.color = Color.blue;
        // The sphere marks the anchor's top, where the player is pinned during a level change.
        Gizmos.DrawWireSphere(anchor.position + anchor.transform.up * anchor.localScale.y, (transform.localScale.x) / 2);
        Gizmos.matrix = transform.localToWorldMatrix;
        Gizmos.DrawWireCube(Vector3.zero, Vector3.one);

        if (debugHeights) {          

            foreach (Level l in levels)
            {

                Gizmos.color = l.color;
                float h = l.height;

                // With `debugHeights`, a box in each level's colour shows that level's height.
                Gizmos.DrawWireCube(Vector3.zero + Vector3.up * h / 2, new Vector3(targetRenderer.transform.localScale.x, h, targetRenderer.transform.localScale.z));
            }
        }
    }
}
