/*
 * Shows a floating counter of gems given versus gems required for an activable, linked to it on
 * screen by a line. Display fills in the counts, picks the target and restarts a timer. Each
 * frame, LateUpdate follows the target in viewport space, and it hides the panel once duration has
 * passed or the target is gone. Hide fades the canvas group out and finishes the base hide only
 * after the 0.3 second fade.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class GemDisplay : Displayable
{
    public static GemDisplay Instance;
    public Transform target;

    public RectTransform targetRectTransform;
    public RectTransform rectTransform_Group;
    public RectTransform counter_RectTransform;

    public Text name_Text;
    public Text gemCount_Text;
    public Text gemMax_Text;


    public RectTransform rectTransform_BackGround;
    public RectTransform rectTransform_Fill;

    public Vector2 decalToTarget_Right;
    public Vector2 decalToTarget_Left;

    public float initPosX;

    public float minX;
    public float maxX;
    public float minY;
    public float maxY;

    public RectTransform rectTransform_Anchor;
    public RectTransform rectTransform_Lign;

    public float growSpeed = 4;
    float timer;
    public float duration = 3;

    public CanvasGroup canvasGroup;
    public float tweenDuration = 0.2f;


    bool canDisplay;

    private void Awake()
    {
        Instance = this;
    }
    public override void Start()
    {
        base.Start();
        initPosX = counter_RectTransform.anchoredPosition.x;

        // Display ignores calls for the first 0.1 s after Start.
        Invoke("StartDelay", 0.1f);
    }

    void StartDelay()
    {
        canDisplay = true;
    }

    void LateUpdate()
    {
        if (visible)
        {

            if (target == null)
            {
                Hide();
                return;
            }
            // Viewport coordinates run from 0 to 1, so they serve directly as anchors; the panel
            // sits right of the target unless that goes past maxX, and then it flips to the left
            // offset and mirrors the counter.
            Vector2 groupUIPos = CameraBehavior.Instance._camera.WorldToViewportPoint(target.position) + (Vector3)decalToTarget_Right;

            counter_RectTransform.anchoredPosition = Vector3.right * initPosX;
            if (groupUIPos.x > maxX)
            {
                groupUIPos = Camera.main.WorldToViewportPoint(target.position) + (Vector3)decalToTarget_Left;
                counter_RectTransform.anchoredPosition = Vector3.right * -initPosX;
            }

            groupUIPos.y = Mathf.Clamp(groupUIPos.y, minY, maxY);


            // whole stuff
            rectTransform_Group.anchorMin = new Vector2(groupUIPos.x, groupUIPos.y);
            rectTransform_Group.anchorMax = new Vector2(groupUIPos.x, groupUIPos.y);

            // target
            Vector2 targetUIPos = Camera.main.WorldToViewportPoint(target.position);
            targetRectTransform.anchorMin = new Vector2(targetUIPos.x, targetUIPos.y);
            targetRectTransform.anchorMax = new Vector2(targetUIPos.x, targetUIPos.y);

            // lign

            Vector3 direction = (targetRectTransform.position - rectTransform_Lign.position).normalized;
            // The line points from the panel toward the target, and its height is stretched to the
            // distance between them.
            rectTransform_Lign.up = direction;
            rectTransform_Lign.position = rectTransform_Group.position;

            rectTransform_Lign.sizeDelta = new Vector2(rectTransform_Lign.sizeDelta.x, Vector2.Distance(rectTransform_Lign.position, targetRectTransform.position));

            // The check comes before the increment, so the panel hides on the first frame after
            // duration seconds have built up.
            if (timer >= duration)
            {
                Hide();
            }

            timer += Time.deltaTime;
        }
    }

    public void Display(Activable activable)
    {
        if (canDisplay == false)
        {
            return;
        }

        if (ArtWorkLoader.debugWindows)
        {
            return;
        }

        // A hide still fading out is cancelled.
        CancelInvoke("HideDelay");
        canvasGroup.DOKill();
        Show();
        canvasGroup.alpha = 1;
        Tween.Bounce(transform);

        timer = 0;

        // When ui_Target is assigned, it replaces the activable's own transform as the point the
        // line aims at.
        if (activable.ui_Target != null)
        {
            target = activable.ui_Target;
        }
        else
        {
            target = activable.transform;
        }


        if (visible == false)
        {
            rectTransform_Lign.sizeDelta = new Vector2(rectTransform_Lign.sizeDelta.x, 0);
        }


        gemCount_Text.text = activable.gems.Count + "";
        gemMax_Text.text = activable.requiredGems + "";
    }



    public override void Hide()
    {
        visible = false;
        // visible is cleared at once, so LateUpdate stops tracking during the fade.
        canvasGroup.DOFade(0, 0.3f);

        CancelInvoke("HideDelay");
        Invoke("HideDelay", 0.3f);
    }

    void HideDelay()
    {
        base.Hide();
    }





}
