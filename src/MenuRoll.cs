/*
 * Builds a circular menu wheel: each configured element is copied `iterations` times around an
 * anchor, and the anchor is tweened so the item at elementIndex faces the front. Swipes, the input
 * axis and Submit move or select, and every move locks selection for disableSwipeDuration so input
 * waits for the rotation. Subclasses fill elements before base.Start and override Select and
 * UpdateSubtitles.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class MenuRoll : Displayable
{
    public Element[] elements;
    public MenuElement[] menuElements;
    public Sprite[] sprites;
    public Transform center;
    public Transform anchor;
    public int elementIndex = 0;
    public float angleStep;
    public GameObject elementPrefab;
    public bool selectionDisabled;
    public float distance = 5f;
    public float tweenDuration = .3f;
    public float disableSwipeDuration = .8f;
    public float groupAlpha = .5f;
    public int iterations = 3;

    public override void Start()
    {
        base.Start();
        InitUI();
        UpdateUI();
        SwipeManager.Instance.onSwipe += HandleOnSwipe;
    }

    void HandleOnSwipe(SwipeManager.Direction dir)
    {
        if (!visible) { return; }
        // Swipe directions are inverted: swiping down calls Up, which moves to the previous index.
        if (dir == SwipeManager.Direction.Down)
        {
            Up();
        }

        if (dir == SwipeManager.Direction.Up)
        {
            Down();
        }
    }

    public virtual void Update()
    {
        if (TouchManager.GetExitTouch())
        {
            // Lifting a touch blocks selection for 0.1 s, unless a longer lockout is already
            // running.
            if (!selectionDisabled)
            {
                DisableSelection(.1f);
            }
        }

        DesktopUpdate();
    }

    private void DesktopUpdate()
    {
        if (!visible) { return; }
        if (selectionDisabled) { return; }

        if (Input.GetButtonDown("Submit"))
        {
            Select();
        }

        // Each step calls UpdateUI, which disables selection, so a held axis advances once per
        // lockout rather than every frame.
        if (TouchManager.GetInputDirection().y > .2f)
        {
            Up();
        }

        if (TouchManager.GetInputDirection().y < -.2f)
        {
            Down();
        }
    }

    public virtual void Select()
    {

    }

    private void Up()
    {
        menuElements[elementIndex].SetBackward();
        elementIndex--;
        // Wraps to the last copy: with 6 elements and 3 iterations, index 0 goes to 17.
        if (elementIndex == -1)
        {
            elementIndex = elements.Length * iterations - 1;
        }
        UpdateUI();
    }

    private void Down()
    {
        menuElements[elementIndex].SetBackward();
        elementIndex++;
        if (elementIndex == elements.Length * iterations)
        {
            elementIndex = 0;
        }
        UpdateUI();
    }

    private void InitUI()
    {
        distance = Vector2.Distance(center.localPosition, transform.localPosition);
        menuElements = new MenuElement[elements.Length * iterations];
        // Example: 6 elements and 3 iterations give 18 items placed 20° apart.
        angleStep = 360f / (elements.Length * iterations);
        int overallIndex = 0;
        for (int i = 0; i < iterations; i++)
        {
            for (int j = 0; j < elements.Length; j++)
            {
                Element element = elements[j];
                GameObject obj = Instantiate(elementPrefab, anchor);
                menuElements[overallIndex] = obj.GetComponentInChildren<MenuElement>();
                menuElements[overallIndex].titleLanguageComponent.language_ID = element.languageID;
                menuElements[overallIndex].index = j;
                menuElements[overallIndex].overallIndex = overallIndex;
                menuElements[overallIndex].SetBackward();
                // sprites is indexed by element position, so it needs at least as many entries as
                // elements.
                menuElements[overallIndex].image.sprite = sprites[j];
                if (element.locked)
                {
                    menuElements[overallIndex].lockGroup.SetActive(true);
                    menuElements[overallIndex].image.color = new Color(.5f, .5f, .5f, .5f);
                }
                else
                {
                    menuElements[overallIndex].lockGroup.SetActive(false);
                    menuElements[overallIndex].image.color = Color.white;
                }

                Quaternion rotation = Quaternion.AngleAxis(angleStep, Vector3.forward);

                Vector3 dir = rotation * this.transform.right;
                obj.transform.position = center.position;
                // Each child is placed at the center, and after the anchor turns one step it is
                // given the same world orientation. Earlier children turn with the anchor, so once
                // every item is placed the anchor has made a full turn and the children sit
                // angleStep apart.
                anchor.Rotate(Vector3.forward * angleStep);
                obj.transform.right = dir;

                // These components match a half turn about z, which happens when angleStep is
                // 180°, that is, with two items; in that case the child gets an extra half turn
                // about x.
                if (rotation.z == 1 && rotation.x == 0 && rotation.y == 0)
                {
                    obj.transform.localEulerAngles += (Vector3.right * 180);
                }

                overallIndex++;
            }
        }
        UpdateSubtitles();
    }

    public virtual void UpdateSubtitles()
    {

    }

    private void UpdateUI()
    {
        menuElements[elementIndex].SetForward();
        // The target angle is index times step; for example, index 4 at 20° per step rotates the
        // anchor to 80°.
        anchor.DORotate(new Vector3(0, 0, elementIndex * angleStep), tweenDuration);
        DisableSelection(disableSwipeDuration);
    }

    void DisableSelection(float duration)
    {
        selectionDisabled = true;
        // Cancelling the pending re-enable makes the most recent duration win.
        CancelInvoke("EnableSelection");
        Invoke("EnableSelection", duration);
    }

    void EnableSelection()
    {
        selectionDisabled = false;
    }

    [System.Serializable]
    public class Element
    {
        public bool locked;
        public string languageID = "";
    }
}
