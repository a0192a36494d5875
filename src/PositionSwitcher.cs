/*
 * Moves a block between anchor transforms, using the number of gems it holds as the anchor index.
 * While the block is touched, each swipe is compared on screen with the directions to the
 * neighbouring anchors. A swipe toward the next anchor fills one gem, one toward the previous
 * anchor absorbs, and any other swipe shakes the block. UpdateTransform tweens to anchor
 * `gems.Count` and disables the collider and outlines. The `moving` flag blocks Fill, Absorb and
 * further moves until UpdateTransformDelay runs after `moveDuration`. A block with fewer than two
 * anchors stays inert.
 */
using UnityEngine;
using DG.Tweening;
public class PositionSwitcher : Activable
{
    public GameObject blockerFeedback_Prefab;
    public Transform blocker_AnchorParent;
    Transform[] blocker_Anchors;

    public float moveDuration = 0.5f;
    public float shakeDuration = 0.25f;
    public float angleToSwipe = 15;
    public int currIndex;
    bool touchLayer;
    bool moving = false;
    public bool blockIfOutsideScreen;

    public override void Start()
    {
        base.Start();
        blocker_Anchors = GetAnchors(blocker_AnchorParent);

        // With fewer than two anchors there is nowhere to move. The block sets these flags, and
        // the touch, swipe, outline and feedback methods return early.
        if(blocker_Anchors.Length < 2)
        {
            DisableOutlines();
            triggerableMultipleTimes = false;
            activated = true;
        }

        // One gem per step past the first anchor. For example, 4 anchors need 3 gems, and gem
        // counts 0 to 3 map to anchor indexes 0 to 3.
        requiredGems = blocker_Anchors.Length - 1;

        TouchManager.Instance.onExitTouch += HandleOnExitTouch;
        // After 0.1 s the block is placed at the anchor for its current gem count.
        Invoke("UpdateTransform", 0.1f);
        CreateFeedbacks();
    }

    public override void Fill()
    {
        if (moving)
            return;
        base.Fill();
    }
    /// <summary>
    /// AddGem is not guarded by `moving`. If a move is running, UpdateTransform returns early and
    /// UpdateTransformDelay catches up afterwards.
    /// </summary>
    public override void AddGem(Gem gem)
    {
        base.AddGem(gem);
        UpdateTransform();
    }
    public override void Absorb()
    {
        if (moving)
            return;

        base.Absorb();
        UpdateTransform();
    }

    public override void EnableOutlines()
    {
        if(blocker_Anchors.Length < 2)
        {
            return;
        }
        base.EnableOutlines();
    }
    public override void DisableOutlines()
    {
        base.DisableOutlines();
    }

    public override void OnTouchDown()
    {
        if (blocker_Anchors.Length < 2)
        {
            return;
        }
        // The swipe handler is subscribed for the length of the touch and removed again in
        // HandleOnExitTouch.
        SwipeManager.Instance.onFreeSwipe += HandleOnFreeSwipe;
        Transform anchor_Pos = null;
        Transform anchor_Neg = null;
        // At either end of the chain the missing neighbour stays null. For example, index 0 has no
        // negative anchor.
        if (currIndex > 0)
        {
            anchor_Neg = blocker_Anchors[currIndex - 1];
        }
        if (currIndex < blocker_Anchors.Length - 1)
        {
            anchor_Pos = blocker_Anchors[currIndex + 1];
        }
        BlockerFeedback_Select.Instance.Select(GetTransform.position, anchor_Pos, anchor_Neg);
    }

    void HandleOnExitTouch()
    {
        SwipeManager.Instance.onFreeSwipe -= HandleOnFreeSwipe;
        BlockerFeedback_Select.Instance.Deselect();
    }

    void HandleOnFreeSwipe(Vector2 dir)
    {
        if (blocker_Anchors.Length < 2)
        {
            return;
        }

        Vector3 screenPos = CameraBehavior.Instance._camera.WorldToScreenPoint(transform.position);
        // 180 is the largest angle `Vector3.Angle` returns, so a missing neighbour can never be
        // chosen. At index 0, `angleToNeg` stays 180 and only a fill or a shake can happen.
        float angleToPos = 180;
        float angleToNeg = 180;

        int posIndex = currIndex + 1;
        if (posIndex < blocker_Anchors.Length)
        {
            Vector3 checkScreenDir = CameraBehavior.Instance._camera.WorldToScreenPoint(blocker_Anchors[posIndex].position)-screenPos;
            angleToPos = Vector3.Angle(dir, checkScreenDir);
        }

        int negIndex = currIndex - 1;
        if (negIndex >= 0)
        {
            Vector3 checkScreenDir = CameraBehavior.Instance._camera.WorldToScreenPoint(blocker_Anchors[negIndex].position)-screenPos;
            angleToNeg = Vector3.Angle(dir, checkScreenDir);
        }

        // A swipe within angleToSwipe of the next anchor, and nearer it than the previous one,
        // fills; one within angleToSwipe of the previous anchor absorbs; else the block shakes.
        if (angleToPos < angleToNeg && angleToPos < angleToSwipe)
        {
            Fill();
        }
        else if(angleToNeg < angleToSwipe)
        {
            Absorb();
        }
        else
        {
            // The screen x and y of the swipe become world -z and y for the shake direction.
            Shake(new Vector3(0, dir.y, -dir.x));
        }
    }

