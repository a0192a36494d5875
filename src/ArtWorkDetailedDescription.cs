/*
 * Shows an artwork's detailed text, credits and image, plus optional link buttons under
 * extraGroup. Display fills the panel and turns on one button for each extras title. OpenURL(i)
 * bounces button i and opens the link at the same index, so the button order must match the order
 * of the extras arrays.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ArtWorkDetailedDescription : Displayable
{

    public static ArtWorkDetailedDescription Instance;
    public Text category_Text;
    public Text title_Text;
    public Text description_Text;
    public Image image;

    public Text artistButton_Text;
    public Text photoCredits_Text;
    public Text artistCredits_Text;

    public ScrollRect scrollRect;
    public float scrollSpeed = 0.1f;

    public Image fadeImage;
    public float buffer = 0.01f;
    Button[] urlButtons;
    public GameObject extraGroup;

    ArtWorkInfo artWorkInfo;
    private void Awake()
    {
        Instance = this;
    }
    public override void Start()
    {
        // The buttons are gathered once, in hierarchy order, and that order maps button i to
        // extras index i.
        urlButtons = extraGroup.GetComponentsInChildren<Button>();
        base.Start();
    }

    private void Update()
    {
        if (scrollRect != null && visible)
        {
            // The same input scrolling and bottom fade as ArtWorkDescription, active only while
            // the panel is visible.
            scrollRect.verticalNormalizedPosition += TouchManager.GetInputDirection().y * scrollSpeed * Time.deltaTime;

            if (scrollRect.normalizedPosition.y > buffer)
            {
                fadeImage.color = Color.Lerp(fadeImage.color, Color.white, 3 * Time.deltaTime);
            }
            else
            {
                fadeImage.color = Color.Lerp(fadeImage.color, Color.clear, 3 * Time.deltaTime);
            }
        }
    }
    public override void Show()
    {
        base.Show();

        GetComponent<AudioSource>().Play();
    }

    public void Display(ArtWorkInfo _artWorkInfo)
    {

        Show();
        // scrollRect is used here without a null check, and the view starts at the top.
        scrollRect.verticalNormalizedPosition = 1;

        artWorkInfo = _artWorkInfo;
        title_Text.text = _artWorkInfo.title;
        description_Text.text = _artWorkInfo.GetDetailedDescription();
        category_Text.text = LoadingManager.GetDisplayName((int)_artWorkInfo.galeryType);

        if (artistCredits_Text != null)
        {
            artistCredits_Text.text = artWorkInfo.artistRights;
        }
        if (photoCredits_Text != null)
        {
            photoCredits_Text.text = artWorkInfo.pictureRights;
        }
        if (_artWorkInfo.GetSprite != null)
        {
            image.sprite = _artWorkInfo.GetSprite;
        }

        //CHECK IF THE ARTWOIRK HAS ADDITIONNAL INFOS
        _artWorkInfo.InitExtras();
        
        // The extras are hidden when the first title is shorter than 2 characters, or whenever the
        // language is English; at least one extras title must exist.
        if (_artWorkInfo.extras_Titles[0].Length < 2 || LanguageManager.Instance.currentLanguageType == LanguageManager.LanguageType.English)
        {
            extraGroup.SetActive(false);
        }
        else
        {
            extraGroup.SetActive(true);

            //disable all buttons
            foreach(Button b in urlButtons)
            {
                b.gameObject.SetActive(false);
            }    


            // All buttons were turned off above, and one is turned on for each title, so
            // urlButtons must hold at least as many buttons as there are titles.
            for (int i = 0; i < _artWorkInfo.extras_Titles.Length; i++)
            {
                urlButtons[i].gameObject.SetActive(true);
                urlButtons[i].GetComponentInChildren<Text>().text = _artWorkInfo.extras_Titles[i];
            }
        }


        // Rebuilds the layouts so the text and button changes are measured in this frame.
        VerticalLayoutGroup[] layoutGroups = GetComponentsInChildren<VerticalLayoutGroup>();

        foreach (VerticalLayoutGroup l in layoutGroups)
        {
            LayoutRebuilder.ForceRebuildLayoutImmediate(l.GetComponent<RectTransform>());
        }

        HorizontalLayoutGroup[] horlayoutGroups = GetComponentsInChildren<HorizontalLayoutGroup>();
        foreach (HorizontalLayoutGroup l in horlayoutGroups)
        {
            LayoutRebuilder.ForceRebuildLayoutImmediate(l.GetComponent<RectTransform>());
        }
    }

    /// <summary>
    /// The index i picks both the button and the URL, so both arrays must share the same order.
    /// </summary>
    public void OpenURL(int i)
    {
        Debug.Log("opening url : " + artWorkInfo.extras_Urls[i]);
        Tween.Bounce(urlButtons[i].transform);
        Application.OpenURL(artWorkInfo.extras_Urls[i]);
    }
}
