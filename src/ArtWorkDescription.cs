/*
 * Shows one artwork's details in a fading UI panel, filled by Display from an ArtWorkInfo. Show
 * and Hide fade a CanvasGroup with DOTween, and the real hide and the onHide callback run in
 * HideDelay once the fade-out ends. While the panel is visible, Update scrolls the text with the
 * input direction and fades an overlay while more text lies below. It also either opens the
 * detailed panel through ShowDetailed, which fades a Transition first, or hides the panel on
 * Cancel.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ArtWorkDescription : Displayable
{
    public static ArtWorkDescription Instance;

    public float tweenTime = 0.3f;
    public ArtWorkInfo artWorkInfo;

    public Text category_Text;
    public Text title_Text;
    public Text authorName_Text;
    public Text description_Text;
    public Image image;
    public Text pictureCredits_Text;
    public Text artistCredits_Text;
    public Text shortTitleText;
    public Text shortSubTitleText;
    public Text artWorkCount_Text;


    public GameObject unlockGroup;


    public int currentArtWorkIndex = 0;

    public bool stopPlayerOnShow = false;

    public bool setCharacterLimit;
    public int characterLimit = 300;
    public string[] artWorkNames; //static


    public delegate void OnHide();
    public OnHide onHide;

    public ScrollRect scrollRect;
    public bool hideOnStart = true;
    public bool inGame;
    public Image fadeImage;
    public float scrollSpeed = 0.1f;
    public float buffer = 0.1f;

    public Image detailedDescription_Image;
    public Sprite plusSprite;
    public Sprite joystickSprite;

    private void Awake()
    {
        // Only one instance is kept; the last one to wake becomes Instance.
        Instance = this;
    }
    public override void Start()
    {
        base.Start();

        // Hides at once, without a fade, and this also fires onHide.
        if (hideOnStart)
            HideDelay();
    }

    private void Update()
    {
        if (!visible)
        {
            return;
        }

        if (scrollRect != null)
        {
            // Vertical input moves the normalized position (1 at the top, 0 at the bottom) by up
            // to scrollSpeed per second.
            scrollRect.verticalNormalizedPosition += TouchManager.GetInputDirection().y * scrollSpeed * Time.deltaTime;

            // The fade overlay shows while more content lies below the view (normalized y, 0 at
            // the bottom, greater than buffer).
            if (scrollRect.normalizedPosition.y > buffer)
            {
                // Each frame closes a 3 * deltaTime share of the remaining gap, so the colour
                // eases toward its goal instead of fading over a fixed time.
                fadeImage.color = Color.Lerp(fadeImage.color, Color.white, 3 * Time.deltaTime);
            }
            else
            {
                fadeImage.color = Color.Lerp(fadeImage.color, Color.clear, 3 * Time.deltaTime);
            }
        }

        // Panels with a detailed-description icon open the detailed view on ShowArtworks; the
        // others close on Cancel.
        if (detailedDescription_Image != null)
        {
            if (Input.GetButtonDown("ShowArtworks"))
            {
                ShowDetailed();
            }
        }
        else
        {
            if (Input.GetButtonDown("Cancel"))
            {
                Hide();
            }
        }
    }

    public override void Show()
    {
        base.Show();
        // Cancels a pending HideDelay, so a hide that is still fading out cannot deactivate the
        // panel just shown.
        CancelInvoke("HideDelay");

        GetComponent<AudioSource>().Play();

        //tween
        GetComponent<CanvasGroup>().DOKill();
        GetComponent<CanvasGroup>().alpha = 0;
        GetComponent<CanvasGroup>().DOFade(1, tweenTime);

        if ( stopPlayerOnShow)
        {
            TouchManager.Instance.Lock();
        }
    }

    public override void Hide()
    {
        // Cancels a HideDelay that is already queued, so it runs once.
        CancelInvoke("HideDelay");
        Invoke("HideDelay", tweenTime);

        //tween
        GetComponent<CanvasGroup>().DOKill();
        // The fade-out and the delayed HideDelay share tweenTime, so the panel deactivates as it
        // becomes fully transparent.
        GetComponent<CanvasGroup>().DOFade(0, tweenTime);
    }
    void HideDelay()
    {
        // Runs base.Hide and then notifies onHide; Start also calls it directly.
        base.Hide();

        if(onHide != null)
        {
            onHide();
        }
    }

    public void Display(ArtWorkInfo _artWorkInfo)
    {

        //view
        artWorkInfo = _artWorkInfo;

        Show();

        if (scrollRect !=  null)
        {
            // Scrolls back to the top for each new artwork.
            scrollRect.verticalNormalizedPosition = 1;
        }
        // The gallery type's integer value is used as an index into LoadingManager's level display
        // names.
        category_Text.text = LoadingManager.GetDisplayName((int)_artWorkInfo.galeryType);
        title_Text.text = _artWorkInfo.title;
        authorName_Text.text = _artWorkInfo.authorName + " " + _artWorkInfo.authorSurname;
        if(description_Text != null)
        {
            description_Text.text = _artWorkInfo.GetDescription();

            if (setCharacterLimit)
            {
                // Cuts the text to characterLimit and appends an ellipsis; with a limit of 300, a
                // 450-character text becomes 303 characters.
                if (description_Text.text.Length > characterLimit)
                {
                    description_Text.text = description_Text.text.Remove(characterLimit);
                    description_Text.text += "...";
                }
                
            }
        }

           

        if (shortTitleText != null)
        {
            shortTitleText.text = artWorkInfo.GetTitle();
        }

        if (shortSubTitleText != null)
        {
            shortSubTitleText.text = artWorkInfo.GetSubTitle();
        }

        if (pictureCredits_Text != null)
        {
            pictureCredits_Text.text = _artWorkInfo.pictureRights;
        }
        if (artistCredits_Text != null)
        { 
            artistCredits_Text.text = artWorkInfo.artistRights;
        }
        if (_artWorkInfo.GetSprite != null)
        {
            image.sprite = _artWorkInfo.GetSprite;


            if (image.GetComponent<AspectRatioFitter>() != null)
            {
                // Width over height, for example 1.333 for an 800 by 600 sprite, so the fitter
                // keeps the image from stretching.
                float ratio = image.sprite.rect.width / image.sprite.rect.height;
                Debug.Log("image aspect ratio : " + ratio);
                image.GetComponent<AspectRatioFitter>().aspectRatio = ratio;
            }
        }


        if (detailedDescription_Image != null)
        {
            // The hint icon follows the current input mode.
            if (TouchManager.GetCurrentMode() == TouchManager.Mode.Joystick)
            {
                detailedDescription_Image.sprite = joystickSprite;
            }
            else
            {
                detailedDescription_Image.sprite = plusSprite;
            }
        }


        // Forces every layout group to rebuild now, so sizes reflect the new text in this frame.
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
    /// Returns when no detailed panel exists; otherwise fades the Transition in and swaps panels
    /// after its duration.
    /// </summary>
    public void ShowDetailed()
    {
        if(ArtWorkDetailedDescription.Instance == null)
        {
            return;
        }

        Transition.Instance.FadeIn();
        Invoke("ShowDetailedDelay", Transition.Instance.duration);


    }

    /// <summary>
    /// Hides this panel and fills the detailed one while the Transition fades out.
    /// </summary>
    void ShowDetailedDelay()
    {
        Hide();

        Transition.Instance.FadeOut();
        ArtWorkDetailedDescription.Instance.Display(artWorkInfo);
    }
}
