/*
 * Results screen. Start reads the level name and the gem and artwork totals, then zeroes the bars
 * and counters. Once timeToStart seconds pass, Update eases the counters and fill bars toward
 * those totals and plays a tick whenever the shown gem count changes. It reveals the buttons once
 * gem progress is within one of the total. Next and Redo fade out and then load a scene, and both
 * are ignored while the artwork descriptions are open. On desktop, horizontal input steps between
 * descriptions by sliding the content panel, with a navigation cooldown.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class DisplayResults : MonoBehaviour
{
	public static DisplayResults Instance;

	public int          currGemMax;
	public int			currArtworkMax;
	public int			currGemCount;
	public int			currArtworkCount;
	public Image		artWork_FillImage;
	public Image		gems_FillImage;
	public Text			gems_Text;
	public Text			artWork_Text;
	public Text			maxGems_Text;
	public Text 		maxArtworks_Text;

	public CanvasGroup canvasGroup;
	public Text			title_Text;
	public float		fillDuration = 2;
	public float		timeToStart = 2;
	public float		timer;
	public float		speed = 1;
	float				gems_Progress;
	float				artwork_Progress;
	int					prevGems;
			
	public GameObject	buttonGroup;
	public Button artworkButton;
	public AudioSource audioSource;

	bool artWorkVisible;
	public GameObject artWorkDescriptionsParent;
	public ArtWorkDescription[] artWorkDescriptions;
	public int selectionIndex;
	public ScrollRect scrollRect;
	public RectTransform scrollRectTransform;
	public RectTransform contentPanel;
	public float minX = 300;
	public float maxX;

	bool finishedShowing;

	void Awake()
	{
		Instance = this;		
	}

    // Use this for initialization
    void Start()
    {
		title_Text.text = LoadingManager.GetCurrentDisplayLevelName().ToUpper();

		currArtworkCount = ArtWorkLoader.Instance.CurrentGalery().GetArtWorkCount;
		currArtworkMax = ArtWorkLoader.Instance.CurrentGalery().artWorkInfos.Count;
		currGemCount = SaveManager.GetPickedUpGems();
		currGemMax = SaveManager.GetMaxGemsInLevel();
		gems_FillImage.fillAmount = 0;
		artWork_FillImage.fillAmount = 0;

		maxArtworks_Text.text = "/" + currArtworkMax;
		maxGems_Text.text = "/" + currGemMax;
		gems_Text.text = 0 + "";
		artWork_Text.text = 0 + "";
		artWorkDescriptions = artWorkDescriptionsParent.GetComponentsInChildren<ArtWorkDescription>(true);

		buttonGroup.SetActive(false);
		HideArtWorkDescriptions();
	}

    // Update is called once per frame
    void Update()
    {
		if(timer >= timeToStart)
			UpdateUI();
		timer += Time.deltaTime;

		// Lerp only approaches its target, so the check allows a gap of one; with zero gems it
		// passes on the first frame.
		if (gems_Progress >= currGemCount - 1 && !finishedShowing)
		{
			buttonGroup.SetActive(true);
			if (!Application.isMobilePlatform)
				artworkButton.Select();
			Tween.Bounce(buttonGroup.transform);

			finishedShowing = true;
		}

		if (!Application.isMobilePlatform)
			UpdateDesktop();
	}

	void UpdateUI()
	{
		// The bar fills toward the picked/max ratio, e.g. 3 of 12 gives 0.25, and stays empty when
		// none were picked.
		if (currGemCount > 0)
			gems_FillImage.fillAmount = Mathf.Lerp(gems_FillImage.fillAmount, (float)currGemCount / currGemMax, speed * Time.deltaTime);
		// Each frame closes a speed×deltaTime fraction of the remaining gap, and the clamp keeps
		// the value within 0..count.
		gems_Progress = Mathf.Lerp(gems_Progress, currGemCount, speed * Time.deltaTime);
		gems_Progress = Mathf.Clamp(gems_Progress, 0, currGemCount);
		int gems = Mathf.RoundToInt(gems_Progress);

		gems_Text.text = gems + "";

		if(currArtworkCount > 0)
			artWork_FillImage.fillAmount = Mathf.Lerp(artWork_FillImage.fillAmount, (float)currArtworkCount / currArtworkMax, speed * Time.deltaTime);
		artwork_Progress = Mathf.Lerp(artwork_Progress, currArtworkCount, speed * Time.deltaTime);
		artwork_Progress = Mathf.Clamp(artwork_Progress, 0, currArtworkCount);
		int artWork = Mathf.RoundToInt(artwork_Progress);

		artWork_Text.text = artWork + "";


		// The tick plays once per change in the rounded count, not once per frame.
		if(gems != prevGems)
		{
			audioSource.Play();
			prevGems = gems;
		}
	}

	public void NextLevel()
	{
		if (artWorkVisible)
			return;
		Tween.Bounce(buttonGroup.transform);
		Transition.Instance.FadeIn();
		// The extra second past the transition keeps the screen covered before loading.
		Invoke("NextLevelDelay", Transition.Instance.duration + 1);
	}

	void UnlockNextLevel()
	{
		// Stores the current index plus two, e.g. index 3 stores 5.
		SaveManager.SetAvailableLevels(LoadingManager.GetLevelIndex() + 1 + 1);
	}

	void NextLevelDelay()
	{
		UnlockNextLevel();
		int nextIndex = LoadingManager.GetLevelIndex() + 1;
		// After the last level: back to the main menu, level index and current level set to -1,
		// credits flagged and level info cleared.
		if(nextIndex == LoadingManager.levelToLoad_Names.Length)
		{
			SceneManager.LoadScene("Menu_Main");
			Debug.Log("jeu fini, retour au premier");
			LoadingManager.SetLevelIndex(-1);
			SaveManager.SetCurrentLevel(-1);
			LoadingManager.showCredits = true;
			SaveManager.ClearLevelInfo();

		}
		else
			LoadingManager.LoadScene(nextIndex);
	}

	public void RedoLevel()
	{
		if (artWorkVisible)
			return;

		// Redoing also unlocks the next level before the reload.
		UnlockNextLevel();
		Tween.Bounce(buttonGroup.transform);
		SaveManager.ClearLevelInfo();
		Transition.Instance.FadeIn();
		Invoke("RedoLevelDelay", Transition.Instance.duration + 1);
	}

	void RedoLevelDelay()
	{
		LoadingManager.LoadScene(LoadingManager.GetLevelIndex());
	}

	public void HideArtWorkDescriptions()
	{
		artWorkVisible = false;

		foreach (var item in artWorkDescriptions)
		{
			item.gameObject.SetActive(false);
			item.Hide();
		}
		artWorkDescriptionsParent.SetActive(false);
	}

	public void ShowArtWorkDescriptions()
	{
		if (artWorkVisible)
			return;

		artWorkVisible = true;

		if (ArtWorkLoader.Instance.CurrentGalery().GetArtWorkCount == 0)
			Debug.Log("aucune oeuvre d'art");

		artWorkDescriptionsParent.SetActive(true);
		int i = 0;
		Debug.Log("l "+ ArtWorkLoader.Instance.CurrentGalery().artWorkInfos.Count);
		// This needs at least as many artWorkDescriptions as the gallery has artworks.
		foreach (var item in ArtWorkLoader.Instance.CurrentGalery().artWorkInfos)
		{
			// Both numbers get a "0" prefix, e.g. the second of four reads "02/04".
			artWorkDescriptions[i].artWorkCount_Text.text = "0"+(i + 1) + "/0" + ArtWorkLoader.Instance.CurrentGalery().artWorkInfos.Count;
			artWorkDescriptions[i].gameObject.SetActive(true);
			artWorkDescriptions[i].Display(item);

			// The unlock prompt is hidden for artworks already saved.
			if(SaveManager.HasArtwork(item.title))
				artWorkDescriptions[i].unlockGroup.SetActive(false);
			else
				artWorkDescriptions[i].unlockGroup.SetActive(true);

			i++;
		}
	}

	void UpdateDesktop()
	{
		if (!artWorkVisible)
			return;

		// While the cooldown from DisableNavigation runs, input is ignored, so a held direction
		// moves one item per cooldown.
		if (!enableNavigation)
			return;

		if (Input.GetButtonDown("Cancel"))
		{
			HideArtWorkDescriptions();
		}

		if(TouchManager.GetInputDirection().x < -0.2f)
		{
			// Selection stops at both ends instead of wrapping.
			if (selectionIndex == 0)
				return;
			selectionIndex--;
			UpdateSelector();
		}
		else if(TouchManager.GetInputDirection().x > 0.2f)
		{
			if (selectionIndex == ArtWorkLoader.Instance.CurrentGalery().artWorkInfos.Count - 1)
				return;
			selectionIndex++;
			UpdateSelector();
		}
	}

	void UpdateSelector()
	{
		DisableNavigation();
		CenterToItem(artWorkDescriptions[selectionIndex].GetComponent<RectTransform>());
	}

	public void CenterToItem( RectTransform obj )
	{
		// The content's x is minX per step times selectionIndex, clamped between maxX and 0, and
		// tweened over half a second.
		float x = minX * selectionIndex;
		x = Mathf.Clamp(x, maxX, 0);
		contentPanel.DOAnchorPos(new Vector2(x, contentPanel.anchoredPosition.y), 0.5f);
	}

	bool enableNavigation = true;
	public float disableNavigationDuration = 0.5f;

	void DisableNavigation()
	{
		enableNavigation = false;
		Invoke("EnableNavigation", disableNavigationDuration);
	}

	void EnableNavigation()
	{
		enableNavigation = true;
	}
}
