/*
 * Converts Devanagari text to Krutidev glyph codes in two passes. changeHindiGlyph splits the text
 * into one-character strings and reorders them in place, first with moveShortI and then with
 * moveReph, before joining them again. moveShortI has to run first, because moveReph expects a
 * short i that already stands before its cluster. The joined text is then scanned from left to
 * right, and at each position the first MAP row whose source matches there is replaced by its
 * code. Null or empty text comes back unchanged.
 */
using System.Collections.Generic;
using System.Text;

/// <summary>
/// Turns Devanagari (Unicode) text into the glyph codes of the Krutidev font the game shows Hindi
/// in: the short i sign moves before its consonant cluster, a reph (र् before a consonant) moves
/// after the syllable, and conjuncts, half forms, letters and signs become the font's codes.
/// Characters the font does not remap are left as they are.
/// </summary>
public class UnicodeToKrutidev
{
    private const string HALANT = "\u094D";
    private const string CONSONANTS = "कखगघङचछजझञटठडढणतथदधनपफबभमयरलवशषसहक़ख़ग़ज़ड़ढ़फ़";
    private const string SIGNS_AFTER = "ािीुूृेैोौंँः़";

    // Longest sequences first, so conjuncts win over their parts.
    private static readonly string[,] MAP = {
        {"‘", "^"}, {"’", "*"}, {"“", "Þ"}, {"”", "ß"}, {"(", "¼"}, {")", "½"}, {"=", "¾"},
        {"।", "A"}, {"?", "\\"}, {"-", "&"}, {",", "]"}, {".", "-"}, {"+", "$"}, {"/", "@"}, {":", "%"},
        {"क्ष्", "{"}, {"क्ष", "{k"}, {"त्र्", "«"}, {"त्र", "=k"}, {"ज्ञ", "K"}, {"श्र", "J"},
        {"क्र", "Ø"}, {"फ्र", "Ç"}, {"द्व", "}"}, {"द्य", "|"}, {"द्ध", ")"}, 
        {"ट्ट", "V~V"}, {"त्त", "Ù"}, {"रु", "#"}, {"रू", ":"}, {"कृ", "Ñ"}, {"दृ", "n`"},
        {"हृ", "à"}, {"्र", "z"},
        {"ऑ", "vkW"}, {"ओ", "vks"}, {"औ", "vkS"}, {"आ", "vk"}, {"अ", "v"}, {"ई", "bZ"}, {"इ", "b"},
        {"उ", "m"}, {"ऊ", "Å"}, {"ऋ", "_"}, {"ऐ", ",s"}, {"ए", ","},
        {"क़", "d+"}, {"ख़", "[k+"}, {"ग़", "x+"}, {"ज़", "t+"}, {"ड़", "M+"}, {"ढ़", "<+"}, {"फ़", "Q+"},
        {"क्", "D"}, {"ख्", "["}, {"ग्", "X"}, {"घ्", "?"}, {"च्", "P"}, {"ज्", "T"}, {"झ्", "÷"},
        {"ञ्", "¥"}, {"ण्", "."}, {"त्", "R"}, {"थ्", "F"}, {"ध्", "/"}, {"न्", "U"}, {"प्", "I"},
        {"फ्", "¶"}, {"ब्", "C"}, {"भ्", "H"}, {"म्", "E"}, {"य्", "¸"}, {"ल्", "Y"}, {"व्", "O"},
        {"श्", "'"}, {"ष्", "\""}, {"स्", "L"},
        {"क", "d"}, {"ख", "[k"}, {"ग", "x"}, {"घ", "?k"}, {"ङ", "³"}, {"च", "p"}, {"छ", "N"},
        {"ज", "t"}, {"झ", ">"}, {"ञ", "¥"}, {"ट", "V"}, {"ठ", "B"}, {"ड", "M"}, {"ढ", "<"},
        {"ण", ".k"}, {"त", "r"}, {"थ", "Fk"}, {"द", "n"}, {"ध", "/k"}, {"न", "u"}, {"प", "i"},
        {"फ", "Q"}, {"ब", "c"}, {"भ", "Hk"}, {"म", "e"}, {"य", ";"}, {"र", "j"}, {"ल", "y"},
        {"व", "o"}, {"श", "'k"}, {"ष", "\"k"}, {"स", "l"}, {"ह", "g"},
        {"ॉ", "kW"}, {"ो", "ks"}, {"ौ", "kS"}, {"ा", "k"}, {"ि", "f"}, {"ी", "h"}, {"ु", "q"},
        {"ू", "w"}, {"ृ", "`"}, {"े", "s"}, {"ै", "S"}, {"ं", "a"}, {"ँ", "¡"}, {"ः", "%"},
        {"़", "+"}, {"्", "~"},
        {"०", "0"}, {"१", "1"}, {"२", "2"}, {"३", "3"}, {"४", "4"}, {"५", "5"}, {"६", "6"},
        {"७", "7"}, {"८", "8"}, {"९", "9"}
    };

