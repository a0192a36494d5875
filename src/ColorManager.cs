/*
 * Holds the level's palette and applies color changes. ChangeColorType tweens the floor material
 * and every vignette image to the chosen palette entry, tints the camera background and the
 * player's boids with that color blended toward white, saves the choice and raises onColorChange.
 * Start waits half a second, then StartDelay restores the saved color or falls back to
 * startColorType. GetColorType maps any color back to a palette index within a per-channel
 * tolerance.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class ColorManager : MonoBehaviour
{
	public static ColorManager	Instance;

	/// <summary>
	/// The integer value of each member is used as an index into colors, so colors must list its
	/// entries in this order.
	/// </summary>
	public enum ColorType
	{
		Neutral,
		Yellow,
		Blue,
		Green,
		Orange,
		None
	}

	public delegate void OnColorChange(ColorType newColorType);
	public delegate void OnOpenLastDoor();

	public Color[]	colors;
	public float	colorBuffer 		= 0.1f;
	public Renderer floor_Renderer;
	public Image[]	vignette_Images;
	public float[]	pitches;
	public ColorType currentColorType;
	public ColorType startColorType;
	public OnColorChange onColorChange;
	public AudioSource changeColorSource;

	void Awake()
	{
		Instance = this;
	}

	void Start()
	{
		Invoke("StartDelay", 0.5f);
	}

	public OnOpenLastDoor onOpenLastDoor;
	public void OpenLastDoor()
	{
		if (onOpenLastDoor != null)
			onOpenLastDoor();
	}

	void StartDelay()
	{
		int color = SaveManager.GetColor();
		// A saved 0 falls back to startColorType, and that fallback is skipped while
		// currentColorType is None.
		if (color == 0)
		{
			if (currentColorType != ColorType.None)
				ChangeColorType(startColorType);
		}
		else
			ChangeColorType((ColorType)color);
	}

	public Color GetColor(ColorType colorType)
	{
		return colors[(int)colorType];
	}

	public ColorType GetColorType(Color c)
	{
		int index = 0;
		foreach (Color color in colors)
		{
			// Each of r, g and b must lie strictly within colorBuffer of the palette entry, and
			// alpha is ignored; with 0.1 and a palette red of 1, c.r must be in (0.9, 1.1). The
			// first entry that matches wins.
			if (c.r < color.r + colorBuffer && c.r > color.r - colorBuffer &&
				c.g < color.g + colorBuffer && c.g > color.g - colorBuffer &&
				c.b < color.b + colorBuffer && c.b > color.b - colorBuffer)
				return (ColorType)index;
			index++;
		}
		return ColorType.None;
	}

	public void ChangeColorType(ColorType colorType)
	{
		// Requesting the current type returns early, so there is no re-tween, re-save or event.
		if (colorType == currentColorType)
			return;

		currentColorType = colorType;

		floor_Renderer.material.DOColor(colors[(int)colorType], 0.4f);
		foreach (Image image in vignette_Images)
			image.DOColor(colors[(int)colorType], 0.4f);

		// Lerp at 0.5 is halfway to white, e.g. (1,0,0) becomes (1,0.5,0.5).
		Camera.main.backgroundColor = Color.Lerp(GetColor(colorType), Color.white, 0.5f);
		Player.Instance.boids.PaintBase(Color.Lerp(GetColor(colorType), Color.white, 0.4f));

		SaveManager.SaveColor((int)colorType);

		if (onColorChange != null)
			onColorChange(colorType);
	}
}
