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
        private static List<String> langEN = new List<string>();
        private static List<String> langDE = new List<string>();
        private static List<String> langES = new List<string>();
        private static List<String> langFR = new List<string>();
        private static List<String> langIT = new List<string>();
        
        public static bool LoadLocalizations()
        {
            bool success = true;

            langEN = new List<string>();
            langDE = new List<string>();
            langES = new List<string>();
            langFR = new List<string>();
            langIT = new List<string>();

            String line = "";

            try
            {
                StreamReader sr = new StreamReader(
                        Assembly.GetExecutingAssembly().GetManifestResourceStream("GPSmeter_core.localizations.csv"), Encoding.Default);

                String splitter = ";";
                String[] parts = null;

                while ((line = sr.ReadLine()) != null)
                {
                    try
                    {
                        parts = line.Split(splitter.ToCharArray());

                        langEN.Add(parts[0]);
                        langDE.Add(parts[1]);
                        langIT.Add(parts[2]);
                        langFR.Add(parts[3]);
                        langES.Add(parts[4]);
                    }
                    catch (Exception ex)
                    {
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
                if (ConfigManager.lang.CompareTo("EN") != 0)
                {
                    for (int i = 0; i < langEN.Count; i++)
                    {
                        //find matching english texts
                        if (langEN[i].CompareTo(englishtext) == 0)
                        {
                            index = i;
                            i = langEN.Count;
                        }
                    }
                }
                //return text if nothing matched
                if (index == -1) return englishtext.Replace("<WEBSITE>"
                                ,LanguageManager.GetWebsite());

                if (ConfigManager.lang.CompareTo("DE") == 0) text = langDE[index];
                if (ConfigManager.lang.CompareTo("ES") == 0) text = langES[index];
                if (ConfigManager.lang.CompareTo("FR") == 0) text = langFR[index];
                if (ConfigManager.lang.CompareTo("IT") == 0) text = langIT[index];
            }
            catch (Exception)
            {
                return englishtext.Replace("<WEBSITE>", GetWebsite());
            }
            if (text.Trim().Length == 0) return englishtext.Replace("<WEBSITE>", GetWebsite());
            else return text.Replace("<WEBSITE>"
                                , LanguageManager.GetWebsite());
        }

        public static String GetWebsite()
        {
            if (ConfigManager.lang.CompareTo("DE") == 0) return "http://www.vendor-de.example";
            else return "http://www.vendor.example";
        }
    }
}