    void Shake(Vector3 dir)
    {
        // Both tweens are started at once. The return to the current anchor waits `shakeDuration`,
        // so the block bounces half a unit out and then comes back.
        Vector3 end = transform.position + dir.normalized * 0.5f;
        GetTransform.DOMove(end, shakeDuration).SetEase(Ease.OutBounce);
        GetTransform.DOMove(blocker_Anchors[currIndex].position, shakeDuration).SetEase(Ease.Linear).SetDelay(shakeDuration);
    }

    bool IsInsideScreen(Vector3 pos)
    {
        Vector2 viewportPos = CameraBehavior.Instance._camera.WorldToViewportPoint(pos);

        // Strict bounds: a point exactly on a viewport edge counts as outside.
        return viewportPos.x > 0 && viewportPos.x < 1 && viewportPos.y > 0 && viewportPos.y < 1;
    }

    public override void DisplayLackingGems(string str)
    {
        // Any text passed in is replaced by this block's own localized message.
        str = LanguageManager.Instance.GetContent("_ingame_lackingGems_lights");
        base.DisplayLackingGems(str);
    }

    public override void Update()
    {
        base.Update();
    }
    public override void Activate()
    {
        base.Activate();
    }
    public override void Bounce(float f)
    {
    }

    public virtual void UpdateTransform()
    {
        if (moving)
            return;

        // The anchor index is the gem count, which assumes the count never exceeds `requiredGems`,
        // the last anchor index.
        currIndex = gems.Count;
        moving = true;
        // Stops a shake and its return tween that is still waiting.
        GetTransform.DOKill();
        GetTransform.DOMove(blocker_Anchors[currIndex].position, moveDuration);
        GetTransform.DOScale(blocker_Anchors[currIndex].localScale, moveDuration);
        GetTransform.DORotateQuaternion(blocker_Anchors[currIndex].rotation, moveDuration);
        DisableOutlines();

        // The collider stays off during the tween. CancelInvoke keeps at most one pending
        // UpdateTransformDelay.
        boxCollider.enabled = false;
        CancelInvoke("UpdateTransformDelay");
        Invoke("UpdateTransformDelay", moveDuration);

    }

    void UpdateTransformDelay()
    {
        boxCollider.enabled = true;
        moving = false;
        EnableOutlines();
        // Gems restored while the block was moving take it on to their anchor now.
        if (currIndex != gems.Count) UpdateTransform();
    }


    public Transform[] GetAnchors(Transform parent)
    {
        // `GetComponentsInChildren` returns the parent's own Transform first, so skipping index 0
        // leaves every active descendant in hierarchy order, grandchildren included. A parent with
        // no children gives an empty array.
        Transform[] all = parent.GetComponentsInChildren<Transform>();
        Transform[] tr = new Transform[all.Length - 1];

        for (int i = 0; i < tr.Length; i++)
        {
            tr[i] = all[i + 1];
        }
        return tr;
    }

    public override void OnDrawGizmos()
    {
        base.OnDrawGizmos();
        // Anchors are recomputed on every draw because `blocker_Anchors` is set only in Start.
        Transform[] all = GetAnchors(blocker_AnchorParent);

        Gizmos.color = Color.yellow;

        for (int i = 0; i < all.Length; i++)
        {
            // Using the anchor's matrix makes the unit cube match that anchor's position, rotation
            // and scale.
            Gizmos.matrix = all[i].localToWorldMatrix;
            Gizmos.DrawWireCube(Vector3.zero, Vector3.one);
        }
    }

    void CreateFeedbacks()
    {
        if(blocker_Anchors.Length < 2)
        {
            return;
        }

        for (int i = 0; i < blocker_Anchors.Length; i++)
        {
            // One marker is made per anchor and parented to the block's parent, so markers do not
            // move with the block. Each marker links to its previous and next anchors.
            GameObject obj = Instantiate(blockerFeedback_Prefab, transform.parent);
            obj.transform.position = blocker_Anchors[i].position;

            if(i > 0)
            {
                obj.GetComponent<BlockerFeedback>().prevBlocker = blocker_Anchors[i - 1];
            }
            if(i < blocker_Anchors.Length-1)
            {
                obj.GetComponent<BlockerFeedback>().nextBlocker = blocker_Anchors[i + 1];
            }
            obj.GetComponent<BlockerFeedback>().UpdateLines(blocker_Anchors[i].position);
        }
    }
}
