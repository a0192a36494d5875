/*
 * Holds the table of localized strings and the current language, and answers lookups by id. Rows
 * arrive through the base class's CSV parsing and are cut into groups of an id and four
 * translations, stored as LanguageID entries. The starting language is the saved choice, or the
 * system language when none is saved. Changing it saves the new index and raises onChangeLanguage
 * so subscribed text refreshes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LanguageManager : TextParser
{
    public static LanguageManager Instance;

    public List<LanguageID> languageIDs = new List<LanguageID>();
    [Serializable]
    public class LanguageID
    {
        public string id = "";
        
        /// <summary>
        /// Slots are indexed by LanguageType cast to int: French 0, English 1, Spanish 2, Chinese
        /// 3.
        /// </summary>
        public string[] languages = new string[4];

        public string GetLanguage(LanguageType type)
        {
            return languages[(int)type];
        }

        public void SetLanguage(LanguageType type, string str)
        {
            languages[(int)type] = str;
        }
    }

    public enum LanguageType
    {
        French,
        English,
        Spanish,
        Chinese,
        None
    }

    public LanguageType currentLanguageType = LanguageType.English;

    public Text uiText;

    public delegate void OnChangeLanguage();
    public OnChangeLanguage onChangeLanguage;

    public override void Awake()
    {
        Instance = this;

        // A negative saved value means no language has been chosen yet; otherwise the saved int is
        // cast straight to LanguageType.
        if (SaveManager.GetLanguage() < 0)
        {
            currentLanguageType = GetSystemLanguage();
        }
        else
        {
            currentLanguageType = (LanguageType)SaveManager.GetLanguage();
        }

        
        base.Awake();
    }

    public void ChangeLanguage_DEBUG(int i)
    {
        Transition.Instance.FadeIn();
        ChangeLanguage(i);
    }

    public void ChangeLanguage(int i)
    {
        currentLanguageType = (LanguageType)i;
        // The choice is saved before subscribers are notified, so the next Awake restores it;
        // subscribers then reread their text using the new currentLanguageType.
        SaveManager.SetLanguage(i);

        if (onChangeLanguage != null)
        {
            onChangeLanguage();
        }
    }

    public override void ParseCSV()
    {
        // Clearing first makes a reparse replace the table instead of appending duplicate ids,
        // since Find would return the older first match.
        languageIDs.Clear();
        base.ParseCSV();
    }

    public override void GetCell(int line_Index, List<string> line)
    {
        base.GetCell(line_Index, line);

        if (line_Index < 1)
        {
            return;
        }

        int index = 0;
        int amountPerID = 4;

        // Row 0 is the header and is skipped above. Each group here is five cells: id, French,
        // English, Spanish, Chinese. The do-while reads a group before testing, so each data row
        // needs at least five cells. With ten cells: group 0..4, index 5, 7 < 10, so group 5..9,
        // index 10, 12 < 10 ends the loop.
        do
        {
            LanguageID language_id = new LanguageID();
            language_id.id = line[index];
            for (int i = 0; i < amountPerID; i++)
            {
                language_id.SetLanguage((LanguageType)i, line[index + (i + 1)]);
            }

            languageIDs.Add(language_id);

            if (parsingDebug)
            {
                Debug.Log("Language ID : " + language_id.id + "\n" + language_id.GetLanguage(LanguageType.French) + "\n" + language_id.GetLanguage(LanguageType.English) + "\n" + language_id.GetLanguage(LanguageType.Spanish) + "\n" + language_id.GetLanguage(LanguageType.Chinese));
            }

            index += amountPerID + 1;

        } while (index + 2 < line.Count);
    }

    public string GetContent(string id)
    {
        return GetContent(id, false);
    }

    public string GetContent(string id, bool allCaps)
    {
        return GetContent(id, allCaps, currentLanguageType);
    }

    /// <summary>
    /// True unless the current language's text is "//". An unknown id returns the not-found
    /// message, so it also counts as present.
    /// </summary>
    public bool ExistsInCurrentPlatform(string id)
    {
        return GetContent(id) != "//";
    }

    public bool CheckIfIDExists(string id)
    {
        return languageIDs.Find(x => x.id == id) != null;
    }

    /// <summary>
    /// Linear search for the first entry with a matching id; an unknown id gets a message string
    /// instead of null.
    /// </summary>
    public string GetContent(string id, bool allCaps, LanguageType languageType)
    {
        var result = languageIDs.Find(x => x.id == id);

        if (result == null)
        {
            return "unexisting language id";
        }

        string s = result.GetLanguage(languageType);
        if (allCaps)
        {
            s = s.ToUpper();
        }
        return s;
    }

    LanguageType GetSystemLanguage()
    {
        switch (Application.systemLanguage)
        {
            case SystemLanguage.French:
                {
                    return LanguageType.French;
                }

            case SystemLanguage.Chinese:
            case SystemLanguage.ChineseSimplified:
            case SystemLanguage.ChineseTraditional:
                {
                    return LanguageType.Chinese;
                }

            case SystemLanguage.English:
                {
                    return LanguageType.English;
                }

            case SystemLanguage.Spanish:
                {
                    return LanguageType.Spanish;
                }

            default:
                {
                    return LanguageType.English;
                }
        }

    }
}
