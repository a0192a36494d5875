/*
 * Shows one card per gallery loaded by ArtWorkLoader and lets the player browse the cards and open
 * one. Start builds the cards and fills their texts, and the texts are refreshed again on Show and
 * on every language change. On desktop, the stick or the switch buttons move a selection frame
 * between cards while the content panel slides, and Submit selects the current card. Opening a
 * gallery fades the screen, then hides this menu and hands the gallery to ArtWorkMenu.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class GaleryMenu : Displayable
{

    public float tweenDuration = 0.3f;
    public static GaleryMenu Instance;
    public Transform elementParent;
    public GameObject elementPrefab;

    DisplayGaleryType[] displayGaleryTypes;
    public int selectionIndex;
    public RectTransform selectionRectTransform;

    public ScrollRect scrollRect;
    public RectTransform scrollRectTransform;

    public RectTransform contentPanel;

    private bool enableNavigation = true;
    public float disableNavigationDuration = 0.5f;
    public float minX = 300f;
    public float maxX;


    private void Awake()
    {
        Instance = this;
    }
    public override void Start()
    {
        base.Start();

        // Update runs stick navigation only off mobile, so the selection frame is hidden on mobile
        // platforms.
        if (Application.isMobilePlatform)
        {
            selectionRectTransform.gameObject.SetActive(false);
        }
      
        InitUI();
        UpdateUI();

        LanguageManager.Instance.onChangeLanguage += UpdateUI;
    }

    public override void Show()
    {
        base.Show();
        UpdateSelector();

        selectionRectTransform.transform.SetParent(displayGaleryTypes[selectionIndex].transform);
        selectionRectTransform.localPosition = Vector3.zero;
     
        UpdateUI();
    }
    public  void ShowArtPiece(int index)
    {
      
        Transition.Instance.FadeIn();
        selectionIndex = index;
        // The menu switch waits for the fade-in to finish, so it happens behind a covered screen.
        Invoke("SelectDelay", Transition.Instance.duration);
    }


    void SelectDelay()
    {
        Hide();
        ArtWorkMenu.Instance.Display(selectionIndex, ArtWorkLoader.Instance.galeries[selectionIndex]);
        Transition.Instance.FadeOut();
    }

    void InitUI()
    {
        Galery[] galeries = ArtWorkLoader.Instance.galeries;
        // Cards are stored in gallery order, so a card's index matches its gallery index.
        displayGaleryTypes = new DisplayGaleryType[galeries.Length];
        for (int i = 0; i < galeries.Length; i++)
        {
            displayGaleryTypes[i] = Instantiate(elementPrefab, elementParent).GetComponentInChildren<DisplayGaleryType>();
        }

    }
    void UpdateUI()
    {
        Galery[] galeries = ArtWorkLoader.Instance.galeries;
        Debug.Log(LanguageManager.Instance.currentLanguageType);
        for (int i = 0; i < galeries.Length; i++)
        {
            Galery g = galeries[i];
            // The floor label is the localized prefix, then a zero and the one-based index; the
            // third gallery, at index 2, gets 03.
            string stair = LanguageManager.Instance.GetContent("_menu_stair",true, LanguageManager.Instance.currentLanguageType) + " 0" + (i + 1);
            displayGaleryTypes[i].text_Stair.text = stair;
            displayGaleryTypes[i].text_Title.text = LoadingManager.GetDisplayName(i);
            displayGaleryTypes[i].text_Progress.text = g.GetArtWorkCount + " / " + g.artWorkInfos.Count;
            displayGaleryTypes[i].index = i;
            if(g.artWorkInfos.Count > 0)
            {
                // The card picture comes from the gallery's first artwork and is left unchanged
                // when there is no artwork or it has no sprite.
                if(g.artWorkInfos[0].GetSprite != null)
                    displayGaleryTypes[i].image.sprite = g.artWorkInfos[0].GetSprite;
            }
          
        }
    }

    private void Update()
    {
        if (Application.isMobilePlatform == false)
        {
            UpdateDesktop();
        }
    }

    void UpdateDesktop()
    {
        if (visible == false) return;

        // Re-zeroed every frame so the frame stays centred on its parent card while the layout
        // moves.
        selectionRectTransform.localPosition = Vector3.zero;

        if (enableNavigation == false) return;

        // A stick push past 0.2 counts as a step; at either end the method returns early, which
        // also skips the Submit check for that frame.
        if (TouchManager.GetInputDirection().x < -0.2f || Input.GetButtonDown("SwitchTarget_Left"))
        {
            if (selectionIndex == 0) return;
            selectionIndex--;
            UpdateSelector();
        }
        if (TouchManager.GetInputDirection().x > 0.2f || Input.GetButtonDown("SwitchTarget_Right"))
        {
            if (selectionIndex == displayGaleryTypes.Length - 1) return;
            selectionIndex++;

            UpdateSelector();
        }

        if (Input.GetButtonDown("Submit"))
        {
            displayGaleryTypes[selectionIndex].Select();
        }
    }


    void UpdateSelector()
    {

        // Each move blocks navigation for disableNavigationDuration, so a held stick steps once
        // per interval rather than once per frame.
        DisableNavigation();
        selectionRectTransform.transform.SetParent(displayGaleryTypes[selectionIndex].transform);
        CenterToItem(displayGaleryTypes[selectionIndex].GetComponent<RectTransform>());

    }

    public void CenterToItem(RectTransform obj)
    {
    
        // The panel offset is minX per card index, clamped between maxX and 0, and then reached by
        // a 0.5 second slide.
        float xPos = minX * selectionIndex;

        xPos = Mathf.Clamp(xPos,maxX,0);
        contentPanel.DOAnchorPos(new Vector2(xPos, contentPanel.anchoredPosition.y), 0.5f);
    }


    void DisableNavigation()
    {
        enableNavigation = false;
        Invoke("EnableNavigation", disableNavigationDuration);
    }

    void EnableNavigation()
    {
        enableNavigation = true;
    }
}
