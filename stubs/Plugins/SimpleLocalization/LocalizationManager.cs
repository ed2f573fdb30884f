// Stands in for the Simple Localization plug-in: reads the CSV text table from Resources and looks keys up in the chosen language.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace Assets.SimpleLocalization
{
    public static class LocalizationManager
    {
        /// <summary>
        /// Language name -> (key -> text), one entry per column of the table.
        /// </summary>
        static readonly Dictionary<string, Dictionary<string, string>> dictionary = new Dictionary<string, Dictionary<string, string>>();

        const string FallbackLanguage = "English";

        public static string Language { get; set; } = FallbackLanguage;

        /// <summary>
        /// Loads the text asset named by path: a CSV whose first row is "Key" and the language names.
        /// </summary>
        public static void Read(string path)
        {
            TextAsset asset = Resources.Load<TextAsset>(path);
            if (asset == null)
            {
                Debug.LogError("Localization table not found: " + path);
                return;
            }
            List<List<string>> rows = ParseCsv(asset.text);
            if (rows.Count == 0)
            {
                return;
            }
            List<string> languages = rows[0];
            dictionary.Clear();
            for (int c = 1; c < languages.Count; c++)
            {
                dictionary[languages[c]] = new Dictionary<string, string>();
            }
            for (int r = 1; r < rows.Count; r++)
            {
                List<string> row = rows[r];
                if (row.Count == 0 || string.IsNullOrEmpty(row[0]))
                {
                    continue;
                }
                for (int c = 1; c < languages.Count && c < row.Count; c++)
                {
                    dictionary[languages[c]][row[0]] = row[c];
                }
            }
        }

        public static string Localize(string localizationKey)
        {
            return Localize(localizationKey, true);
        }

        /// <summary>
        /// The text for the key in the current language, an empty cell falling back to English and an
        /// unknown key to the key itself. Hindi text is changed to the Krutidev glyphs the game's
        /// Hindi font draws unless hindiGlyphs is false (text shown outside the game's fonts).
        /// </summary>
        public static string Localize(string localizationKey, bool hindiGlyphs)
        {
            if (dictionary.Count == 0)
            {
                Read("Localization");
            }
            string text = Lookup(Language, localizationKey);
            if (string.IsNullOrEmpty(text))
            {
                text = Lookup(FallbackLanguage, localizationKey);
            }
            if (string.IsNullOrEmpty(text))
            {
                return localizationKey;
            }
            if (hindiGlyphs && Language == "Hindi")
            {
                return UnicodeToKrutidev.changeHindiGlyph(text);
            }
            return text;
        }

        /// <summary>
        /// Literal text put beside localized text in a Krutidev-font label: changed to Krutidev glyphs in Hindi.
        /// </summary>
        public static string getKritidevString(string text)
        {
            if (Language == "Hindi")
            {
                return UnicodeToKrutidev.changeHindiGlyph(text);
            }
            return text;
        }

        /// <summary>
        /// Literal symbols put beside localized text in the game's other labels: changed the same way in Hindi.
        /// </summary>
        public static string getCyratixString(string text)
        {
            return getKritidevString(text);
        }

        static string Lookup(string language, string key)
        {
            Dictionary<string, string> table;
            string text;
            if (language != null && dictionary.TryGetValue(language, out table) && table.TryGetValue(key, out text))
            {
                return text;
            }
            return null;
        }

        /// <summary>
        /// Splits CSV text into rows of cells: quoted cells may hold commas, line breaks and doubled quotes.
        /// </summary>
        static List<List<string>> ParseCsv(string text)
        {
            List<List<string>> rows = new List<List<string>>();
            List<string> row = new List<string>();
            StringBuilder cell = new StringBuilder();
            bool quoted = false;
            for (int i = 0; i < text.Length; i++)
            {
                char c = text[i];
                if (quoted)
                {
                    if (c == '"')
                    {
                        if (i + 1 < text.Length && text[i + 1] == '"')
                        {
                            cell.Append('"');
                            i++;
                        }
                        else
                        {
                            quoted = false;
                        }
                    }
                    else
                    {
                        cell.Append(c);
                    }
                }
                else if (c == '"')
                {
                    quoted = true;
                }
                else if (c == ',')
                {
                    row.Add(cell.ToString());
                    cell.Length = 0;
                }
                else if (c == '\n' || c == '\r')
                {
                    if (c == '\r' && i + 1 < text.Length && text[i + 1] == '\n')
                    {
                        i++;
                    }
                    row.Add(cell.ToString());
                    cell.Length = 0;
                    rows.Add(row);
                    row = new List<string>();
                }
                else
                {
                    cell.Append(c);
                }
            }
            if (cell.Length > 0 || row.Count > 0)
            {
                row.Add(cell.ToString());
                rows.Add(row);
            }
            return rows;
        }
    }
}
