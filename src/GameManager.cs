/*
 * Runs the in-level pause menu, the player's starting placement and a hidden toggle for the
 * frame-rate display. Awake registers the singleton and, when no level index has been set, clears
 * the level save data and derives the index from the active scene. Start places the player a
 * moment later from the saved position and spawn point. Update handles pause, confirm and cancel
 * input, and confirming fades out and loads the main menu scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{
    public static GameManager Instance;
    public float pauseTransitionDuration = 1;
    public float fpsCheatDuration = 10;
    float timer;
    bool opened;
    public Animator menuAnimator;
    public GameObject menuGroup;
    public GameObject buttonObj;
    public GameObject confirmButton;
    public GameObject cancelButton;
    public GameObject pauseButton_Obj;

    SpawnPoint[] spawnPoints;

    private void Awake()
    {
        Instance = this;


        // A negative level index means no level was set through loading, so the active scene's
        // build index minus 4 is stored instead.
        if (LoadingManager.GetLevelIndex() < 0)
        {
            SaveManager.ClearLevelInfo();
            Debug.Log("launnching from editor : returning current");
            LoadingManager.SetLevelIndex(SceneManager.GetActiveScene().buildIndex - 4);
        }
    }

    void Start()
    {
        // Deferring by 0.01 s makes placement run after the Start calls of the current frame.
        Invoke("PlacePlayer", 0.01f);
  
        if (ArtWorkLoader.debugWindows)
        {
            pauseButton_Obj.SetActive(false);
        }
        Hide();
        if (fpsGroup != null)
        {
            fpsGroup.SetActive(false);
        }

        if (!Application.isMobilePlatform)
        {
            pauseButton_Obj.SetActive(false);
        }
    }

    void PlacePlayer()
    {
        InitCheckPoints();
        Vector3 pos = Player.Instance.GetTransform.position;

        // An x of exactly zero is read as no saved position, so the player keeps its scene
        // position.
        if (SaveManager.GetPlayerPosition().x != 0)
        {
            pos = SaveManager.GetPlayerPosition();
        }

        Player.Instance.Warp(pos);
        CameraBehavior.Instance.Refresh();


    }

    void InitCheckPoints()
    {
        spawnPoints = FindObjectsOfType<SpawnPoint>();
        int index = 0;
        foreach (var item in spawnPoints)
        {
            // Ids follow the order that FindObjectsOfType returns, and the saved spawn index is
            // applied only when it falls inside that array.
            item.id = index;
            index++;
        }

        int currentSavedPoint = SaveManager.GetCurrentSpawnPoint();
        if (currentSavedPoint >= 0 && currentSavedPoint < spawnPoints.Length)
        {
            spawnPoints[currentSavedPoint].Activate();
        }


    }
    void Show()
    {
        opened = true;
        menuGroup.SetActive(true);
    }
    void Hide()
    {
        opened = false;
        menuGroup.SetActive(false);
    }

    private float fpsTimer = 0f;
    public GameObject fpsGroup;
    bool fps;
    private void Update()
    {
        if (fps)
        {
            if (fpsGroup != null)
            {
                fpsTimer += Time.deltaTime;
                if (fpsTimer >= fpsCheatDuration)
                {
                    // Holding the pointer for fpsCheatDuration seconds, 10 by default, toggles the
                    // frame-rate group and then resets the hold through OnPointerUp.
                    fpsGroup.SetActive(!fpsGroup.activeSelf);
                    OnPointerUp();
                }
            }
        }

        if (opened)
        {

            if (Input.GetButtonDown("Cancel"))
            {
                Cancel();
            }
            if (Input.GetButtonDown("Submit"))
            {
                Confirm();
            }
        }

        // Pause opens only while the menu is closed and touch input is not locked by another
        // sequence.
        if (opened == false && Input.GetButtonDown("Pause"))
        {
            if (TouchManager.Instance.locked == false)
                PauseMenu();
        }
    }

    public void PauseMenu()
    {
        Show();
        Tween.Bounce(buttonObj.transform);
        TouchManager.Instance.Lock();

        timer = pauseTransitionDuration;

        SoundManager.Instance.PlayUISound(SoundManager.UISoundType.PopupUI);
        menuAnimator.SetBool("Opened", true);
        // Saving the position on opening lets PlacePlayer restore it when the level is loaded
        // again.
        SaveManager.SetPlayerPosition(Player.Instance.GetTransform.position);
    }


    public void Cancel()
    {
        Tween.Bounce(cancelButton.transform);
        menuAnimator.SetBool("Opened", false);

        // Touch input stays locked and the menu stays visible until the close animation, lasting
        // pauseTransitionDuration, has played.
        Invoke("CancelDelay", pauseTransitionDuration);
    }

    private void CancelDelay()
    {
        TouchManager.Instance.Unlock();
        Hide();
    }

    public void Confirm()
    {
        Tween.Bounce(confirmButton.transform);
        Transition.Instance.FadeIn();
        Invoke("ConfirmDelay", Transition.Instance.duration);
    }

    void ConfirmDelay()
    {
        SceneManager.LoadScene("Menu_Main");
    }

    public void Debug_ReturnToLastTeleporter()
    {
        Player.Instance.Respawn();
    }

    public void OnPointerHold()
    {
        fps = true;
    }
    public void OnPointerUp()
    {
        fpsTimer = 0;
        fps = false;
    }
}
