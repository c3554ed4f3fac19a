/*
 * Translates user interface texts in two independent ways. Instances keep per-language
 * dictionaries, filled from tab-separated UTF-8 streams by AddTranslation and looked up by
 * Translate against the current target language. The static side reads a semicolon-separated
 * embedded table into five parallel lists with LoadLocalizations, which must run before GetText
 * can find anything. GetText then maps an English text to the language in ConfigManager.LangID and
 * fills the <WEBSITE> placeholder through GetWebsite.
 */
using System;
using System.IO;
using System.Text;
using System.Reflection;
using System.Collections.Generic;
using System.Windows.Forms;

namespace GPSmeter_core
{
    public class LanguageManager
    {
        /// <summary>
        /// Parallel lists: index i in every list holds the same table row, so a position found in
        /// langEN is valid in the other four.
        /// </summary>
        private static List<String> langEN = new List<string>();
        private static List<String> langDE = new List<string>();
        private static List<String> langES = new List<string>();
        private static List<String> langFR = new List<string>();
        private static List<String> langIT = new List<string>();

        private string sourceID;
        private string targetID;
        /// <summary>
        /// Keyed by language ID; each inner dictionary maps a source text to its translation.
        /// </summary>
        private Dictionary<string, Dictionary<string, string>> translations = new Dictionary<string, Dictionary<string, string>>();

        /// <summary>
        /// Creates a language manager translating texts of the source language.
        /// </summary>
        /// <param name="sourceID">Language the texts are written in.</param>
        /// <param name="targetID">Language the texts are translated to.</param>
        public LanguageManager(string sourceID, string targetID)
        {
            this.sourceID = sourceID;
            this.targetID = targetID;
        }

        /// <summary>
        /// Adds a translation: one text per line, source text and translation divided by a tab.
        /// </summary>
        public void AddTranslation(string langID, Stream stream)
        {
            if (stream == null)
                return;
            Dictionary<string, string> texts = new Dictionary<string, string>();
            StreamReader sr = new StreamReader(stream, Encoding.UTF8);
            string line;
            while ((line = sr.ReadLine()) != null)
            {
                string[] parts = line.Split('\t');
                // Lines with more or fewer than one tab, and lines starting with '#', are skipped;
                // a repeated source text keeps the last translation, and the two characters \n in
                // either column become a real line break.
                if (parts.Length == 2 && !line.StartsWith("#"))
                    texts[parts[0].Replace("\\n", "\n")] = parts[1].Replace("\\n", "\n");
            }
            sr.Close();
            // Replaces any dictionary loaded earlier for the same language rather than merging
            // into it.
            translations[langID] = texts;
        }

        /// <summary>
        /// Sets the language the texts are translated to.
        /// </summary>
        public void SetTargetID(string langID)
        {
            targetID = langID;
        }

        /// <summary>
        /// Translates a text of the source language to the target language.
        /// </summary>
        /// <returns>The translation, or the text itself if there is none.</returns>
        public string Translate(string text)
        {
            string translated;
            // Falls back to the original text when target equals source, no dictionary exists for
            // the target, or the text has no entry.
            if (targetID != sourceID && translations.ContainsKey(targetID) &&
                translations[targetID].TryGetValue(text, out translated))
                return translated;
            return text;
        }
        
        public static bool LoadLocalizations()
        {
            bool success = true;

            // Fresh lists on every call, so loading again does not append a second copy of the
            // table.
            langEN = new List<string>();
            langDE = new List<string>();
            langES = new List<string>();
            langFR = new List<string>();
            langIT = new List<string>();

            // Declared outside the try blocks so the error message can show the line that failed.
            String line = "";

            try
            {
                // If the resource is missing, the stream is null and the reader constructor
                // throws, which the outer catch reports.
                StreamReader sr = new StreamReader(
                        Assembly.GetExecutingAssembly().GetManifestResourceStream("GPSmeter_core.localizations.csv"), Encoding.Default);

                String splitter = ";";
                String[] parts = null;

                while ((line = sr.ReadLine()) != null)
                {
                    try
                    {
                        parts = line.Split(splitter.ToCharArray());
                        if (parts.Length < 5)
                            throw new FormatException("A line needs five texts.");

                        // Columns are read as English, German, Italian, French, Spanish; fields
                        // beyond the fifth are ignored.
                        langEN.Add(parts[0]);
                        langDE.Add(parts[1]);
                        langIT.Add(parts[2]);
                        langFR.Add(parts[3]);
                        langES.Add(parts[4]);
                    }
                    catch (Exception ex)
                    {
                        // A short line throws before anything is added, so it is left out of all
                        // five lists and they stay aligned; the load is marked failed but reading
                        // goes on with the next line.
                        MessageBox.Show("Error loading localization!\n("+line+")\nPlease contact us at www.vendor.example!\n" + ex.ToString());
                        success = false;
                    }
                }
                sr.Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error loading localization! Please contact us at www.vendor.example!\n" + ex.ToString());
                success = false;
            }

            return success;
        }

        //get text for current selected language
        public static String GetText(String englishtext)
        {
            String text = englishtext;
            try
            {
                int index = -1;
                // For English the search is skipped, so index stays -1 and the English text is
                // returned.
                if (ConfigManager.LangID.CompareTo("EN") != 0)
                {
                    for (int i = 0; i < langEN.Count; i++)
                    {
                        //find matching english texts
                        if (langEN[i].CompareTo(englishtext) == 0)
                        {
                            index = i;
                            // Ends the loop so the first matching row wins.
                            i = langEN.Count;
                        }
                    }
                }
                //return text if nothing matched
                if (index == -1) return englishtext.Replace("<WEBSITE>"
                                ,LanguageManager.GetWebsite());

                // A language ID other than these four leaves text as the English original.
                if (ConfigManager.LangID.CompareTo("DE") == 0) text = langDE[index];
                if (ConfigManager.LangID.CompareTo("ES") == 0) text = langES[index];
                if (ConfigManager.LangID.CompareTo("FR") == 0) text = langFR[index];
                if (ConfigManager.LangID.CompareTo("IT") == 0) text = langIT[index];
            }
            catch (Exception)
            {
                // Any exception during the lookup falls back to the English text.
                return englishtext.Replace("<WEBSITE>", GetWebsite());
            }
            // A blank translation falls back to English; for example, with LangID "DE" and a
            // matching row whose German column is empty, the English text is returned.
            if (text.Trim().Length == 0) return englishtext.Replace("<WEBSITE>", GetWebsite());
            else return text.Replace("<WEBSITE>"
                                , LanguageManager.GetWebsite());
        }

        public static String GetWebsite()
        {
            // German gets its own site address; every other language ID gets the default one.
            if (ConfigManager.LangID.CompareTo("DE") == 0) return "http://www.vendor-de.example";
            else return "http://www.vendor.example";
        }
    }
}
