/*
 * Lets the player put carried gems into a world object and take them back, and activates the
 * object once it holds requiredGems. A press starts a touch through OnMouseDown and OnTouchDown,
 * and Update then runs UpdateTouch each frame. A quick release calls Fill, which moves one gem
 * from GemManager into this object; a held press calls Absorb again and again, handing gems back
 * to GemManager. When AddGem reaches the required count, Activate swaps the optional objects and
 * fires onActivate, and a single-use object also disables its collider and leaves
 * DisplayActivables. In joystick mode the object adds itself to DisplayActivables while its
 * renderer is visible.
 */
using System.Collections.Generic;
using UnityEngine;
public class Activable : MonoBehaviour
{

    public int id;

    [Header("Main Parameters")]
    public bool activateOnStart;
    public bool triggerableMultipleTimes;
    public bool preventSlide;
    private float activationDelay = 0;
    public bool activated;
    /// <summary>
    /// True between StartTouch and ExitTouch; while it is set, Update runs the hold-or-tap logic in
    /// UpdateTouch.
    /// </summary>
    private bool touching;

    public bool interactable = true;


    public Transform gemAnchor;


    //Gems
    [Space]
    [Header("Gems")]
    public List<Gem> gems = new List<Gem>();
    /// <summary>
    /// Seconds after a touch ends before EnableInteraction makes the object pressable again.
    /// </summary>
    private float gemCoolDown = 0.65f;

    //Absortion
    bool startedAbsortion = false;
    /// <summary>
    /// Time held since StartTouch or since the last Absorb; the first absorption waits
    /// timeToStartAbsorbtion and each later one waits absortionRate.
    /// </summary>
    float absortionTimer = 0;

    [Header("Number of gems required to activate object")]

    public int requiredGems = 4;

    [Space]
    [Header("Absortion")]
    public float absortionRate = 0.7f;
    private protected float timeToStartAbsorbtion = 0.5f;

    [Header("(Optional) Object that can appears on activation")]
    public GameObject activatableObject;

    [Header("(Optional) Object that can desappear on activation")]
    public GameObject desactivableObject;


    public Transform ui_Target;
    [Header("UI Params")]
    public string ui_Name = "";


    //COMPONENTS
    [Space]
    [Header("Components")]
    Transform _transform;
    public MeshRenderer targetRenderer;
    public BoxCollider boxCollider;

    //SOUNDS
    [Header("Sounds")]
    public AudioSource _audioSource;

    public delegate void OnActivate();
    /// <summary>
    /// Invoked as the last step of Activate, after the objects are swapped and any single-use
    /// cleanup is done.
    /// </summary>
    public OnActivate onActivate;

    /// <summary>
    /// Read by UpdateJoystick to decide whether to add this object to DisplayActivables or remove
    /// it.
    /// </summary>
    public bool visibleOnScreen;

    /// <summary>
    /// Fills in any unassigned component references, with the gem anchor falling back to this
    /// object's own transform, and schedules StartDelay one second later.
    /// </summary>
    public virtual void Start()
    {
        _transform = GetComponent<Transform>();
        if (_audioSource == null)
        {
            _audioSource = GetComponent<AudioSource>();
        }
        if (boxCollider == null)
        {
            boxCollider = GetComponent<BoxCollider>();
        }

        if (gemAnchor == null)
        {
            gemAnchor = transform;
        }

        if (targetRenderer == null)
        {
            targetRenderer = GetComponentInChildren<MeshRenderer>();
        }

        Invoke("StartDelay", 1f);

        LoadGems();
    }

    private void LoadGems()
    {
    }

    private void StartDelay()
    {
        if (activateOnStart)
        {
            Activate();
        }
    }

    /// <summary>
    /// Switches activatableObject on and desactivableObject off.
    /// </summary>
    public virtual void Activate()
    {
        // Unlocks TouchManager input first, whether or not it was locked.
        TouchManager.Instance.Unlock();
        activated = true;
     
        if (activatableObject != null)
        {
            activatableObject.SetActive(true);
        }
        if (desactivableObject != null)
        {
            desactivableObject.SetActive(false);
        }

        // Single-use objects stop receiving clicks and leave the joystick target list; repeatable
        // ones keep both, so Fill can call Activate again.
        if (!triggerableMultipleTimes)
        {
            GetComponent<BoxCollider>().enabled = false;
            DisplayActivables.Instance.RemoveActivable(this);
        }

        if (onActivate != null)
        {
            onActivate();
        }
    }

    public Transform GetTransform
    {
        get { return _transform; }
    }
    public virtual void Update()
    {
 

        if (touching)
        {
            UpdateTouch();
        }

        // Joystick visibility tracking runs every frame, whatever the touch state.
        if (TouchManager.GetCurrentMode() == TouchManager.Mode.Joystick)
        {
            UpdateJoystick();
        }
    }



