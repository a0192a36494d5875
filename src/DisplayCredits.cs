/*
 * Credits panel that resets the scroll to the top on Show. It auto-scrolls downward at
 * autoScrollSpeed until input is pushed down past -0.2. It fades fadeImage toward white while the
 * scroll position is above fadeValueToFade and toward clear below it.
 */
using UnityEngine;
using UnityEngine.UI;

public class DisplayCredits : Displayable
{
	public static DisplayCredits Instance;
	public ScrollRect scrollRect;
	public bool autoScroll;
	public float autoScrollSpeed;
	public float speed = 1f;
	public Image fadeImage;
	public float fadeValueToFade = 0.1f;

	void Awake()
	{
		Instance = this;
	}

    // Use this for initialization
    public override void Start()
    {
		base.Start();
	}

	public override void Show()
	{
		base.Show();
		scrollRect.verticalNormalizedPosition = 1;
	}

    // Update is called once per frame
    void Update()
    {
		if (scrollRect.normalizedPosition.y > fadeValueToFade)
			fadeImage.color = Color.Lerp(fadeImage.color, Color.white, 3 * Time.deltaTime);
		else
			fadeImage.color = Color.Lerp(fadeImage.color, Color.clear, 3 * Time.deltaTime);

		if (TouchManager.GetInputDirection().y < -0.2f)
			autoScroll = false;

		if (autoScroll)
			scrollRect.verticalNormalizedPosition -= autoScrollSpeed * Time.deltaTime;
		
    }
}
