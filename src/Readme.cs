using System;
using UnityEngine;

/// <summary>
/// This is used by the ReadmeEditor to create a custom inspector for the package importer
/// </summary>

public class Readme : ScriptableObject
{
    public Texture2D icon;
    public string title;
    public Section[] sections;
    public bool loadedLayout;

    [Serializable]
    public class Section
    {
        /// <summary>
        /// One declaration gives each Section four serialized strings.
        /// </summary>
        public string heading, text, linkText, url;
    }
}
