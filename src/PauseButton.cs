/*
 * A hold-to-pause button. Pressing starts a timer shown in fillImage. Holding for timeToPause
 * seconds opens the pause menu and resets, and releasing earlier just resets.
 */
using UnityEngine;
using UnityEngine.UI;

public class PauseButton : MonoBehaviour
{
    public float timeToPause = 1;
    float timer = 0;
    bool touching = false;
    public Image fillImage;

    void Start()
    {
        fillImage.fillAmount = timer / timeToPause;
    }

    void Update()
    {
        if (touching == true)
        {
            // The fill is written before the timer advances, so it shows last frame's progress.
            // For example, with timeToPause 1 and timer 0.5 it is half full.
            fillImage.fillAmount = timer / timeToPause;

            timer += Time.deltaTime;

            if (timer >= timeToPause)
            {
                GameManager.Instance.PauseMenu();
                // Resetting through OnPointerUp stops counting, so one hold opens the menu only
                // once.
                OnPointerUp();
            }
        }
    }

    public void OnPointerDown()
    {
        Tween.Bounce(transform);
        touching = true;
        timer = 0;
    }

    public void OnPointerUp()
    {
        touching = false;
        timer = 0;
        fillImage.fillAmount = timer / timeToPause;
    }
}
