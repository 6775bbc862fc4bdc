using System.Collections.Generic;

/// <summary>
/// 多语言表。Each row holds one key and its text per language, named like the LanguageType
/// members.
/// </summary>
public class LocalizationData : ConfigTable<LocalizationData, LocalizationData.Row>
{
    public class Row : ConfigRow
    {
        public string key;
        public Dictionary<string, string> text;
    }

    /// <summary>
    /// An unknown key gives an empty string.
    /// </summary>
    public string GetText(LanguageType language, string key)
    {
        foreach (Row row in Rows.Values)
        {
            if (row.key == key)
            {
                return row.text[language.ToString()];
            }
        }
        return string.Empty;
    }
}
