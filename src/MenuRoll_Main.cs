/*
 * Prepares the main wheel before it is built: the first entry reads as new game or continue
 * depending on the saved level, and quitButtonElement is appended last. Select then maps the
 * chosen element's index to a MenuManager screen action.
 */
using UnityEngine;

public class MenuRoll_Main : MenuRoll
{
    public static MenuRoll_Main Instance;
    public Element quitButtonElement;

    private void Awake()
    {
        Instance = this;
    }

    public override void Start()
    {
        int level = SaveManager.GetCurrentLevel();
        if (level < 0)
        {
            elements[0].languageID = "_main_menu_newGame";
        }
        else
        {
            elements[0].languageID = "_main_menu_continue";
            Debug.Log("le joueur est au niveau : " + LoadingManager.GetLevelName(level));
        }

        // Copying into a longer array keeps the inspector order and makes the quit entry the last
        // index.
        Element[] newElements = new Element[elements.Length + 1];
        for (int i = 0; i < elements.Length; i++)
        {
            newElements[i] = elements[i];
        }
        newElements[newElements.Length - 1] = quitButtonElement;
        elements = newElements;

        base.Start();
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
            // elements already includes the quit entry here, so the third item of six reads "3 /
            // 6".
            menuElements[i].subtitle_Text.text = (menuElements[i].index + 1) + " / " + elements.Length;
        }
    }

    public override void Select()
    {
        base.Select();
        // The cases assume five inspector elements, so quit lands at index 5; any other index does
        // nothing.
        switch (menuElements[elementIndex].index)
        {
            case 0:
                MenuManager.Instance.ContinueGame();
                break;
            case 1:
                MenuManager.Instance.ShowGallery();
                break;
            case 2:
                MenuManager.Instance.ShowLevels();
                break;
            case 3:
                MenuManager.Instance.ShowOptions();
                break;
            case 4:
                MenuManager.Instance.Credits();
                break;
            case 5:
                MenuManager.Instance.QuitGame();
                break;
        }
    }
}
