using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Reads its CSV table on Awake and hands each record to GetCell.
/// </summary>
public class TextParser : MonoBehaviour
{
    public TextAsset csvFile;
    public bool parsingDebug;

    public virtual void Awake()
    {
        ParseCSV();
    }

    public virtual void ParseCSV()
    {
        fgCSVReader.LoadFromString(csvFile.text, GetCell);
    }

    public virtual void GetCell(int line_Index, List<string> line)
    {
        if (parsingDebug)
        {
            Debug.Log("Line " + line_Index + " : " + string.Join(" | ", line));
        }
    }
}
