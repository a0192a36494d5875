/*
 * A global singleton that replaces one UI label's text with whatever string Display receives.
 */
using UnityEngine;
using UnityEngine.UI;

public class DebugText : MonoBehaviour
{
	public static DebugText Instance;

	public Text uiText;
	public int activableAmount;

	void Awake()
	{
		Instance = this;
	}

	public void Display(string str)
	{
		uiText.text = str;
	}
}
