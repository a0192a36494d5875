/*
 * Parses the artwork CSV into seven galleries and offers lookups and $-marker text helpers.
 * ParseCSV resets the galleries and the current gallery type, then the base parser hands rows to
 * GetCell. GetCell builds an ArtWorkInfo, sets its locked flag from saved progress and appends it
 * to the current gallery. Gallery boundaries come only from row order, so the CSV must list
 * galleries in enum order.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Linq;

public class ArtWorkLoader : TextParser
{
    public static ArtWorkLoader Instance;
    public string[] galeryNames;
    private Galery.Type currGaleryType;
    public Galery[] galeries;

    public string test;
    public bool debugArtWork;
    public static bool debugWindows;

    public override void Awake()
    {
        Instance = this;
        base.Awake();
    }

    public override void ParseCSV()
    {
        galeries = new Galery[7];

        for (int i = 0; i < galeries.Length; i++)
        {
            galeries[i] = new Galery();
            galeries[i].artWorkInfos.Clear();
        }
        currGaleryType = Galery.Type.CouleurFonction;

        base.ParseCSV();
    }

    public Galery CurrentGalery()
    {
        int index = LoadingManager.GetLevelIndex();
        // A level index outside 0 to 6 falls back to the first gallery.
        if (index < 0 || index >= galeries.Length)
        {
            return galeries[0];
        }
        else
        {
            return galeries[index];
        }
    }

    public override void GetCell(int line_Index, List<string> line)
    {
        base.GetCell(line_Index, line);

        // Row 0 is the header.
        if (line_Index < 1)
            return;

        // A first cell longer than two characters marks a new gallery. Row 1 starts in
        // CouleurFonction without advancing, and each later marker moves to the next enum value,
        // with only seven array slots available.
        if (line[0].Length > 2 && line_Index > 1)
        {
            if (parsingDebug)
            {
                Debug.Log("change galery type : " + line[0]);
            }
            currGaleryType++;
        }

        ArtWorkInfo infos = new ArtWorkInfo();

        infos.title = line[1];
        infos.partialDescription = line[2];
        infos.detailedDescription = line[3];
        infos.imageURL = line[4];
        infos.authorSurname = line[5];
        infos.authorName = line[6];
        infos.date = line[7];
        infos.artistRights = line[8];
        infos.pictureRights = line[9];
        infos.spriteFileName = line[12];
        infos.galeryType = currGaleryType;
        infos.locked = false;

        // An artwork is unlocked only when saved progress lists its title.
        if (!SaveManager.HasArtwork(infos.title))
        {
            infos.locked = true;
        }
        else
        {
            infos.locked = false;
        }

        galeries[(int)currGaleryType].artWorkInfos.Add(infos);

        if (parsingDebug)
        {
            Debug.Log(infos.GetDebugText());
        }
            
    }

    public ArtWorkInfo GetArtworkInfo(string str)
    {
        ArtWorkInfo info = null;

        foreach (Galery gal in galeries)
        {
            // Returns the first exact title match, searching galleries in array order; when none
            // matches, it logs an error and returns null.
            info = gal.artWorkInfos.Find(x => x.title == str);
            if (info != null)
            {
                return info;
            }
        }

        Debug.LogError("could't find : " + str);
        return null;
    }

    public string RemoveDollarSigns(string str)
    {
        string view = str;

        while (view.Contains("$"))
        {
            int index = view.IndexOf('$');

            view = view.Remove(index, 1);
        }
        return view;

    }

    public string GetItalics(string str)
    {
        string view = str;

        bool italicsOpen = false;
        // Each $ toggles between opening and closing, so "a $b$ c" becomes "a <i>b</i> c". An odd
        // count leaves the last <i> open.
        while (view.Contains("$"))
        {
            int index = view.IndexOf('$');

            view = view.Remove(index, 1);

            if (italicsOpen == false)
            {
                view = view.Insert(index, "<i>");
                italicsOpen = true;
            }
            else
            {
                view = view.Insert(index, "</i>");
                italicsOpen = false;
            }
        }
        return view;
    }
}