    private void OnMouseDown()
    {
               OnTouchDown();
    }

    /// <summary>
    /// A touch starts only when the object is interactable, input is not locked, and it is not an
    /// activated single-use object; otherwise the press is ignored.
    /// </summary>
    public virtual void OnTouchDown()
    {

        if (!interactable)
        {
            return;
        }

        if (TouchManager.Instance.locked)
        {
            return;
        }
        if (!triggerableMultipleTimes && activated)
        {
            return;
        }

        StartTouch();

        
    }

    /// <summary>
    /// Darkens each colour channel by 0.2; ResetColor adds the same amount back, so the two must be
    /// paired to restore the original tint.
    /// </summary>
    void DoubleTapColor()
    {
        Color c = targetRenderer.material.color;
        c.r -= 0.2f;
        c.g -= 0.2f;
        c.b -= 0.2f;

        targetRenderer.material.color = c;
    }

    void ResetColor()
    {
        Color c = targetRenderer.material.color;
        c.r += 0.2f;
        c.g += 0.2f;
        c.b += 0.2f;

        targetRenderer.material.color = c;
    }

    void OnMouseExit()
    {
               ExitTouch();
    }

    /// <summary>
    /// Restores the tint, resumes TouchManager and sends the player to the position TouchManager
    /// stored when it paused.
    /// </summary>
    void MovePlayer()
    {
        ResetColor();
        TouchManager.Instance.UnPause();
        Player.Instance.MoveTo(TouchManager.Instance.pausePos);
    }

    void StartTouch()
    {
        startedAbsortion = false;
        absortionTimer = 0;
        touching = true;
        // Interaction stays off until ExitTouch schedules EnableInteraction, so another press
        // cannot restart a touch that is still running.
        DisableInteraction();
    }

    void UpdateTouch()
    {
        

        // With the defaults, holding for 1.3 s absorbs at about 0.5 s and again at about 1.2 s
        // (0.5 + 0.7), because the timer resets after each absorption.
        if (startedAbsortion)
        {
            if (absortionTimer >= absortionRate)
            {
                Absorb();
            }
        }
        else if (absortionTimer >= timeToStartAbsorbtion)
        {
            Absorb();
        }

        if (TouchManager.GetExitTouch())
        {
            ExitTouch();

            // A release before any gem was absorbed counts as a tap and deposits a gem instead. If
            // the object held no gems, Absorb never sets startedAbsortion, so even a long hold
            // ends in Fill.
            if (!startedAbsortion)
            {
                Fill();
            }
        }

        absortionTimer += Time.deltaTime;
    }

    public virtual void ExitTouch()
    {
        // The guard keeps a second exit, such as a mouse exit after the release, from doing
        // anything, so EnableInteraction is scheduled once per touch.
        if (!touching) { return; }

        touching = false;
        absortionTimer = 0;
        Invoke("EnableInteraction", gemCoolDown);
    }


    public virtual void Bounce(float f)
    {

        Tween.Bounce(GetTransform, 1.2f);

    }


    public virtual void Fill()
    {
        Bounce(1.2f);


        //if enough gems have been picked up, close/activate object
        if (gems.Count == requiredGems)
        {
            if (triggerableMultipleTimes)
            {
                Activate();
            }
            return;
        }


        //if player has a gem, to drop it
        if (GemManager.Instance.gems.Count > 0)
        {
            // The player's first held gem moves here: AddGem takes it before GemManager drops it
            // from its list.
            AddGem(GemManager.Instance.gems[0]);
         GemManager.Instance.RemoveGem(GemManager.Instance.gems[0]);
            return;
        }

        string strLack = LanguageManager.Instance.GetContent("_ingame_lackingGems");
        // The localized text's XXX placeholder becomes the missing count; for example, 4 required
        // and 1 held gives 3.
        strLack = strLack.Replace("XXX", "" + (requiredGems - gems.Count));
        DisplayLackingGems(strLack);
    }

    public virtual void DisplayLackingGems(string str)
    {
        PlayGemLackSound();
        PopupInfo.Instance.SetImages(PopupInfo.IconType.Gems_NotEnought, PopupInfo.BackGroundType.Red);
        PopupInfo.Instance.Display(str, transform ,1.5f);

    }


    /// <summary>
    /// Returns one gem to the player. Resetting the timer and setting startedAbsortion makes the
    /// next absorption wait absortionRate instead of timeToStartAbsorbtion.
    /// </summary>
    public virtual void Absorb()
    {
        if (gems.Count <= 0) { return; }

        PlayAbsorbGemSound();

        Bounce(0.8f);


        RemoveGem();

        absortionTimer = 0;
        startedAbsortion = true;
    }

