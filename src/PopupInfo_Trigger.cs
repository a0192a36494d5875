/*
 * Shows or hides the shared popup when the player enters this object's trigger box. The popup text
 * is looked up by a language ID built from the current level name and `id`. Start destroys the
 * object at once if the save marks this tutorial as seen; otherwise it enables the collider, may
 * spawn a feedback marker, and works out the language ID. With `triggerOnce`, the first player
 * entry records the tutorial as seen and removes the marker. OnEnable and OnDisable copy this
 * component's active state onto that marker.
 */
using UnityEngine;

public class PopupInfo_Trigger : MonoBehaviour
{
    public enum Type { Show, Hide}

    [Header("The text displayed ?")]
    public string textToDipslay = "Texte à afficher";
    public string languageID = "";

    [Header("Show / Hide")]
    public Type type;

    [Header("Where the text will be displayed ?")]
    public Transform popupTarget;

    [Header("Duration of the popup ( if 0 = infini )")]
    public float duration;
    [Header("The type of tutorial icon")]
    public PopupInfo.IconType iconType;

    [Header("The type of background sprite")]
    public PopupInfo.BackGroundType backgroundType;

    public bool triggerOnce = true;
    public bool createFeedback = true;
    [Header("Is the line between trigger and target drawn ?")]
    public bool drawDebugLine;

    private bool triggered;
    public BoxCollider boxCollider;

    public int id;
    public GameObject feedbackPrefab;
    private GameObject feedbackObj;

    public bool specificPlatform;

    void Start()
    {
        if (popupTarget == null)
        {
            popupTarget = this.transform;
        }

        // A value of 1 is the mark written by `SetTuto(id, 1)` on the first trigger, so a tutorial
        // already seen removes itself and its marker. The return skips the rest of the setup.
        if (SaveManager.GetTuto(id) == 1)
        {
            Debug.Log("save");
            Destroy();
            return;
        }

        // The collider is switched on only after the save check passes.
        boxCollider.enabled = true;

        if (createFeedback && !ArtWorkLoader.debugWindows)
        {
            feedbackObj = Instantiate(feedbackPrefab);
            feedbackObj.transform.position = this.transform.position;
            feedbackObj.name = "Feedback (" + this.name + ")";
        }

        UpdateID();
    }

    void UpdateID()
    {
        // The ID is always rebuilt from scratch, so calling this again never stacks prefixes. For
        // example, `id` 2 in a level named L gives "TUTO_L_3".
        languageID = "TUTO_" + LoadingManager.GetCurrentLevelName() + "_" + (id+1);

        if(!LanguageManager.Instance.CheckIfIDExists(languageID))
        {
            // A prefixed variant is used only when the plain ID is missing and a "MOBILE_" entry
            // exists. The prefix then follows the input mode that is active at call time.
            if(LanguageManager.Instance.CheckIfIDExists("MOBILE_"+languageID))
            {
                switch(TouchManager.GetCurrentMode())
                {
                    case TouchManager.Mode.Touch: languageID = languageID.Insert(0, "MOBILE_"); break;
                    case TouchManager.Mode.Mouse: languageID = languageID.Insert(0, "DESKTOP_"); break;
                    case TouchManager.Mode.Joystick: languageID = languageID.Insert(0, "JOYSTICK_"); break;
                }
            }

            // The platform check runs only when the plain ID was missing. If the chosen ID has no
            // text for this platform, the trigger removes itself.
            if (!LanguageManager.Instance.ExistsInCurrentPlatform(languageID))
            {
                Destroy();
                return;
            }
        }
    }
    void OnTriggerEnter(Collider other)
    {
        if (other.tag == Tags.Player)
        {
            // Only a one-shot trigger guards with `triggered` and writes the save. Otherwise,
            // every player entry shows the popup again and nothing is saved.
            if(triggerOnce)
            {
                if (!triggered)
                {
                    triggered = true;
                    TriggerStart();
                    SaveManager.SetTuto(id, 1);
                }
            }
            else
            {
                TriggerStart();
            }
        }
    }

    void OnEnable()
    {
        if (feedbackObj != null)
        {
            feedbackObj.SetActive(true);
        }
    }
    void OnDisable()
    {
        if (feedbackObj != null)
        {
            feedbackObj.SetActive(false);
        }
    }

    public void TriggerStart()
    {
        if (type == Type.Hide)
        {
            PopupInfo.Instance.Hide();
        }
        else
        {
            // Called again here so the prefix matches the input mode at the moment the popup is
            // shown, not the mode at Start.
            UpdateID();

            PopupInfo.Instance.SetImages(iconType, backgroundType);
            string text = LanguageManager.Instance.GetContent(languageID);
            PopupInfo.Instance.Display(text, popupTarget, duration);
            Tween.Bounce(this.transform);
        }

        // For a one-shot trigger the marker is removed after the first use, for both the Show and
        // Hide types.
        if (triggerOnce)
        {
            if(feedbackObj != null)
            {
                Destroy(feedbackObj);
            }
        }
    }

    /// <summary>
    /// This parameterless private overload removes the marker and the whole GameObject. Calls that
    /// pass an argument, such as `Destroy(feedbackObj)`, go to Unity's `Object.Destroy` instead.
    /// </summary>
    void Destroy()
    {
        if(feedbackObj != null)
        {
            Destroy(feedbackObj);
        }
        Destroy(this.gameObject);
    }

    private void OnDrawGizmos()
    {
        Gizmos.color = Color.yellow;
        // The cube is drawn 0.1 larger than the local scale on each axis, so it stays visible
        // around the object.
        Gizmos.DrawWireCube(transform.position, transform.localScale + Vector3.one * 0.1f);

        if (popupTarget != null)
        {
            Gizmos.DrawLine(transform.position, this.popupTarget.position);
            Gizmos.DrawWireSphere(popupTarget.position, 0.2f);
        }
    }
}
