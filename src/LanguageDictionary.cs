using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// The lobby's translated labels, each a dictionary keyed by (int)SystemLanguage. They are read at
/// Awake from Data/Language.txt next to the game's assembly: one entry a line,
/// "key TAB language TAB text", where language is a SystemLanguage name and key is Level0 to Level2
/// (easy, normal, hard), StageName N, StageDesc N (N the stage's list position), GoogleLogin,
/// GoogleLogout, Select or Selected. Lines starting with # are comments.
/// </summary>
public class LanguageDictionary : MonoBehaviour
{
    public static LanguageDictionary Ins;

    public List<Dictionary<int, string>> LevelLanguageDicList = new List<Dictionary<int, string>>();
    public List<Dictionary<int, string>> StageNameDicList = new List<Dictionary<int, string>>();
    public List<Dictionary<int, string>> StageDescLanguageDicList = new List<Dictionary<int, string>>();

    Dictionary<int, string> GoolglePlayLogin = new Dictionary<int, string>();
    public Dictionary<int, string> aGoolglePlayLogin
    {
        get
        {
            return GoolglePlayLogin;
        }
    }
    Dictionary<int, string> GoolglePlayLogout = new Dictionary<int, string>();
    public Dictionary<int, string> aGoolglePlayLogout
    {
        get
        {
            return GoolglePlayLogout;
        }
    }
    Dictionary<int, string> SelectLanguageDic = new Dictionary<int, string>();
    public Dictionary<int, string> aSelectLanguageDic
    {
        get
        {
            return SelectLanguageDic;
        }
    }
    Dictionary<int, string> SelectedLanguageDic = new Dictionary<int, string>();
    public Dictionary<int, string> aSelectedLanguageDic
    {
        get
        {
            return SelectedLanguageDic;
        }
    }

    void Awake()
    {
        Ins = this;
        string path = Path.Combine(Path.GetDirectoryName(typeof(LanguageDictionary).Assembly.Location), "Data", "Language.txt");
        foreach (string line in File.ReadAllLines(path))
        {
            string[] part = line.Split('\t');
            if (line.StartsWith("#") || part.Length < 3)
            {
                continue;
            }
            int language = (int)(SystemLanguage)Enum.Parse(typeof(SystemLanguage), part[1]);
            getDictionary(part[0])[language] = part[2];
        }
    }

    Dictionary<int, string> getDictionary(string key)
    {
        switch (key)
        {
            case "GoogleLogin":
                return GoolglePlayLogin;
            case "GoogleLogout":
                return GoolglePlayLogout;
            case "Select":
                return SelectLanguageDic;
            case "Selected":
                return SelectedLanguageDic;
        }
        if (key.StartsWith("Level"))
        {
            return getListEntry(LevelLanguageDicList, key.Substring(5));
        }
        if (key.StartsWith("StageName"))
        {
            return getListEntry(StageNameDicList, key.Substring(9));
        }
        if (key.StartsWith("StageDesc"))
        {
            return getListEntry(StageDescLanguageDicList, key.Substring(9));
        }
        throw new FormatException("Unknown language key: " + key);
    }

    static Dictionary<int, string> getListEntry(List<Dictionary<int, string>> list, string index)
    {
        int i = int.Parse(index);
        while (list.Count <= i)
        {
            list.Add(new Dictionary<int, string>());
        }
        return list[i];
    }
}