    /// <summary>
    /// The gem is sent to gemAnchor and hides after 0.8 s, and the pairing of the gem's id with
    /// this object's id is saved.
    /// </summary>
    public virtual void AddGem(Gem gem)
    {
        PlayAddGemSound();
        gem.SetNewTarget(gemAnchor, gemAnchor);
        gem.gemBoid.ExitTrail();
        gems.Add(gem);
        gem.Hide(0.8f);

        // SetUnactive runs before Activate, so a single-use object's gems are destroyed and its
        // outlines hidden before onActivate fires.
        if (gems.Count == requiredGems)
        {
            SetUnactive();
            Activate();
        }

        ShowGemDisplay();

        //save gem states
    
        SaveManager.SetGemToActivable(gem.id, id);
    }


   

    /// <summary>
    /// Needs at least one stored gem: the oldest gem, at index 0, is shown again and handed back to
    /// GemManager.
    /// </summary>
    public void RemoveGem()
    {
        gems[0].Show();

        GemManager.Instance.AddGem(gems[0]);
        gems.RemoveAt(0);

        ShowGemDisplay();
    }

    public virtual void ShowGemDisplay()
    {
        // Does nothing while GemManager reports that it is loading.
        if (GemManager.Instance.loading)
        {
            return;
        }

        GemDisplay.Instance.Display(this);
    }

    /// <summary>
    /// Repeatable objects keep their gems and outlines. The gems are destroyed but stay in the
    /// list, so gems.Count still equals requiredGems afterwards.
    /// </summary>
    void SetUnactive()
    {
        if (triggerableMultipleTimes)
        {
            return;
        }

        DisableOutlines();

        foreach (Gem g in gems)
        {
            g.Destroy();
        }
    }

    /// <summary>
    /// In joystick mode, disabling the object takes it off the DisplayActivables list.
    /// </summary>
    void OnDisable()
    {
        if (TouchManager.GetCurrentMode() == TouchManager.Mode.Joystick)
        {
            DisplayActivables.Instance.RemoveActivable(this);
        }
    }

    //OUTLINE

    public virtual void DisableOutlines()
    {
        Outline[] outlines = GetComponentsInChildren<Outline>();

        foreach (Outline o in outlines)
        {
            o.Hide();
        }
    }
    public virtual void EnableOutlines()
    {
        Outline[] outlines = GetComponentsInChildren<Outline>();

        foreach (Outline o in outlines)
        {
            o.Show();
        }
    }

    //SOUND


    public virtual void PlayGemLackSound()
    {
        SoundManager.Instance.PlaySound(_audioSource, SoundManager.SoundType.AbsorbObject);
    }

    public virtual void PlayAbsorbGemSound()
    {
        SoundManager.Instance.PlaySound(_audioSource, SoundManager.SoundType.AbsorbObject);

    }

    public virtual void PlayAddGemSound()
    {
        Player.Instance.PlayGem();
        SoundManager.Instance.PlaySound(_audioSource, SoundManager.SoundType.AddGem);
    }


    //DISPLAY



    void UpdateJoystick()
    {




        if (targetRenderer != null)
        {
            // Registration changes only at the edges: it adds the object when the renderer is
            // visible and visibleOnScreen is false, and removes it when the renderer is hidden and
            // the flag is true.
            if (targetRenderer.isVisible)
            {
                if (!visibleOnScreen)
                {
                    //if non-triggerable-multiple-times and triiger already, do no thisng
                    if (!triggerableMultipleTimes && activated)
                    {
                        return;
                    }

                    DisplayActivables.Instance.AddActivable(this);

                }
               
            }
            else
            {
                if (visibleOnScreen)
                {
                    DisplayActivables.Instance.RemoveActivable(this);
                }
            }

           
        }
    }


    /// <summary>
    /// Called by ExitTouch after gemCoolDown; it also resumes TouchManager.
    /// </summary>
    void EnableInteraction()
    {
        interactable = true;
        TouchManager.Instance.UnPause();
    }

    void DisableInteraction()
    {
        interactable = false;
    }


    /// <summary>
    /// Draws a red unit wire cube in desactivableObject's local space, so its extent shows in the
    /// Scene view.
    /// </summary>
    public virtual void OnDrawGizmos()
    {
        if (desactivableObject != null)
        {
            Gizmos.color = Color.red;
            Gizmos.matrix = desactivableObject.transform.localToWorldMatrix;
            Gizmos.DrawWireCube(Vector3.zero, Vector3.one);
        }
    }
}
