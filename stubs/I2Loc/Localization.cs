// Small replacement for the I2 Localization library: the current language and term look-ups in the game's term table.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace I2.Loc
{
    public static class LocalizationManager
    {
        private static string currentLanguage;

        // Defaults to the table's first language column.
        public static string CurrentLanguage
        {
            get
            {
                if (currentLanguage == null)
                {
                    TermTable.Load();
                    currentLanguage = TermTable.languages.Count > 0 ? TermTable.languages[0] : "English";
                }
                return currentLanguage;
            }
            // The setter stores the name as given: it does not check that the table has that
            // language, and it does not refresh text already shown. A name missing from the header
            // makes Get return every term as its key. I2 Localization checks that the language is
            // supported and re-localizes the scene when the language changes.
            set { currentLanguage = value; }
        }

        internal static void ResetStatics()
        {
            currentLanguage = null;
        }
    }

    public static class ScriptLocalization
    {
        // fixForRTL and maxLineLengthForRTL only matter for right-to-left languages, which the table has none of.
        public static string Get(string Term, bool FixForRTL = true, int maxLineLengthForRTL = 0)
        {
            if (Term == null)
            {
                return null;
            }
            TermTable.Load();
            int column = TermTable.languages.IndexOf(LocalizationManager.CurrentLanguage);
            string[] texts;
            if (column >= 0 && TermTable.terms.TryGetValue(Term, out texts) && column < texts.Length && texts[column] != string.Empty)
            {
                return texts[column];
            }
            // A missing term or an empty cell gives the term itself.
            return Term;
        }
    }

    // The term table: src/Resources/Terms.csv, header "Key,<language>,<language>...", one row a term.
    internal static class TermTable
    {
        internal static List<string> languages;
        internal static Dictionary<string, string[]> terms;

        internal static void Load()
        {
            if (terms != null)
            {
                return;
            }
            languages = new List<string>();
            terms = new Dictionary<string, string[]>();
            TextAsset asset = Resources.Load<TextAsset>("Terms");
            if (asset == null)
            {
                Debug.LogWarning("I2.Loc: no term table (Resources/Terms.csv); terms show as their keys.");
                return;
            }
            List<List<string>> rows = ParseCsv(asset.text);
            if (rows.Count == 0)
            {
                return;
            }
            for (int i = 1; i < rows[0].Count; i++)
            {
                languages.Add(rows[0][i].Trim());
            }
            for (int r = 1; r < rows.Count; r++)
            {
                List<string> row = rows[r];
                if (row.Count == 0 || row[0] == string.Empty)
                {
                    continue;
                }
                string[] texts = new string[languages.Count];
                for (int i = 0; i < texts.Length; i++)
                {
                    texts[i] = i + 1 < row.Count ? row[i + 1] : string.Empty;
                }
                terms[row[0]] = texts;
            }
        }

        // RFC 4180 style: fields in double quotes may hold commas, newlines and doubled quotes.
        private static List<List<string>> ParseCsv(string text)
        {
            List<List<string>> rows = new List<List<string>>();
            List<string> row = new List<string>();
            StringBuilder field = new StringBuilder();
            bool quoted = false;
            bool rowHasData = false;
            for (int i = 0; i < text.Length; i++)
            {
                char c = text[i];
                if (quoted)
                {
                    if (c == '"' && i + 1 < text.Length && text[i + 1] == '"')
                    {
                        field.Append('"');
                        i++;
                    }
                    else if (c == '"')
                    {
                        quoted = false;
                    }
                    else
                    {
                        field.Append(c);
                    }
                }
                else if (c == '"')
                {
                    quoted = true;
                    rowHasData = true;
                }
                else if (c == ',')
                {
                    row.Add(field.ToString());
                    field.Clear();
                    rowHasData = true;
                }
                else if (c == '\r' || c == '\n')
                {
                    if (c == '\r' && i + 1 < text.Length && text[i + 1] == '\n')
                    {
                        i++;
                    }
                    if (rowHasData || field.Length > 0)
                    {
                        row.Add(field.ToString());
                        rows.Add(row);
                    }
                    row = new List<string>();
                    field.Clear();
                    rowHasData = false;
                }
                else
                {
                    field.Append(c);
                    rowHasData = true;
                }
            }
            if (rowHasData || field.Length > 0)
            {
                row.Add(field.ToString());
                rows.Add(row);
            }
            return rows;
        }

        internal static void ResetStatics()
        {
            // Dropped so a term table registered as a Host asset is read after a reset.
            languages = null;
            terms = null;
        }
    }
}
