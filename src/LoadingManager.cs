/*
 * Keeps the static table of level scenes and their localized names, and runs the loading screen.
 * Callers use the static LoadScene(int), which records the target level and opens the loading
 * scene. That scene's LoadingManager then waits for the Transition and loads the level
 * asynchronously while showing progress. Any index outside the tables, including the starting
 * value of -1, is treated as the editor.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LoadingManager : MonoBehaviour
{

    public static int GetLevelIndex()
    {
        return levelToLoad_ID;
    }
    public static void SetLevelIndex(int i)
    {
        levelToLoad_ID = i;
    }

    public static bool lanchesLevelForFirstTime = false;
    /// <summary>
    /// Stays -1 until SetLevelIndex or LoadScene stores a level; scene and display names are looked
    /// up by this index.
    /// </summary>
    static int levelToLoad_ID = -1;

    /// <summary>
    /// Indexes here and in levelToLoad_DisplayNames must stay aligned, with one entry per level.
    /// </summary>
    public static string[] levelToLoad_Names =
      {
    "Level_CentrePompidou",
    "Level_Molnar",
    "Level_Mondrian (gd)_Robin",
    "Level_Arlequin (gd)",
    "Level_Kandinsky (gd)",
    "Level_ShadowPlay",
    "Level_ShadowFloor",
};

    public static string[] levelToLoad_DisplayNames =
      {
    "_main_menu_level1",
    "_main_menu_level2",
    "_main_menu_level3",
    "_main_menu_level4",
    "_main_menu_level5",
    "_main_menu_level6",
    "_main_menu_level7",
};


    public static bool showCredits = false;

    public static string GetCurrentLevelName()
    {
        int currentLevel = GetLevelIndex();
        if (levelToLoad_ID < 0 || levelToLoad_ID >= levelToLoad_Names.Length)
        {
            // An out-of-range index, such as the default -1, gives the editor name instead of a
            // level scene.
            return "EDITEUR";
        }
        else
        {
            return levelToLoad_Names[currentLevel];
        }
    }
    public static string GetCurrentDisplayLevelName()
    {
        return GetDisplayName(GetLevelIndex());
    }
    public static string GetLevelID(int i)
    {
        return levelToLoad_DisplayNames[i];
    }
    public static string GetDisplayName(int i)
    {
        if (i < 0 || i >= levelToLoad_Names.Length)
        {
            return "EDITEUR";
        }
        else
        {
            // Looks up the localized text for the level's display key.
            return LanguageManager.Instance.GetContent(levelToLoad_DisplayNames[i], true);
        }
    }
    public static string GetLevelName(int id)
    {
        if (id >= levelToLoad_Names.Length)
        {
            Debug.LogError(" id : " + id + " is out of range of " + levelToLoad_Names.Length);
        }

        return levelToLoad_Names[id];
    }


    //make loading screen

    public Image fillImage;
    public Text m_Text;
    public RectTransform rectTransform_Background;
    public RectTransform rectTransform_Fill;


    private void Start()
    {
        // Waits for the Transition duration before loading, and shows 0 in the meantime.
        Invoke("StartDelay", Transition.Instance.duration);
        UpdateUI(0);
    }

    private void StartDelay()
    {
        StartCoroutine(LoadScene());
    }


    public static void LoadScene(int targetLevelID)
    {
        SetLevelIndex(targetLevelID);

        Debug.Log("level to load id : " + levelToLoad_ID);
        //check if it played this level for the first time
        int currentLevel = SaveManager.GetCurrentLevel();
        // Reloading the saved current level keeps its level info; switching to another level
        // clears it and marks a first launch.
        if (currentLevel == targetLevelID)
        {
            Debug.Log("il est en train de refaire le meme niveau");
            lanchesLevelForFirstTime = false;
        }
        else
        {
            Debug.Log("il a jamais fait ce niveau");
            SaveManager.ClearLevelInfo();
            lanchesLevelForFirstTime = true;
        }

        //store lvl info
        SaveManager.SetCurrentLevel(targetLevelID);

        //launch scene;
        SceneManager.LoadScene("Menu_Chargement");
    }


    IEnumerator LoadScene()
    {
        
        // Waits one frame before the async load begins.
        yield return null;

        AsyncOperation asyncOperation = SceneManager.LoadSceneAsync(GetCurrentLevelName());

        // With activation held back, Unity stops reporting progress at 0.9, once the scene is
        // loaded and waiting for permission.
        asyncOperation.allowSceneActivation = false;

        while (!asyncOperation.isDone)
        {
            UpdateUI(asyncOperation.progress);

            if (asyncOperation.progress >= 0.9f)
            {
                // Activation is allowed as soon as progress reaches 0.9, so the level opens
                // without waiting for touch input.
                asyncOperation.allowSceneActivation = true;

                if (TouchManager.GetEnterTouch())
                {
                    asyncOperation.allowSceneActivation = true;
                }
            }

            yield return null;
        }

    }

    private void UpdateUI(float f)
    {

       
        // Shows a whole percentage; for example, 0.9 becomes 90.
        m_Text.text = "" + (int)(f * 100);
        fillImage.fillAmount = f;
    }
}
