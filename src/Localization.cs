/*
 * Static lookup of localized strings, read from an XML text resource. CreateContent parses that
 * resource into two dictionaries: one for the current language code and one for English as the
 * fallback. The Content and DefaultContent getters rebuild both dictionaries lazily whenever the
 * one they return is empty. Setting a different language also forces a rebuild. GetText tries the
 * current language first, then English, and finally returns the key with a missing-text marker.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml;


public class Localization
{
    //--------------------------------------------------------------------------------
    // Language Constants
    public const string LANGUAGE_ENGLISH = "EN";
    public const string LANGUAGE_SIMPLIFIED_CHINESE = "CN";
    public const string LANGUAGE_JAPANESE = "JP";
    public const string LANGUAGE_FRENCH = "FR";
    public const string LANGUAGE_GERMAN = "GE";
    public const string LANGUAGE_ITALY = "IT";
    public const string LANGUAGE_KOREA = "KR";
    public const string LANGUAGE_RUSSIA = "RU";
    public const string LANGUAGE_SPANISH = "SP";
    /// <summary>
    /// AddContent compares element names against this to fill the fallback dictionary.
    /// </summary>
    public const string LANGUAGE_DEFAULT = LANGUAGE_ENGLISH;



    private const string CONTENT_FILE_NAME = "LocalizationText";
    private const string XML_NODE_KEY = "TextKey";
    private const string XML_ATTRIBUTE_NAME = "name";

    /// <summary>
    /// When a key shows up twice for the same language, its stored value becomes the key followed
    /// by this text.
    /// </summary>
    private const string ALERT_DUMPLACATION = " has been found multiple times in the XML allowed only once!";
    private const string ALERT_KEY_MISSING = " No Text defined";


    /// <summary>
    /// Both dictionaries are keyed by the name attribute of each TextKey element. This one holds
    /// only _language entries, and the other holds only English entries.
    /// </summary>
    private static IDictionary<string, string> _content = new Dictionary<string, string>();
    private static IDictionary<string, string> _defaultContent = new Dictionary<string, string>();
    /// <summary>
    /// Starts as English, and nothing is parsed until the first lookup. For that reason,
    /// SetLanguage("EN") at this point does not load anything.
    /// </summary>
    private static string _language = LANGUAGE_ENGLISH;

    /// <summary>
    /// Assigning a different code stores it and reparses the whole resource. Assigning the current
    /// code does nothing. The code is matched against child element names inside each TextKey, so
    /// "FR" selects &lt;FR&gt; children.
    /// </summary>
    private static string Language
    {
        get { return _language; }
        set
        {
            if (_language != value)
            {
                _language = value;
                CreateContent();
            }
        }
    }

    /// <summary>
    /// Example: if "Text_Tutorial" is in neither dictionary, the result is "Text_Tutorial No Text
    /// defined".
    /// </summary>
    public static string GetText(string key)
    {
        string text = string.Empty;
        // TryGetValue leaves text null when the key is absent. A key that is present with empty
        // text returns an empty string and skips the English fallback.
        Content.TryGetValue(key, out text);

        if(text == null)
        {
            DefaultContent.TryGetValue(key, out text);
            return text == null ? key + ALERT_KEY_MISSING : text;
        }
        return text;
    }
    public static string GetLanguage()
    {
        return Language;
    }
    /// <summary>
    /// Converts Unity's SystemLanguage into the codes used as XML element names. Only Chinese and
    /// ChineseSimplified, French, German, Italian, Japanese, Korean, Russian and Spanish get their
    /// own code. Every other value, including ChineseTraditional and Unknown, falls back to
    /// English.
    /// </summary>
    public static string LanguageEnumToString(SystemLanguage pEnum)
    {
        switch(pEnum)
        {
            case SystemLanguage.Afrikaans:
            case SystemLanguage.Arabic:
            case SystemLanguage.Basque:
            case SystemLanguage.Belarusian:
            case SystemLanguage.Bulgarian:
            case SystemLanguage.Catalan:
                return LANGUAGE_ENGLISH;

            case SystemLanguage.Chinese:
            case SystemLanguage.ChineseSimplified:
                return LANGUAGE_SIMPLIFIED_CHINESE;

            case SystemLanguage.Czech:
            case SystemLanguage.Danish:
            case SystemLanguage.Dutch:
            case SystemLanguage.English:
            case SystemLanguage.Estonian:
            case SystemLanguage.Faroese:
            case SystemLanguage.Finnish:
                return LANGUAGE_ENGLISH;

            case SystemLanguage.French:
                return LANGUAGE_FRENCH;

            case SystemLanguage.German:
                return LANGUAGE_GERMAN;

            case SystemLanguage.Greek:
            case SystemLanguage.Hebrew:
            case SystemLanguage.Icelandic:
            case SystemLanguage.Indonesian:
                return LANGUAGE_ENGLISH;

            case SystemLanguage.Italian:
                return LANGUAGE_ITALY;

            case SystemLanguage.Japanese:
                return LANGUAGE_JAPANESE;

            case SystemLanguage.Korean:
                return LANGUAGE_KOREA;

            case SystemLanguage.Latvian:
            case SystemLanguage.Lithuanian:
            case SystemLanguage.Norwegian:
            case SystemLanguage.Polish:
            case SystemLanguage.Portuguese:
            case SystemLanguage.Romanian:
                return LANGUAGE_ENGLISH;

            case SystemLanguage.Russian:
                return LANGUAGE_RUSSIA;

            case SystemLanguage.SerboCroatian:
            case SystemLanguage.Slovak:
            case SystemLanguage.Slovenian:
                return LANGUAGE_ENGLISH;

            case SystemLanguage.Spanish:
                return LANGUAGE_SPANISH;

            case SystemLanguage.Swedish:
            case SystemLanguage.Thai:
            case SystemLanguage.Turkish:
            case SystemLanguage.Ukrainian:
            case SystemLanguage.Vietnamese:
            case SystemLanguage.ChineseTraditional:
            case SystemLanguage.Unknown:
                return LANGUAGE_ENGLISH;

            default: return LANGUAGE_ENGLISH;
        }
    }

    public static void SetLanguage(SystemLanguage language)
    {
        // Example: SystemLanguage.German becomes "GE", and that code is then compared against
        // element names.
        SetLanguage(LanguageEnumToString(language));
    }

    public static void SetLanguage(string language)
    {
        Language = language;
    }


    //--------------------------------------------------------------------------------
    // Private Functions

    private static IDictionary<string, string> Content
    {
        get
        {
            // If the current language has no entries in the resource, this stays empty, and every
            // access parses the file again.
            if (_content == null || _content.Count == 0)
                CreateContent();

            return _content;
        }
    }

    private static IDictionary<string, string> DefaultContent
    {
        get
        {
            // CreateContent clears and refills both dictionaries, so refreshing the fallback also
            // reloads current-language text.
            if ( _defaultContent == null || _defaultContent.Count == 0)
                CreateContent();

            return _defaultContent;
        }
    }

    //获得内容
    private static IDictionary<string, string> GetContent()
    {
        // Uses the same lazy rebuild as the Content property.
        if (_content == null || _content.Count == 0)
            CreateContent();

        return _content;
    }

    /// <summary>
    /// Reads every direct child named TextKey, and each one must carry a name attribute. For each
    /// language child, a child named after _language goes into _content, and a child named EN goes
    /// into _defaultContent. When the language is EN, one child fills both dictionaries. A TextKey
    /// with two &lt;FR&gt; children triggers the duplicate marker, just as two TextKeys sharing a
    /// name would.
    /// </summary>
    private static void AddContent(XmlNode xNode)
    {
        foreach(XmlNode node in xNode.ChildNodes)
        {
            if(node.LocalName == XML_NODE_KEY)
            {
                string textKey = node.Attributes.GetNamedItem(XML_ATTRIBUTE_NAME).Value;
                string textValue = string.Empty;
                foreach(XmlNode languageNode in node)
                {
                    if (languageNode.LocalName == _language)
                    {
                        textValue = string.IsNullOrEmpty(languageNode.InnerText) ? string.Empty : languageNode.InnerText;

                        if (_content.ContainsKey(textKey))
                        {
                            _content.Remove(textKey);
                            _content.Add(textKey, textKey + ALERT_DUMPLACATION);
                        }
                        else
                        {
                            _content.Add(textKey, textValue);
                        }
                    }

                    if (languageNode.LocalName == LANGUAGE_DEFAULT)
                    {
                        textValue = string.IsNullOrEmpty(languageNode.InnerText) ? string.Empty : languageNode.InnerText;

                        if (_defaultContent.ContainsKey(textKey))
                        {
                            _defaultContent.Remove(textKey);
                            _defaultContent.Add(textKey, textKey + ALERT_DUMPLACATION);
                        }
                        else
                        {
                            _defaultContent.Add(textKey, textValue);
                        }
                    }
                }
            }
        }
    }

    //创建内容内容
    private static void CreateContent()
    {
        //读取问题文件找出xml文件
        TextAsset xmlLocalFile = (TextAsset)Resources.Load(CONTENT_FILE_NAME, typeof(TextAsset));
        // Resources.Load returns null when no LocalizationText asset exists in a Resources folder.
        // In that case reading .text throws inside the try, the exception is logged, and the
        // dictionaries are left unchanged.
        XmlDocument xmlDoc = new XmlDocument();

        //加载xml文件

        try
        {
            xmlDoc.LoadXml(xmlLocalFile.text);
        }
        catch (System.Exception ex)
        {
            Debug.LogError(ex);
            return;
        }
      
        // Clearing happens only after a successful parse, so a failed load keeps whatever strings
        // were loaded before.
        if (_content != null)
            _content.Clear();

        if (_defaultContent != null)
            _defaultContent.Clear();

        // Takes the document's second top-level node (index 1, so one node such as an XML
        // declaration must come before it), then that node's first child. TextKey elements must be
        // direct children of this node.
        XmlNode root = xmlDoc.ChildNodes.Item(1).ChildNodes.Item(0);
        AddContent(root);
    }
}
