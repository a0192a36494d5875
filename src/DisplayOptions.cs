/*
 * Options panel. Start loads the saved FX and music volumes into the sliders and percent labels
 * and highlights the current language button. Slider callbacks push the new value to SoundManager
 * and refresh the label. Language buttons switch the language and redo the highlight. Resetting
 * the save first asks for confirmation through ArtWorkFeedback. On confirmation it disables the
 * erase button and deletes all PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.UI;

public class DisplayOptions : Displayable
{
	public static DisplayOptions Instance;
	public Slider fx_Slider;
	public Slider ambiant_Slider;
	public Text fx_CurrentValue;
	public Text ambiant_CurrentValue;
	public Button[] languageButtons;
	public Button eraseSaveButton;

	void Awake()
	{
		Instance = this;
	}

    // Use this for initialization
    public override void Start()
    {
		base.Start();

		float fx = SaveManager.GetFXVolume();
		UpdateFXUI(fx);

		float amb = SaveManager.GetMusicVolume();
		UpdateAmbiantUI(amb);

		UpdateLanguageButtons();
	}

	public override void Show()
	{
		base.Show();

		if (!Application.isMobilePlatform)
		{
			fx_Slider.Select();
		}
	}

	void UpdateFXUI(float f)
	{
		// A slider value of 0..1 is shown as a percentage, e.g. 0.75 becomes "75%".
		fx_CurrentValue.text = Mathf.RoundToInt(f * 100) + "%";
		fx_Slider.value = f;
	}

	void UpdateAmbiantUI(float f)
	{
		ambiant_CurrentValue.text = Mathf.RoundToInt(f * 100) + "%";
		ambiant_Slider.value = f;
	}

	public void OnResetSave()
	{
		string val = LanguageManager.Instance.GetContent("_menu_resetSave");
		// HandleOnConfirm runs only if the dialog later raises onConfirm.
		ArtWorkFeedback.Instance.onConfirm += HandleOnConfirm;
		ArtWorkFeedback.Instance.Display(val, true);

	}

	void HandleOnConfirm()
	{
		if (!Application.isMobilePlatform)
		{
			fx_Slider.Select();
		}

		eraseSaveButton.interactable = false;
		eraseSaveButton.GetComponentInChildren<Text>().color = Color.gray;
		PlayerPrefs.DeleteAll();
	}

	public void OnChangeFXVolume()
	{
		SoundManager.Instance.SetFXVolume(fx_Slider.value);
		UpdateFXUI(fx_Slider.value);

	}

	public void OnChangeAmbiantVolume()
	{
		SoundManager.Instance.SetMusicVolume(ambiant_Slider.value);
		UpdateAmbiantUI(ambiant_Slider.value);
	}

	public void OnChangeLanguage(int i)
	{
		LanguageManager.Instance.ChangeLanguage(i);
		UpdateLanguageButtons();
	}

	void UpdateLanguageButtons()
	{
		int i = 0;
		foreach(Button button in languageButtons)
		{
			// Buttons are matched to languages by position, so languageButtons must follow the
			// order of the language enum.
			if(i == (int)LanguageManager.Instance.currentLanguageType)
				button.GetComponentInChildren<Text>().color = Color.white;
			else
				button.GetComponentInChildren<Text>().color = Color.gray;

			i++;
		}
	}
}
