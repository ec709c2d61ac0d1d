using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;

namespace HindiDevTyper.Core
{
    /// <summary>
    /// Converts between Unicode Devanagari and the legacy DevLys 010 font encoding (the Remington
    /// layout in single-byte code points). One table serves both directions; where a text has
    /// several pairs, the first is the one written.
    /// </summary>
    public static class DevLysConverter
    {
        // Stands for the reph (र् over the next syllable) while its place is moved.
        private const string Reph = "\uE000";
        // Consonants, each with an optional nukta, joined by halants.
        private const string Cluster = "(?:[क-ह]़?्)*[क-ह]़?";

        private static readonly string[] Pairs =
        {
            // Conjuncts and forms with a glyph of their own
            "क्ष", "{k", "क्ष्", "{", "त्र", "=k", "त्र्", "=", "ज्ञ", "K", "श्र", "J", "द्ध", ")", "द्व", "}", "द्य", "|",
            "द्द", "Ì", "ट्ट", "ê", "ट्ठ", "ë", "ड्ड", "ì", "ड्ढ", "ï", "त्त", "Ùk", "त्त्", "Ù", "न्न", "é", "क्र", "Ø",
            "द्र", "æ", "फ्र", "Ý", "ट्र", "Vª", "ड्र", "Mª", "ह्न", "à", "ह्य", "á", "ह्म", "ã", "रु", "#", "रू", ":",
            // Independent vowels
            "अ", "v", "आ", "vk", "इ", "b", "ई", "bZ", "उ", "m", "ऊ", "Å", "ऋ", "_", "ए", ",", "ऐ", ",s",
            "ओ", "vks", "औ", "vkS", "ऑ", "vkW",
            // Consonants, then the half forms that DevLys has
            "क", "d", "ख", "[k", "ग", "x", "घ", "?k", "ङ", "³", "च", "p", "छ", "N", "ज", "t", "झ", ">", "ञ", "¥",
            "ट", "V", "ठ", "B", "ड", "M", "ढ", "<", "ण", ".k", "त", "r", "थ", "Fk", "द", "n", "ध", "/k", "न", "u",
            "प", "i", "फ", "Q", "ब", "c", "भ", "Hk", "म", "e", "य", ";", "र", "j", "ल", "y", "ळ", "G", "व", "o",
            "श", "'k", "ष", "\"k", "स", "l", "ह", "g",
            "क्", "D", "ख्", "[", "ग्", "X", "घ्", "?", "च्", "P", "ज्", "T", "झ्", "÷", "ण्", ".", "त्", "R",
            "थ्", "F", "ध्", "/", "न्", "U", "प्", "I", "फ्", "¶", "ब्", "C", "भ्", "H", "म्", "E", "य्", "¸",
            "ल्", "Y", "व्", "O", "श्", "'", "ष्", "\"", "स्", "L", "ह्", "º",
            // Signs
            "्र", "z", "्य", "î", "ा", "k", "ि", "f", "ी", "h", "ु", "q", "ू", "w", "ृ", "`", "े", "s", "ै", "S",
            "ो", "ks", "ौ", "kS", "ॉ", "kW", "ॅ", "W", Reph + "ं", "±", Reph, "Z", "ं", "a", "ँ", "¡", "ः", "%",
            "्", "~", "़", "+", "ऽ", "·", "।", "A", "॥", "AA",
            // Digits, and the punctuation whose own code DevLys gives to a letter
            "०", "å", "१", "ƒ", "२", "„", "३", "…", "४", "†", "५", "‡", "६", "ˆ", "७", "‰", "८", "Š", "९", "‹",
            ",", "]", ".", "-", "-", "&", "(", "¼", ")", "½", ";", "(", "?", "\\", "/", "@", "=", "¾",
            "‘", "^", "’", "*", "“", "Þ", "”", "ß"
        };

        private static readonly Dictionary<string, string> ToDevLys = new Dictionary<string, string>();
        private static readonly Dictionary<string, string> ToUnicode = new Dictionary<string, string>();

        static DevLysConverter()
        {
            for (int i = 0; i < Pairs.Length; i += 2)
            {
                if (!ToDevLys.ContainsKey(Pairs[i])) ToDevLys[Pairs[i]] = Pairs[i + 1];
                if (!ToUnicode.ContainsKey(Pairs[i + 1])) ToUnicode[Pairs[i + 1]] = Pairs[i];
            }
        }

        public static string UnicodeToDevLys(string text)
        {
            // Letters with a nukta built in (क़, ड़, ...) are split into letter and nukta.
            string s = Regex.Replace(text, "[\u0958-\u095F]", m => m.Value.Normalize(NormalizationForm.FormD));
            // DevLys writes the short-i matra before its consonant or conjunct, reph included,
            // and the reph after the consonants and matras of its syllable.
            s = Regex.Replace(s, "(" + Cluster + ")ि", "ि$1");
            s = Regex.Replace(s, "(?<!्)र्(" + Cluster + ")([ा-ौ]*)", "$1$2" + Reph);
            return Map(s, ToDevLys, true);
        }

        public static string DevLysToUnicode(string text)
        {
            // A half form followed by the aa-stroke is the full consonant (Lk is स).
            string s = Map(text, ToUnicode, false).Replace("्ा", "");
            s = Regex.Replace(s, "ि(" + Cluster + ")", "$1ि");
            return Regex.Replace(s, "(" + Cluster + ")?([ा-ौंँ]*)" + Reph, "र्$1$2");
        }

        /// <summary>
        /// Replaces the longest key of the table at each place; what the table lacks passes through.
        /// </summary>
        private static string Map(string text, Dictionary<string, string> table, bool fromUnicode)
        {
            StringBuilder sb = new StringBuilder();
            int i = 0;
            while (i < text.Length)
            {
                int len = Math.Min(4, text.Length - i);
                for (; len > 0; len--)
                {
                    string key = text.Substring(i, len);
                    // A half form before र gives way to the full consonant, so that ्र is written
                    // as its own sign.
                    bool beforeRa = fromUnicode && len > 1 && key.EndsWith("्") && i + len < text.Length && text[i + len] == 'र';
                    if (table.ContainsKey(key) && !beforeRa) break;
                }
                if (len == 0)
                {
                    sb.Append(text[i]);
                    i++;
                }
                else
                {
                    sb.Append(table[text.Substring(i, len)]);
                    i += len;
                }
            }
            return sb.ToString();
        }
    }
}
