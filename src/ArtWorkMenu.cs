/*
 * Lists the artworks of one gallery as a horizontal strip with a movable selection highlight.
 * Display binds the gallery, fills one DisplayArtWork slot per artwork and hides the spare slots.
 * On desktop, UpdateDesktop moves the selection with directional input, eases the scroll toward it
 * and sends Submit to the selected item. A mouse click hands scrolling to the user until the next
 * directional move, and each move locks navigation for disableNavigationDuration.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class ArtWorkMenu : Displayable
{
    public static ArtWorkMenu Instance;

    public Text text_Stair;
    public Text text_Title;


    public RectTransform layoutRectTransform;
    public Transform elementParent;
    public GameObject artPiecePrefab;
    public DisplayArtWork[] displayArtWorks;

    public Sprite unlockedSprite;
    public Sprite lockedSprite;

    public float tweenDuration = 0.3f;

    public int selectionIndex = 0;
    public AudioClip audioClip;

    private bool enableNavigation = true;
    public float disableNavigationDuration = 0.5f;


    public RectTransform selectionRectTransform;


    public ScrollRect scrollRect;

    public RectTransform scrollRectTransform;
    public RectTransform contentPanel;

    Galery galery;
    public float minX = 300;
    public float maxX;
    public float scrollSpeed = 2;

    public bool touchScroll;

    private void Awake()
    {
        Instance = this;
    }

    public override void Start()
    {
        base.Start();

        // Includes inactive children, so slots hidden by a previous gallery are still found.
        // Display depends on this array, so it must run after Start.
        displayArtWorks = GetComponentsInChildren<DisplayArtWork>(true);
    }

    public void Display(int index, Galery _galery)
    {
        galery = _galery;
        selectionIndex = 0;

        UpdateSelector();
        // The highlight becomes a child of the first slot and sits at its origin.
        selectionRectTransform.transform.SetParent(displayArtWorks[selectionIndex].transform);
        selectionRectTransform.transform.localPosition = Vector3.zero;

        Show();
        SoundManager.Instance.PlayUISound(audioClip);

        text_Title.text = LoadingManager.GetDisplayName(index);

        // Floors are shown one-based, so level index 0 reads as stair 1.
        text_Stair.text = LanguageManager.Instance.GetContent("_menu_stair") + " " + (index + 1);

        LayoutRebuilder.ForceRebuildLayoutImmediate(layoutRectTransform);

        // Assumes the scene has at least as many slots as the gallery has artworks.
        for (int i = 0; i < galery.artWorkInfos.Count; i++)
        {
            displayArtWorks[i].gameObject.SetActive(true);
            displayArtWorks[i].index = i;
            displayArtWorks[i].Display(galery.artWorkInfos[i]);
        }

        for (int i = galery.artWorkInfos.Count; i < displayArtWorks.Length; i++)
        {
            displayArtWorks[i].gameObject.SetActive(false);
        }
    }

    private void Update()
    {
        if (Application.isMobilePlatform == false)
        {
            UpdateDesktop();
            return;
        }
    }

    void UpdateDesktop()
    {
        if (visible == false)
            return;

        if (Input.GetMouseButtonDown(0))
        {
            touchScroll = true;
        }

        if(touchScroll == false)
        {
            // Keeps the highlight at the origin of whichever slot is its current parent.
            selectionRectTransform.localPosition = Vector3.zero;

            // The selection maps to a normalized scroll. With 5 works, index 2 gives 2/4 = 0.5; a
            // single work gives 0.
            float destScroll = (float)selectionIndex / Mathf.Max(1, galery.artWorkInfos.Count - 1);

            // Covers a fraction scrollSpeed × deltaTime of the remaining gap each frame, which
            // gives an ease-out. At speed 2 and 60 fps that is about 3.3% per frame.
            scrollRect.horizontalNormalizedPosition = Mathf.Lerp(scrollRect.horizontalNormalizedPosition, destScroll, scrollSpeed * Time.deltaTime);

        }


        if (enableNavigation == false)
            return;

        if (TouchManager.GetInputDirection().x < -0.2f || Input.GetButtonDown("SwitchTarget_Left"))
        {
            // At either end, this return also skips the rest of the frame, including the Submit
            // check.
            if (selectionIndex == 0)
                return;
            selectionIndex--;

            UpdateSelector();
            touchScroll = false;
        }

        if (TouchManager.GetInputDirection().x > 0.2f || Input.GetButtonDown("SwitchTarget_Right"))
        {
            if (selectionIndex == galery.artWorkInfos.Count - 1)
                return;
            selectionIndex++;

            UpdateSelector();
            touchScroll = false;
        }

        if(Input.GetButtonDown("Submit"))
        {
            displayArtWorks[selectionIndex].Select();
        }
    }

    void UpdateSelector()
    {
        DisableNavigation();
        selectionRectTransform.transform.SetParent(displayArtWorks[selectionIndex].transform);
        CenterToItem(displayArtWorks[selectionIndex].GetComponent<RectTransform>());
    }

    public void CenterToItem(RectTransform obj)
    {
    }

    void DisableNavigation()
    {
        enableNavigation = false;
        // A held stick therefore steps one item per disableNavigationDuration, which is 0.5 s by
        // default.
        Invoke("EnableNavigation", disableNavigationDuration);
    }

    void EnableNavigation()
    {
        enableNavigation = true;
    }
}
