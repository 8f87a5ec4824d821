/*
 * Maps the device's system language to a two-letter country code, returning the Unknown entry for
 * any language that is not in the table.
 */
using UnityEngine;
using System.Collections.Generic;

public class Flag : MonoBehaviour
{
    public bool IsTest;
    /// <summary>
    /// Defaults to US; GetMyCountryCode does not write it.
    /// </summary>
    public static string MyCountryCode = "US";
    private static readonly Dictionary<SystemLanguage, string> COUTRY_CODES = new Dictionary<SystemLanguage, string>
    {
        {SystemLanguage.Afrikaans, "ZA"},
        {SystemLanguage.Arabic, "SA"},
        {SystemLanguage.Basque, "US"},
        {SystemLanguage.Belarusian, "BY"},
        {SystemLanguage.Bulgarian, "BG"},
        {SystemLanguage.Catalan, "ES"},
        {SystemLanguage.Chinese, "CN"},
        {SystemLanguage.Czech, "CZ"},
        {SystemLanguage.Danish, "DK"},
        {SystemLanguage.Dutch, "BE"},
        {SystemLanguage.English, "US"},
        {SystemLanguage.Estonian, "EE"},
        {SystemLanguage.Faroese, "FO"},
        {SystemLanguage.Finnish, "FI"},
        {SystemLanguage.French, "FR"},
        {SystemLanguage.German, "DE"},
        {SystemLanguage.Greek, "GR"},
        {SystemLanguage.Hebrew, "IL"},
        {SystemLanguage.Hungarian, "HU"},
        {SystemLanguage.Icelandic, "IS"},
        {SystemLanguage.Indonesian, "ID"},
        {SystemLanguage.Italian, "IT"},
        {SystemLanguage.Japanese, "JP"},
        {SystemLanguage.Korean, "KR"},
        {SystemLanguage.Latvian, "LV"},
        {SystemLanguage.Lithuanian, "LT"},
        {SystemLanguage.Norwegian, "NO"},
        {SystemLanguage.Polish, "PL"},
        {SystemLanguage.Portuguese, "PT"},
        {SystemLanguage.Romanian, "RO"},
        {SystemLanguage.Russian, "RU"},
        {SystemLanguage.SerboCroatian, "SP"},
        {SystemLanguage.Slovak, "SK"},
        {SystemLanguage.Slovenian, "SI"},
        {SystemLanguage.Spanish, "ES"},
        {SystemLanguage.Swedish, "SE"},
        {SystemLanguage.Thai, "TH"},
        {SystemLanguage.Turkish, "TR"},
        {SystemLanguage.Ukrainian, "UA"},
        {SystemLanguage.Vietnamese, "VN"},
        {SystemLanguage.ChineseSimplified, "CN"},
        {SystemLanguage.ChineseTraditional, "CN"},
        {SystemLanguage.Unknown, "US"}
    };
    public const string VN = "VN";

    /// <summary>
    /// Reads Application.systemLanguage on each call. For example, Vietnamese returns VN, and a
    /// language missing from the table returns the Unknown entry, which is US.
    /// </summary>
    public static string GetMyCountryCode()
    {
        string coutry_code;
        SystemLanguage language = Application.systemLanguage;
        if (COUTRY_CODES.TryGetValue(language, out coutry_code))
        {
            return coutry_code;
        }
        return COUTRY_CODES[SystemLanguage.Unknown];
    }
}
