/*
 * A gallery entry that, when clicked or selected, bounces and asks GaleryMenu to show the art
 * piece at its index.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

	public class DisplayGaleryType : MonoBehaviour, IPointerClickHandler
	{
		public int index;
		public Image image;
		public Text text_Title;
		public Text text_Progress;
		public Text text_Stair;

		public void OnPointerClick(PointerEventData eventData)
		{
			Select();

		}

		public void Select()
		{
		Tween.Bounce(transform);
		GaleryMenu.Instance.ShowArtPiece(index);
		
	}

	}
