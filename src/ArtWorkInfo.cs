/*
 * Holds one artwork's row data and turns the localization key stored in partialDescription into
 * displayed text. Title, subtitle, extra-content titles and URLs are looked up under that key plus
 * a suffix, while the detailed description uses its own key in detailedDescription. Text goes
 * through ArtWorkLoader.Instance, which must exist for every method except GetGalery. The loader
 * either turns $-delimited spans into italics or strips the dollar signs.
 */
using UnityEngine;

[System.Serializable]
public class ArtWorkInfo
{
    public string authorName;
    public string authorSurname;
    public string date;
    public string pictureRights;
    public string artistRights;

    public string[] extras_Titles;
    public string[] extras_Urls;

    public bool locked;
    public Galery.Type galeryType;

    /// <summary>
    /// Indexes the loader's galleries by the enum's integer value, and falls back to a scene search
    /// when the static instance is not yet set.
    /// </summary>
    public Galery GetGalery()
    {
        if (ArtWorkLoader.Instance != null)
        {
            return ArtWorkLoader.Instance.galeries[(int)galeryType];
        }

        return UnityEngine.Object.FindObjectOfType<ArtWorkLoader>().galeries[(int)galeryType];
    }

    public string GetDescription()
    {
        string description = LanguageManager.Instance.GetContent(partialDescription);
        Debug.Log("LOCALIZED CONTENT : " + partialDescription);
        description = ArtWorkLoader.Instance.GetItalics(description);
        return description;
    }

    public string GetDetailedDescription()
    {
        string description = LanguageManager.Instance.GetContent(detailedDescription);

        description = ArtWorkLoader.Instance.GetItalics(description);
        return description;
    }

    public string GetTitle()
    {
        string str = LanguageManager.Instance.GetContent(partialDescription + "_Title");
        str = ArtWorkLoader.Instance.GetItalics(str);
        return str;
    }

    public string GetSubTitle()
    {
        string str = LanguageManager.Instance.GetContent(partialDescription + "_SubTitle");
        // Subtitles drop the $ markers instead of turning them into italics.
        str = ArtWorkLoader.Instance.RemoveDollarSigns(str);
        return str;
    }

    public void InitExtras()
    {
        string str = LanguageManager.Instance.GetContent(partialDescription + "_ExtraContent_Title");
        str = ArtWorkLoader.Instance.GetItalics(str);
        // Each newline-separated line is one extra. A title and its URL pair up by index, so both
        // keys need the same number of lines.
        extras_Titles = str.Split('\n');

        // URLs are always read in French, whatever the current language.
        string url = LanguageManager.Instance.GetContent(partialDescription + "_ExtraContent_URL", false, LanguageManager.LanguageType.French);
        extras_Urls = url.Split('\n');

        foreach (string s in extras_Titles)
        {
            Debug.Log("extra_title : " + s);
        }

        foreach (string s in extras_Urls)
        {
            Debug.Log("extra url : " + s);
        }
    }

    public Sprite GetSprite
    {
        get
        {
            // Loads from a Resources/ArtWorkImages folder on each access, with no caching. Returns
            // null and logs an error when no sprite has that name.
            Sprite sprite = Resources.Load("ArtWorkImages/" + spriteFileName, typeof(Sprite)) as Sprite;
            if (sprite == null)
            {
                Debug.LogError("no image for " + title + " at " + spriteFileName);
            }
            return sprite;
        }
    }

    public string GetDebugText()
    {
        string str = "";
        str += "TITRE : " + title + "\n";
        str += "AUTEUR : " + authorName + " " + authorSurname + "\n";
        str += "DATE : " + date + "\n";
        str += "DROITS PHOTO : " + pictureRights + "\n";
        str += "file name : " + spriteFileName + "\n";
        str += "description : " + partialDescription + "\n";
        str += "galery type : " + galeryType + "\n";
        str += "galery type : " + galeryType + "\n";
        str += "galery type : " + galeryType + "\n";
        str += "///\n";
        return str;
    }

    public string title = "";
    public string partialDescription = "";
    public string detailedDescription = "";
    public string spriteFileName = "";
    public string imageURL = "";
}