    public static string changeHindiGlyph(string text)
    {
        if (string.IsNullOrEmpty(text))
        {
            return text;
        }
        List<string> chars = new List<string>();
        foreach (char c in text)
        {
            chars.Add(c.ToString());
        }
        moveShortI(chars);
        moveReph(chars);
        string ordered = string.Concat(chars);

        StringBuilder sb = new StringBuilder();
        int i = 0;
        while (i < ordered.Length)
        {
            bool matched = false;
            // Rows are tried in table order and the first hit wins, not the longest one. Output is
            // only appended and never scanned again, so a code produced by one row is not mapped a
            // second time by another row.
            for (int m = 0; m < MAP.GetLength(0); m++)
            {
                string from = MAP[m, 0];
                // CompareOrdinal looks at up to from.Length characters starting at i, so a source
                // longer than the rest of the text does not match.
                if (string.CompareOrdinal(ordered, i, from, 0, from.Length) == 0)
                {
                    sb.Append(MAP[m, 1]);
                    i += from.Length;
                    matched = true;
                    break;
                }
            }
            // Characters that no row covers, including the Z inserted by moveReph, are copied
            // unchanged.
            if (!matched)
            {
                sb.Append(ordered[i]);
                i++;
            }
        }
        return sb.ToString();
    }

    private static bool isConsonant(string s)
    {
        return s.Length == 1 && CONSONANTS.IndexOf(s[0]) >= 0;
    }

    // ि is written after its consonant cluster in Unicode and drawn before it in Krutidev.
    private static void moveShortI(List<string> chars)
    {
        // The loop starts at 1 because a ि at the front has no consonant to move before. After a
        // move the ि sits at start, below i, and index i now holds the shifted consonant, so the
        // loop never meets the same sign twice.
        for (int i = 1; i < chars.Count; i++)
        {
            if (chars[i] != "ि")
            {
                continue;
            }
            int start = i - 1;
            if (start >= 0 && chars[start] == "़")
            {
                start--;
            }
            if (start < 0 || !isConsonant(chars[start]))
            {
                continue;
            }
            // Steps back over each halant and consonant pair so the sign goes before the whole
            // cluster. For स ् त ि, start goes from 2 to 0 and the list becomes ि स ् त.
            while (start >= 2 && chars[start - 1] == HALANT && isConsonant(chars[start - 2]))
            {
                start -= 2;
            }
            chars.RemoveAt(i);
            chars.Insert(start, "ि");
        }
    }

    // र् before a consonant (a reph) is drawn as Z after that consonant and its signs.
    private static void moveReph(List<string> chars)
    {
        for (int i = 0; i + 2 < chars.Count; i++)
        {
            // A र that comes right after a halant is the second half of a conjunct, which the ्र
            // row of MAP handles, so it is not treated as a reph.
            if (chars[i] != "र" || chars[i + 1] != HALANT || (i > 0 && chars[i - 1] == HALANT))
            {
                continue;
            }
            int j = i + 2;
            // A ि standing between the halant and the consonant is stepped over to reach the
            // consonant.
            if (chars[j] == "ि" && j + 1 < chars.Count)
            {
                j++;
            }
            if (!isConsonant(chars[j]))
            {
                continue;
            }
            j++;
            // Vowel signs stay between the consonant and Z, but ं and ँ are left after Z. For र ्
            // म ा ं, j stops at 4.
            while (j < chars.Count && SIGNS_AFTER.IndexOf(chars[j][0]) >= 0 && chars[j] != "ं" && chars[j] != "ँ")
            {
                j++;
            }
            // The halant is removed before र so that index i still holds र. With two items gone,
            // j-2 marks the same place in the shorter list, so र ् म ा becomes म ा Z.
            chars.RemoveAt(i + 1);
            chars.RemoveAt(i);
            chars.Insert(j - 2, "Z");
        }
    }
}
