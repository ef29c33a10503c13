/*
 * Holds one serializable localization row: an item id and its text per language.
 */
using System;

[Serializable]
public class LanguageData
{
    public int ItemId;
    public string Name;
    public string English;
    public string Traditional;
}
