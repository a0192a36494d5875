/*
 * Fills the wheel with one unlocked entry per level name from LoadingManager and labels each copy
 * with a stair number. On confirmation it fades out, clears the saved level info and loads the
 * chosen level's scene.
 */
using UnityEngine;

public class MenuRoll_Levels : MenuRoll
{
    public static MenuRoll_Levels Instance;
    public Sprite[] levelSprites;
    int confirmedIndex;

    private void Awake()
    {
        Instance = this;
    }

    public override void Start()
    {
        elements = new Element[LoadingManager.levelToLoad_Names.Length];
        for (int i = 0; i < elements.Length; i++)
        {
            string id = LoadingManager.GetLevelID(i);
            elements[i] = new Element();
            elements[i].languageID = id;
            elements[i].locked = false;
        }
        // elements must exist before base.Start, which builds the wheel from them.
        base.Start();
    }

    public override void Show()
    {
        base.Show();
        UpdateSubtitles();
    }

    public override void Update()
    {
        base.Update();
    }

    public override void UpdateSubtitles()
    {
        base.UpdateSubtitles();
        for (int i = 0; i < menuElements.Length; i++)
        {
            // Example: element index 2 gives the translated stair text followed by " 03", all
            // uppercased.
            menuElements[i].subtitle_Text.text = (LanguageManager.Instance.GetContent("_menu_stair") + " 0" + (menuElements[i].index + 1)).ToUpper();
        }
    }

    public override void Select()
    {
        if (elements[menuElements[elementIndex].index].locked)
        {
            // Locked levels open only in artwork debug mode; otherwise a translated unlock message
            // is shown.
            if (!ArtWorkLoader.Instance.debugArtWork)
            {
                ArtWorkFeedback.Instance.Display(LanguageManager.Instance.GetContent("_menu_unlockLevel"));
                return;
            }
        }

        base.Select();
        HandleOnConfirm();
    }

    private void HandleOnConfirm()
    {
        Transition.Instance.FadeIn();
        // The level is kept at confirmation, so turning the wheel during the fade changes nothing.
        confirmedIndex = menuElements[elementIndex].index;
        SaveManager.ClearLevelInfo();
        Invoke("SelectDelay", Transition.Instance.duration);
    }

    void SelectDelay()
    {
        // confirmedIndex is the element position and is used directly as the scene index.
        Debug.Log("loading level : " + LoadingManager.GetLevelName(confirmedIndex));
        LoadingManager.LoadScene(confirmedIndex);
    }
}
