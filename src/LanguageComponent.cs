/*
 * Shows a localized string from the shared language table on this object's UI Text, keyed by
 * language_ID. It fills the text once at Start and again on every language change, through the
 * manager's change event that it joins at Start and leaves at OnDestroy.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LanguageComponent : MonoBehaviour
{
    public string language_ID = "";
    public bool toUpper = false;
    public bool firstLetterMaj = true;

    private void Start()
    {
        UpdateText();
        LanguageManager.Instance.onChangeLanguage += UpdateText;
    }

    private void OnDestroy()
    {
        LanguageManager.Instance.onChangeLanguage -= UpdateText;
    }

    void UpdateText()
    {
        Text target = GetComponent<Text>();
        if (target == null)
        {
            Debug.Log("language component / " + name + " / doesn't have a UI text component");
            return;
        }

        // toUpper takes priority over firstLetterMaj when both are set.
        if (toUpper)
        {
            target.text = LanguageManager.Instance.GetContent(language_ID).ToUpper();
        } else if (firstLetterMaj)
        {
            string s = LanguageManager.Instance.GetContent(language_ID);
            // Capitalizes only the first character, so "bonjour" becomes "B" + "onjour"; strings
            // of two characters or fewer are shown as stored.
            if (s.Length > 2)
            {
                target.text = s.Remove(1).ToUpper() + s.Remove(0, 1);
            } else
            {
                target.text = s;
            }
            
        } else
        {
            target.text = LanguageManager.Instance.GetContent(language_ID);
        }
    }
}
