/*
 * Converts romanized Hindi words into Devanagari text. Transliterate is the entry point: it
 * answers from a case-insensitive cache pre-filled with a fixed word list, otherwise asks Google's
 * input tools service, and if that throws or gives nothing, falls back to the offline scanner,
 * caching any non-empty result. The offline scanner walks the lowercased input greedily, trying
 * four-, three-, two- and then one-character patterns. Consonants are emitted with a trailing
 * halant, which a following vowel either strips or replaces with a matra, and CleanHalant drops
 * one left over at the end.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

namespace HindiDevTyper.Core
{
    /// <summary>
    /// Phonetic Engine.
    /// Uses an online transliteration request with a dictionary and offline phonetic fallback.
    /// </summary>
    public static class PhoneticEngine
    {
        /// <summary>
        /// Shared by all callers and guarded by lock(Cache). It is case-insensitive, so "Namaste"
        /// and "NAMASTE" hit the same entry. Pre-filled words and every non-empty online or offline
        /// result stay here for the life of the process, with no eviction.
        /// </summary>
        private static readonly Dictionary<string, string> Cache = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Fixed romanizations with their Devanagari spellings; several spellings can map to one
        /// output, for example "nahi" and "nahin". The static constructor copies them into Cache,
        /// so these words never reach the network or the offline scanner.
        /// </summary>
        private static readonly Dictionary<string, string> CommonWords = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            { "namaste", "नमस्ते" }, { "namaskar", "नमस्कार" }, { "bharat", "भारत" }, { "kya", "क्या" }, { "kyu", "क्यों" }, { "kyun", "क्यों" },
            { "kaise", "कैसे" }, { "kaisa", "कैसा" }, { "kaisi", "कैसी" }, { "hai", "है" }, { "hain", "हैं" }, { "ho", "हो" }, { "hoon", "हूँ" }, { "hun", "हूँ" },
            { "tha", "था" }, { "thi", "थी" }, { "the", "थे" }, { "aap", "आप" }, { "hum", "हम" }, { "tum", "तुम" }, { "main", "मैं" }, { "mera", "मेरा" },
            { "meri", "मेरी" }, { "mere", "मेरे" }, { "tera", "तेरा" }, { "teri", "तेरी" }, { "tere", "तेरे" }, { "uska", "उसका" }, { "unki", "उनकी" },
            { "unka", "उनका" }, { "ye", "ये" }, { "yeh", "यह" }, { "wo", "वो" }, { "woh", "वह" }, { "kuch", "कुछ" }, { "accha", "अच्छा" }, { "achha", "अच्छा" },
            { "theek", "ठीक" }, { "nahi", "नहीं" }, { "nahin", "नहीं" }, { "na", "ना" }, { "haan", "हाँ" }, { "ha", "हाँ" }, { "dhanyawad", "धन्यवाद" },
            { "dhanyavad", "धन्यवाद" }, { "shukriya", "शुक्रिया" }, { "swagat", "स्वागत" }, { "kitab", "किताब" }, { "kripya", "कृपया" }, { "samay", "समय" },
            { "din", "दिन" }, { "raat", "रात" }, { "aaj", "आज" }, { "kal", "कल" }, { "parso", "परसों" }, { "kaam", "काम" }, { "desh", "देश" }, { "duniya", "दुनिया" },
            { "shahar", "शहर" }, { "gaon", "गाँव" }, { "vidyalaya", "विद्यालय" }, { "school", "स्कूल" }, { "pyaar", "प्यार" }, { "dost", "दोस्त" }, { "mitra", "मित्र" },
            { "bhai", "भाई" }, { "behen", "बहन" }, { "mata", "माता" }, { "pita", "पिता" }, { "ghar", "घर" }, { "pani", "पानी" }, { "khana", "खाना" }, { "chalo", "चलो" },
            { "dekho", "देखो" }, { "suno", "सुनो" }, { "bolo", "बोलो" }, { "likho", "लिखो" }, { "padho", "पढ़ो" }, { "karo", "करो" }, { "hoga", "होगा" }, { "hogi", "होगी" },
            { "honge", "होंगे" }, { "sarkari", "सरकारी" }, { "naukri", "नौकरी" }, { "typing", "टाइपिंग" }, { "computer", "कंप्यूटर" }
        };

        /// <summary>
        /// Runs once before the class is first used, so filling Cache here needs no lock.
        /// </summary>
        static PhoneticEngine()
        {
            // Pre-warm cache with common words
            foreach (var kvp in CommonWords)
            {
                Cache[kvp.Key] = kvp.Value;
            }
        }

        /// <summary>
        /// Returns "" for null or empty input, and with allowOnline false only the cache and the
        /// offline scanner are used. A cached value wins even if it came from the offline path, so
        /// a word first resolved while the network was unreachable keeps that offline spelling
        /// until the process ends.
        /// </summary>
        public static string Transliterate(string word, bool allowOnline = true)
        {
            if (string.IsNullOrEmpty(word)) return "";
            
            // The lock covers only lookups and inserts; the network call below runs outside it, so
            // two threads can fetch the same word at once.
            lock (Cache)
            {
                if (Cache.ContainsKey(word)) return Cache[word];
            }

            string transliterated = null;

            // 1. Attempt Online API Request
            if (allowOnline)
            {
                // Any exception from the request or the parsing, such as a timeout or an HTTP
                // error status, is treated as no answer, which sends the word to the offline path.
                try
                {
                    transliterated = FetchOnlineTransliteration(word);
                }
                catch
                {
                    transliterated = null;
                }
            }

            // 2. Fallback to Offline Phonetic Scan
            if (string.IsNullOrEmpty(transliterated))
            {
                transliterated = TransliterateOffline(word);
            }

            if (!string.IsNullOrEmpty(transliterated))
            {
                lock (Cache)
                {
                    // When concurrent callers raced on the same word, the result stored first is
                    // kept.
                    if (!Cache.ContainsKey(word)) Cache[word] = transliterated;
                }
            }

            return transliterated ?? word;
        }

        private static string FetchOnlineTransliteration(string word)
        {
            // Asks for a single Hindi candidate (num=1) with UTF-8 input and output. The word is
            // percent-escaped so spaces or symbols don't break the query string.
            string url = $"https://inputtools.google.com/request?text={Uri.EscapeDataString(word)}&itc=hi-t-i0-und&num=1&cp=0&cs=1&ie=utf-8&oe=utf-8";
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
            // A 600 ms limit on both the response and the body read means a slow or absent network
            // delays the offline fallback by only a short time.
            request.Timeout = 600;
            request.ReadWriteTimeout = 600;
            request.Method = "GET";

            using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
            using (Stream stream = response.GetResponseStream())
            using (StreamReader reader = new StreamReader(stream, Encoding.UTF8))
            {
                string json = reader.ReadToEnd();
                
                // Parsing JSON Unicode response
                // Pattern: ["SUCCESS",[["nativeword",["हिंदी", "हींदी", "हिंदी1"]]]]
                int matchIdx = json.IndexOf($"\"{word}\"", StringComparison.OrdinalIgnoreCase);
                if (matchIdx != -1)
                {
                    int bracketStart = json.IndexOf('[', matchIdx);
                    if (bracketStart != -1)
                    {
                        int quoteStart = json.IndexOf('"', bracketStart);
                        if (quoteStart != -1)
                        {
                            int quoteEnd = json.IndexOf('"', quoteStart + 1);
                            if (quoteEnd != -1)
                            {
                                string rawNative = json.Substring(quoteStart + 1, quoteEnd - quoteStart - 1);
                                return Regex.Unescape(rawNative);
                            }
                        }
                    }
                }
            }

            return null;
        }

        // Offline phonetic syllable scanning and mapping conversion
        public static string TransliterateOffline(string text)
        {
            if (string.IsNullOrEmpty(text)) return "";
            string lower = text.ToLowerInvariant();
            StringBuilder sb = new StringBuilder();

            int i = 0;
            int length = lower.Length;

            // The longest match wins at each position, so "kh" becomes ख् rather than क् plus ह्.
            // Characters no pattern covers, such as digits or punctuation, are copied unchanged.
            // Trace "ghar": "gh" gives घ्, 'a' strips the halant to घ, 'r' gives र्, and
            // CleanHalant leaves घर.
            while (i < length)
            {
                // Try to match 4 chars
                if (i + 4 <= length && Match4(lower, i, sb)) { i += 4; continue; }
                // Try to match 3 chars
                if (i + 3 <= length && Match3(lower, i, sb)) { i += 3; continue; }
                // Try to match 2 chars
                if (i + 2 <= length && Match2(lower, i, sb)) { i += 2; continue; }
                // Try to match 1 char
                if (Match1(lower, i, sb)) { i += 1; continue; }
                
                // Fallback (punctuation, etc.)
                sb.Append(lower[i]);
                i++;
            }

            return CleanHalant(sb.ToString());
        }

        private static bool Match4(string s, int i, StringBuilder sb)
        {
            string sub = s.Substring(i, 4);
            switch (sub)
            {
                case "shhh": sb.Append("ष्"); return true;
                case "chhh": sb.Append("छ"); return true;
            }
            return false;
        }

        private static bool Match3(string s, int i, StringBuilder sb)
        {
            string sub = s.Substring(i, 3);
            switch (sub)
            {
                case "chh": sb.Append("छ्"); return true;
                case "shh": sb.Append("ष्"); return true;
                case "ksh": sb.Append("क्ष्"); return true;
                case "shr": sb.Append("श्र्"); return true;
                case "jny": sb.Append("ज्ञ्"); return true;
                // "tra" is checked before Match2's "tr", so it comes out as त्र with the inherent
                // vowel; "tr" followed by another vowel gets त्र् and then a matra.
                case "tra": sb.Append("त्र"); return true;
                case "gya": sb.Append("ज्ञा"); return true;
                // Listed before Match2 so "aau" becomes औ (ौ after a consonant) rather than "aa"
                // (आ) followed by 'u'.
                case "aau": AppendVowel(sb, "औ", "ौ"); return true;
                // Emits आ (or the ा matra after a consonant), then always appends an independent
                // ई.
                case "aai": AppendVowel(sb, "आ", "ा"); sb.Append("ई"); return true;
                case "ooo": AppendVowel(sb, "ऊ", "ू"); return true;
            }
            return false;
        }

        private static bool Match2(string s, int i, StringBuilder sb)
        {
            string sub = s.Substring(i, 2);
            switch (sub)
            {
                case "kh": sb.Append("ख्"); return true;
                case "gh": sb.Append("घ्"); return true;
                case "ch": sb.Append("च्"); return true;
                case "jh": sb.Append("झ्"); return true;
                case "th": sb.Append("थ्"); return true;
                case "dh": sb.Append("ध्"); return true;
                case "ph": sb.Append("फ्"); return true;
                case "bh": sb.Append("भ्"); return true;
                case "sh": sb.Append("श्"); return true;
                case "gy": sb.Append("ज्ञ्"); return true;
                case "tr": sb.Append("त्र्"); return true;
                
                // Vowel matras and independents
                case "aa": AppendVowel(sb, "आ", "ा"); return true;
                case "ee": case "ii": AppendVowel(sb, "ई", "ी"); return true;
                case "oo": case "uu": AppendVowel(sb, "ऊ", "ू"); return true;
                case "ai": AppendVowel(sb, "ऐ", "ै"); return true;
                case "au": AppendVowel(sb, "औ", "ौ"); return true;
                // "ri" is read as the vowel ऋ, so an r followed by i never reaches Match1; "kri"
                // produces कृ.
                case "ri": AppendVowel(sb, "ऋ", "ृ"); return true;
            }
            return false;
        }

        private static bool Match1(string s, int i, StringBuilder sb)
        {
            char c = s[i];
            switch (c)
            {
                // Each consonant is emitted with a halant (्) so the next vowel can decide its
                // form. A consonant followed by another consonant stays joined as a conjunct, for
                // example "st" inside a word gives स्त्.
                case 'k': sb.Append("क्"); return true;
                case 'g': sb.Append("ग्"); return true;
                case 'c': sb.Append("च्"); return true;
                case 'j': sb.Append("ज्"); return true;
                case 't': sb.Append("त्"); return true;
                case 'd': sb.Append("द्"); return true;
                case 'n': sb.Append("न्"); return true;
                case 'p': sb.Append("प्"); return true;
                case 'f': sb.Append("फ्"); return true;
                case 'b': sb.Append("ब्"); return true;
                case 'm': sb.Append("म्"); return true;
                case 'y': sb.Append("य्"); return true;
                case 'r': sb.Append("र्"); return true;
                case 'l': sb.Append("ल्"); return true;
                case 'v': case 'w': sb.Append("व्"); return true;
                case 's': sb.Append("स्"); return true;
                case 'h': sb.Append("ह्"); return true;
                case 'q': sb.Append("क़्"); return true;
                case 'z': sb.Append("ज़्"); return true;
                case 'x': sb.Append("क्स्"); return true;

                // Core vowels
                case 'a':
                    // Short 'a' is the inherent vowel: after a consonant it only deletes the
                    // halant, so "ka" gives क; elsewhere it becomes the independent अ.
                    if (sb.Length > 0 && sb[sb.Length - 1] == '्') sb.Remove(sb.Length - 1, 1);
                    else sb.Append("अ");
                    return true;
                case 'i': AppendVowel(sb, "इ", "ि"); return true;
                case 'u': AppendVowel(sb, "उ", "ु"); return true;
                case 'e': AppendVowel(sb, "ए", "े"); return true;
                case 'o': AppendVowel(sb, "ओ", "ो"); return true;
            }
            return false;
        }

        private static void AppendVowel(StringBuilder sb, string independentVowel, string matra)
        {
            // A trailing halant marks a bare consonant, so that halant is overwritten with the
            // first character of the matra; for example क् followed by "i" becomes कि. At the
            // start, or after a vowel, the independent vowel is appended instead.
            if (sb.Length > 0 && sb[sb.Length - 1] == '्')
            {
                sb[sb.Length - 1] = matra[0];
            }
            else
            {
                sb.Append(independentVowel);
            }
        }

        /// <summary>
        /// Only one halant at the very end is removed, so a word ending in a consonant reads with
        /// its inherent vowel ("kam" gives कम, not कम्); halants inside the text are kept.
        /// </summary>
        private static string CleanHalant(string s)
        {
            if (string.IsNullOrEmpty(s)) return s;
            if (s.EndsWith("्")) return s.Substring(0, s.Length - 1);
            return s;
        }
    }
}
