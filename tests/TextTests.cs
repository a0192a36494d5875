/*
 * Checks how the language table and the artwork catalogue are loaded, and checks the CSV reader
 * that parses both. Build places the shared services under a root, swaps their CSV assets for
 * inline strings when given, adds a localized Text and opens the scene. TextScene also steps one
 * frame so that the tables are loaded and the text is filled. ArtRow writes one catalogue row, and
 * Records collects every record that fgCSVReader passes to its callback.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The language table, the artworks catalogue and the CSV reader.</summary>
public class TextTests : GameTest
{
    /// <summary>
    /// The header row that the language loader skips; its five cells are the id plus four
    /// languages.
    /// </summary>
    const string Header = "id,French,English,Spanish,Chinese\n";

    /// <summary>A scene with the services (the shipped tables unless others are given) and a localized text.</summary>
    static Text Build(string id, string languages = null, string artworks = null)
    {
        var root = Scenes.Root("T");
        Scenes.Services(root);
        // Replacement tables are set before Scenes.Open so that the services read them when the
        // scene starts.
        if (languages != null) root.GetComponentInChildren<LanguageManager>(true).csvFile = new TextAsset(languages);
        if (artworks != null) root.GetComponentInChildren<ArtWorkLoader>(true).csvFile = new TextAsset(artworks);
        var text = Scenes.Localized("Text", root, id);
        Scenes.Open(root);
        return text;
    }

    static Text TextScene(string id, string languages = null, string artworks = null)
    {
        var text = Build(id, languages, artworks);
        Step();
        return text;
    }

    static string ArtRow(string marker, string title, string key = "_k")
    {
        // Builds one catalogue row whose first cell is the gallery marker and second the title;
        // the key names the description ids key and key_detailed.
        return marker + "," + title + "," + key + "," + key + "_detailed,url,Surname,Name,2000,ar,pr,,,artwork_01\n";
    }

    static List<List<string>> Records(string csv)
    {
        var records = new List<List<string>>();
        // The callback's index is ignored; records are kept in the order they are delivered.
        fgCSVReader.LoadFromString(csv, (i, line) => records.Add(line.ToList()));
        return records;
    }

    [Fact]
    public void Localization_SystemThenSavedLanguage_TextsFollowChange()
    {
        // The UI culture is forced to French and put back in finally, so other tests see the
        // original.
        var culture = CultureInfo.CurrentUICulture;
        try
        {
            CultureInfo.CurrentUICulture = new CultureInfo("fr-FR");
            Text text = null;
            // The scene is registered so that it can be loaded twice, the second load acting as
            // the next game start.
            Engine.RegisterScene("Texts", 50, () => text = Build("_main_menu_quit"));
            Engine.LoadScene("Texts");
            Step();
            Assert.Equal("Quitter", text.text);

            var manager = LanguageManager.Instance;
            // Passing true returns the text in upper case. An unknown id returns a fixed message,
            // and an id whose mobile text is "//" counts as absent on this platform.
            Assert.Equal("QUITTER", manager.GetContent("_main_menu_quit", true));
            Assert.Equal("unexisting language id", manager.GetContent("_no_such_id"));
            Assert.Equal("//", manager.GetContent("MOBILE_TUTO_Level_CentrePompidou_2"));
            Assert.False(manager.ExistsInCurrentPlatform("MOBILE_TUTO_Level_CentrePompidou_2"));
            Assert.True(manager.ExistsInCurrentPlatform("DESKTOP_TUTO_Level_CentrePompidou_2"));

            // Changing the language updates the open text at once and is saved, so on reload the
            // saved Spanish wins over the French system culture.
            manager.ChangeLanguage((int)LanguageManager.LanguageType.Spanish);
            Assert.Equal("Salir", text.text);

            // Next start: the saved choice wins over the system language.
            Engine.LoadScene("Texts");
            Step();
            Assert.Equal(LanguageManager.LanguageType.Spanish, LanguageManager.Instance.currentLanguageType);
            Assert.Equal("Salir", text.text);
        }
        finally
        {
            CultureInfo.CurrentUICulture = culture;
        }
    }

    [Fact]
    public void LanguageRows_SeveralIdsPerRowOfFiveCells_HeaderSkipped()
    {
        SaveManager.SetLanguage((int)LanguageManager.LanguageType.English);
        // A row can hold several ids in groups of five cells; quoted cells keep commas, doubled
        // quotes and newlines, and the header id is not registered.
        var text = TextScene("_c", Header
            + "_a,fa,ea,sa,ca,_b,fb,eb,sb,cb\n"
            + "_c,fc,\"see, \"\"c\"\"\nthere\",sc,cc,_d,fd,ed,sd,cd,_e,fe,ee,se,ce\n"
            + "_f,ff,ef,sf,cf");
        var manager = LanguageManager.Instance;

        Assert.Equal(new[] { "_a", "_b", "_c", "_d", "_e", "_f" }, manager.languageIDs.Select(x => x.id));
        Assert.False(manager.CheckIfIDExists("id"));
        Assert.Equal("eb", manager.GetContent("_b"));
        Assert.Equal("se", manager.GetContent("_e", false, LanguageManager.LanguageType.Spanish));
        // A language can be requested explicitly, and upper-casing applies to that language's
        // content.
        Assert.Equal("CF", manager.GetContent("_f", true, LanguageManager.LanguageType.Chinese));
        // The displayed text starts with a capital letter: "see" is shown as "See".
        Assert.Equal("See, \"c\"\nthere", text.text);
    }

    [Fact]
    public void ArtworkCatalogue_SevenGalleries_LockedUnlessSaved_CurrentFromLevel()
    {
        SaveManager.SetLanguage((int)LanguageManager.LanguageType.English);
        SaveManager.AddArtwork("Artwork Two");
        TextScene("_main_menu_quit");
        var loader = ArtWorkLoader.Instance;

        // The shipped catalogue has seven galleries; only the saved artwork is unlocked, so the
        // first gallery counts 1 of its 2.
        Assert.Equal(new[] { 2, 1, 1, 1, 1, 1, 1 }, loader.galeries.Select(g => g.artWorkInfos.Count));
        Assert.Equal(new[] { true, false }, loader.galeries[0].artWorkInfos.Select(a => a.locked));
        Assert.Equal(1, loader.galeries[0].GetArtWorkCount);

        // Level index 3 selects that level's gallery, and index -1 falls back to the first
        // gallery.
        LoadingManager.SetLevelIndex(3);
        var info = loader.CurrentGalery().artWorkInfos[0];
        Assert.Same(info, loader.GetArtworkInfo("Artwork Five"));
        Assert.Equal(Galery.Type.CouleurEmotion, info.galeryType);
        Assert.True(info.locked);
        // The title is italicised, the subtitle joins author, title and year, and the sprite is
        // looked up by name.
        Assert.Equal("<i>Artwork Five</i>", info.GetTitle());
        Assert.Equal("Placeholder, Artwork Five, 2005", info.GetSubTitle());
        Assert.Equal("A placeholder work shown in the <i>Colour and emotion</i> gallery.", info.GetDescription());
        Assert.Equal("artwork_05", info.GetSprite.name);
        Assert.Equal(new Vector2(4, 6), info.GetSprite.rect.size);

        LoadingManager.SetLevelIndex(-1);
        Assert.Same(loader.galeries[0], loader.CurrentGalery());
    }

    [Fact]
    public void GalleryMarkers_LongerThanTwoCharsAdvance_RowOneDoesNot()
    {
        // A marker longer than two characters starts the next gallery, except on the first row,
        // which fills gallery 0; empty and two-character markers stay in the current one.
        TextScene("_k", null, "header\n"
            + ArtRow("FIRST", "A") + ArtRow("", "B") + ArtRow("ab", "C")
            + ArtRow("SECOND", "D") + ArtRow("THIRD", "E") + ArtRow("", "F"));
        var galeries = ArtWorkLoader.Instance.galeries;

        Assert.Equal(new[] { "A", "B", "C" }, galeries[0].artWorkInfos.Select(a => a.title));
        Assert.Equal(new[] { "D" }, galeries[1].artWorkInfos.Select(a => a.title));
        Assert.Equal(new[] { "E", "F" }, galeries[2].artWorkInfos.Select(a => a.title));
        Assert.Equal(Galery.Type.CouleurSociale, ArtWorkLoader.Instance.GetArtworkInfo("F").galeryType);
        Assert.All(galeries.Skip(3), g => Assert.Empty(g.artWorkInfos));
    }

    [Fact]
    public void Italics_DollarPairsBecomeItalics_OddCountLeavesLastOpen()
    {
        SaveManager.SetLanguage((int)LanguageManager.LanguageType.English);
        // Each pair of $ becomes an italic tag, and an odd last $ opens one that is never closed;
        // in the subtitle the $ signs are removed instead.
        TextScene("_k", Header
            + "_k,f,A $b$ and $c,s,z\n"
            + "_k_detailed,f,$x$ $y$,s,z\n"
            + "_k_SubTitle,f,$one$ $two,s,z\n",
            "header\n" + ArtRow("GALLERY", "Odd"));
        var info = ArtWorkLoader.Instance.GetArtworkInfo("Odd");

        Assert.Equal("A <i>b</i> and <i>c", info.GetDescription());
        Assert.Equal("<i>x</i> <i>y</i>", info.GetDetailedDescription());
        Assert.Equal("one two", info.GetSubTitle());
    }

    [Fact]
    public void CsvReader_PrintsTheCellsOfSampleCsv()
    {
        // Runs the reader's own Main from a sample folder and captures its console output; the
        // directory and the output are restored in finally.
        var dir = Directory.GetCurrentDirectory();
        var output = Console.Out;
        var printed = new StringWriter();
        try
        {
            Directory.SetCurrentDirectory(Path.Combine(AppContext.BaseDirectory, "../../../../csvtest"));
            Console.SetOut(printed);
            // Main is a private static method of a type named Test, so it is found through
            // reflection.
            var main = typeof(fgCSVReader).Assembly.GetType("Test").GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic);
            main.Invoke(null, new object[] { new string[0] });
        }
        finally
        {
            Console.SetOut(output);
            Directory.SetCurrentDirectory(dir);
        }
        // Newlines are normalised so that the expected strings can use \n on any OS.
        string text = printed.ToString().Replace(Environment.NewLine, "\n");

        // Four "==> Line" headers mean four records; cells are printed between asterisks with
        // their quotes unescaped.
        Assert.Equal(4, text.Split("==> Line").Length - 1);
        Assert.Contains("==> Line 1, 3 column(s)\nCell 0: *Smith, Ann*\nCell 1: *She said \"hi\"*\nCell 2: *3*\n", text);
        Assert.Contains("Cell 1: *line one\nline two*\nCell 2: **\n", text);
        Assert.Contains("==> Line 3, 2 column(s)\nCell 0: *end*\nCell 1: *quoted, last*\n", text);
    }

    [Fact]
    public void CsvQuoting_CommasQuotesNewlinesAndCR()
    {
        // CRLF ends a record like LF, and "two\r\nlines" inside quotes is read as "two\nlines"; an
        // empty line and a lone "" each give one empty cell.
        var records = Records("a,\"b,c\",\"say \"\"hi\"\"\"\r\n\"two\r\nlines\",,x\n\"\"\n\nlast,\"q\"");

        Assert.Equal(5, records.Count);
        Assert.Equal(new[] { "a", "b,c", "say \"hi\"" }, records[0]);
        Assert.Equal(new[] { "two\nlines", "", "x" }, records[1]);
        Assert.Equal(new[] { "" }, records[2]);
        Assert.Equal(new[] { "" }, records[3]);
        Assert.Equal(new[] { "last", "q" }, records[4]);
        // A trailing newline adds no record, and a trailing comma adds an empty final cell.
        Assert.Single(Records("a,b\n"));
        Assert.Equal(new[] { "a", "b" }, Records("a,b")[0]);
        Assert.Equal(new[] { "a", "b", "" }, Records("a,b,")[0]);
    }
}
