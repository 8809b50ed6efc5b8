/*
 * Looks a language name up in a fixed table of two-letter codes and leaves the fallback for names
 * not in the table to convertLan.
 */
using System.Collections.Generic;

/// <summary>
/// Turns a lower-case SystemLanguage name into its two-letter code, e.g. "german" into "de".
/// </summary>
public class LanguageConverter {

    /// <summary>
    /// Keys are matched exactly with the default string comparer, so "German" with a capital misses
    /// and gives "en"; the three Chinese keys all give "zh", and serbocroatian gives "sh".
    /// </summary>
    static Dictionary<string, string> codes = new Dictionary<string, string> {
        {"afrikaans", "af"}, {"arabic", "ar"}, {"basque", "eu"}, {"belarusian", "be"},
        {"bulgarian", "bg"}, {"catalan", "ca"}, {"chinese", "zh"}, {"chinesesimplified", "zh"},
        {"chinesetraditional", "zh"}, {"czech", "cs"}, {"danish", "da"}, {"dutch", "nl"},
        {"english", "en"}, {"estonian", "et"}, {"faroese", "fo"}, {"finnish", "fi"},
        {"french", "fr"}, {"german", "de"}, {"greek", "el"}, {"hebrew", "he"},
        {"hungarian", "hu"}, {"icelandic", "is"}, {"indonesian", "id"},
        {"italian", "it"}, {"japanese", "ja"}, {"korean", "ko"}, {"latvian", "lv"},
        {"lithuanian", "lt"}, {"norwegian", "no"}, {"polish", "pl"}, {"portuguese", "pt"},
        {"romanian", "ro"}, {"russian", "ru"}, {"serbocroatian", "sh"}, {"slovak", "sk"},
        {"slovenian", "sl"}, {"spanish", "es"}, {"swedish", "sv"}, {"thai", "th"},
        {"turkish", "tr"}, {"ukrainian", "uk"}, {"vietnamese", "vi"}
    };

    /// <summary>
    /// An unknown language gives "en".
    /// </summary>
    public static string convertLan(string language)
    {
        string code;
        // TryGetValue throws an ArgumentNullException for a null language instead of falling back
        // to "en".
        return codes.TryGetValue(language, out code) ? code : "en";
    }
}
