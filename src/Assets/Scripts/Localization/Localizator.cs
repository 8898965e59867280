/*
 * Looks up localized texts by key. Initialize loads the XML for Game.Instance.Language, falling
 * back to English, and maps each text element's key attribute to its inner text. GetText then
 * returns the mapped text, or the key itself when none exists. A language's file is read from the
 * data folder's Resources path when it exists there, and otherwise from a Resources text asset.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Xml;
using UnityEngine;

namespace MelsaVo
{
    public static class Localizator
    {
        private const string DefaultLanguage = "en";

        private static Dictionary<string, string> texts = new Dictionary<string, string>();

        private static Dictionary<string, string> Texts { get => texts; set => texts = value; }

        public static void Initialize()
        {
            XmlDocument document = LoadDocument(Game.Instance.Language) ?? LoadDocument(DefaultLanguage);
            // A fresh dictionary on each call drops the texts of any earlier language. A key
            // repeated in the file keeps its last text.
            Texts = new Dictionary<string, string>();
            foreach (XmlElement text in document.DocumentElement.GetElementsByTagName("text"))
            {
                Texts[text.GetAttribute("key")] = text.InnerText;
            }
        }

        public static string GetText(string key)
        {
            return Texts.TryGetValue(key, out string text) ? text : key;
        }

        public static string GetRegexText(string key, string pattern, string value)
        {
            return Regex.Replace(GetText(key), pattern, value);
        }

        private static XmlDocument LoadDocument(string language)
        {
            XmlDocument document = new XmlDocument();
            document.XmlResolver = null;

            string path = Application.dataPath + "/Resources/Localization/" + language + "/Texts.xml";
            if (System.IO.File.Exists(path))
            {
                document.Load(path);
                return document;
            }
            TextAsset asset = Resources.Load("Localization/" + language + "/Texts") as TextAsset;
            if (asset == null)
            {
                return null;
            }
            document.LoadXml(asset.text);
            return document;
        }
    }
}
