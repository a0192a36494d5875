/*
 * One tile in the artwork menu. Display writes the author's name and surname in capitals and, when
 * the artwork is locked, shows the lock icon and dims the image. Clicking the tile or calling
 * Select bounces it. For an unlocked artwork, or when debugArtWork is set, it fades in the
 * transition and then opens the description. Otherwise it shows locked feedback.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class DisplayArtWork : MonoBehaviour, IPointerClickHandler
	{
	public int index;
	public Text title_Text;
	public Image image;
	public Image iconImage;
	public GameObject lock_GameObject;
	public ArtWorkInfo artWorkInfo;

	public void Display(ArtWorkInfo _artWorkInfo)
	{
		artWorkInfo = _artWorkInfo;
		title_Text.text = _artWorkInfo.authorName.ToUpper() + " " + _artWorkInfo.authorSurname.ToUpper();

		if (_artWorkInfo.locked == true)
		{
			iconImage.sprite = ArtWorkMenu.Instance.lockedSprite;
			lock_GameObject.SetActive(true);
			image.color = new Color(0.4f, 0.4f, 0.4f, 0.6f);
		}
		else
		{
			iconImage.sprite = ArtWorkMenu.Instance.unlockedSprite;
			lock_GameObject.SetActive(false);
			image.color = Color.white;
		}
		if (artWorkInfo.GetSprite != null)
			image.sprite = _artWorkInfo.GetSprite;

	}

	public void OnPointerClick(PointerEventData eventData)
	{
		Select();
	}

	public void Select()
	{
		Tween.Bounce(transform);
		if (artWorkInfo.locked == false || ArtWorkLoader.Instance.debugArtWork == true)
		{
			Transition.Instance.FadeIn();
			// Waiting for the transition's duration hides the menu and opens the description while
			// the screen is covered.
			Invoke("SelectDelay", Transition.Instance.duration);
		}
		else
		{
			ArtWorkFeedback.Instance.Display(artWorkInfo);
		}
	}

	void SelectDelay()
	{
		ArtWorkMenu.Instance.Hide();
		Transition.Instance.FadeOut();
		ArtWorkDescription.Instance.Display(artWorkInfo);
	}
}
