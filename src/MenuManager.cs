/*
 * Runs the main menu screen flow. Each public action plays the click sound and starts the screen
 * fade; after Transition.Instance.duration, a matching Delay method swaps which panels are visible
 * and fades back out, so panel changes happen while the screen is covered. BackToMainMenu, also
 * bound to the Cancel button, steps back one level through the gallery screens or returns to the
 * main wheel. Two hold-style toggles flip the artwork and PC debug flags unless cancelled within 8
 * seconds. Scene loading and quitting also wait for the fade.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MenuManager : MonoBehaviour
{
    public static MenuManager Instance;
    private AudioSource audioSource;
    public GameObject returnButton;

    void Awake()
    {
        Instance = this;
    }

    // Use this for initialization
    void Start()
    {
        audioSource = GetComponent<AudioSource>();
        returnButton.SetActive(false);
        MenuRoll_Levels.Instance.Hide();
        // When a scene has requested the credits, they open directly without a fade and scroll
        // automatically; the flag is then cleared so only this load does it.
        if (LoadingManager.showCredits)
        {
            CreditsDelay();
            DisplayCredits.Instance.autoScroll = true;
            LoadingManager.showCredits = false;
        }
    }

    private void Update()
    {
        if (Input.GetButtonDown("Cancel"))
        {
            BackToMainMenu();
        }
    }

    public void BackToMainMenu()
    {
        // There is nothing to go back from on the main wheel, and no navigation happens while a
        // feedback message is showing.
        if (MenuRoll_Main.Instance.visible) { return; }
        if (ArtWorkFeedback.Instance.visible) { return; }
        audioSource.Play();

        Tween.Bounce(returnButton.transform);
        Transition.Instance.FadeIn();
        Invoke("BackToMainMenuDelay", Transition.Instance.duration);
    }

    private void BackToMainMenuDelay()
    {
        // Checks run from the deepest screen upward: a description returns to the artwork menu,
        // the artwork menu returns to the gallery, and anything else resets every panel to the
        // main wheel.
        if (ArtWorkDetailedDescription.Instance.visible)
        {
            ArtWorkDetailedDescription.Instance.Hide();
            ArtWorkMenu.Instance.Show();
        }
        else if (ArtWorkDescription.Instance.visible)
        {
            ArtWorkDescription.Instance.Hide();
            ArtWorkMenu.Instance.Show();
        }
        else if (ArtWorkMenu.Instance.visible)
        {
            ArtWorkMenu.Instance.Hide();
            GaleryMenu.Instance.Show();
        }
        else
        {
            GaleryMenu.Instance.Hide();
            MenuRoll_Levels.Instance.Hide();
            MenuRoll_Main.Instance.Show();
            DisplayOptions.Instance.Hide();
            DisplayCredits.Instance.Hide();
            returnButton.SetActive(false);
        }

        Transition.Instance.FadeOut();
    }

    public void ContinueGame()
    {
        Transition.Instance.FadeIn();
        Invoke("ContinueGameDelay", Transition.Instance.duration);
    }

    private void ContinueGameDelay()
    {
        int level = SaveManager.GetCurrentLevel();
        // With no saved level (-1), scene 0 loads; otherwise the saved value is used as the scene
        // index.
        if (level == -1)
        {
            LoadingManager.LoadScene(0);
            return;
        }
        LoadingManager.LoadScene(level);
    }

    public void ShowOptions()
    {
        audioSource.Play();
        Transition.Instance.FadeIn();
        Invoke("ShowOptionsDelay", Transition.Instance.duration);
    }

    private void ShowOptionsDelay()
    {
        MenuRoll_Main.Instance.Hide();
        returnButton.SetActive(true);
        DisplayOptions.Instance.Show();
        Transition.Instance.FadeOut();
    }

    public void Credits()
    {
        audioSource.Play();
        Transition.Instance.FadeIn();
        Invoke("CreditsDelay", Transition.Instance.duration);
    }

    private void CreditsDelay()
    {
        MenuRoll_Main.Instance.Hide();
        DisplayCredits.Instance.Show();
        returnButton.SetActive(true);
        Transition.Instance.FadeOut();
    }

    public void ShowLevels()
    {
        audioSource.Play();
        Transition.Instance.FadeIn();
        Invoke("ShowLevels_Delay", Transition.Instance.duration);
    }

    private void ShowLevels_Delay()
    {
        MenuRoll_Main.Instance.Hide();
        MenuRoll_Levels.Instance.Show();
        returnButton.SetActive(true);
        Transition.Instance.FadeOut();
    }

    public void DebugArtWork()
    {
        // Cancelling first restarts the 8 s countdown on each call; calling CancelArtworkDebug
        // before it ends leaves the flag unchanged.
        CancelInvoke("DebugArtWorkDelay");
        Invoke("DebugArtWorkDelay", 8);
    }

    public void CancelArtworkDebug()
    {
        CancelInvoke("DebugArtWorkDelay");
    }

    private void DebugArtWorkDelay()
    {
        // Each completed countdown flips the flag and reports the new state.
        if (ArtWorkLoader.Instance.debugArtWork)
        {
            ArtWorkFeedback.Instance.Display("Debug Artwork désactivé");
            ArtWorkLoader.Instance.debugArtWork = false;
            return;
        }

        ArtWorkFeedback.Instance.Display("Debug Artwork activé");
        ArtWorkLoader.Instance.debugArtWork = true;
    }

    public void WindowsDebug()
    {
        CancelInvoke("WindowsDebugDelay");
        Invoke("WindowsDebugDelay", 8);
    }

    public void CancelWindowsDebug()
    {
        CancelInvoke("WindowsDebugDelay");
    }

    private void WindowsDebugDelay()
    {
        // Works the same way as DebugArtWorkDelay, but on the static debugWindows flag, so the
        // value lives on the class rather than on the loader instance.
        if (ArtWorkLoader.debugWindows)
        {
            ArtWorkFeedback.Instance.Display("Debug PC désactivé");
            ArtWorkLoader.debugWindows = false;
            return;
        }

        ArtWorkFeedback.Instance.Display("Debug PC activé");
        ArtWorkLoader.debugWindows = true;
    }

    public void ShowLangages()
    {
    }

    public void ShowGallery()
    {
        audioSource.Play();
        Transition.Instance.FadeIn();
        Invoke("ShowGalleryDelay", Transition.Instance.duration);
    }

    private void ShowGalleryDelay()
    {
        MenuRoll_Main.Instance.Hide();
        GaleryMenu.Instance.Show();
        returnButton.SetActive(true);
        Transition.Instance.FadeOut();
    }

    public void QuitGame()
    {
        Transition.Instance.FadeIn();
        Invoke("QuitGameDelay", Transition.Instance.duration);
    }

    private void QuitGameDelay()
    {
        Application.Quit();
    }
}
