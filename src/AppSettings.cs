/*
 * Keeps user settings in memory and stores them as XML in PlayerPrefs under one key. The
 * constructor fills in defaults, and Load replaces them with the stored copy when there is one.
 * Save stamps the version, serializes the whole SettingsData and flushes PlayerPrefs, while
 * TutorialDisable saves right away.
 */
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using UnityEngine;
using I2.Loc;

public class AppSettings
{
    private const int CURRENT_VERSION = 1;
    private const string SETTINGS_KEY = "__Settings";

    public class SettingsData
    {
        // data version
        public int version;

        // tutorial state
        public bool isTutorialEnabled;

        // settings
        public bool isAiMovementVisible;
        public float soundLevel;
        public float musicLevel;
        public string languageName;
    }

    public SettingsData current;

    public AppSettings()
    {
        Default();
    }

    public void Save()
    {
        // Every save writes the current version, whatever version the loaded data had.
        current.version = CURRENT_VERSION;

        XmlSerializer serializer = new XmlSerializer(typeof(SettingsData));
        string text = string.Empty;
        using(StringWriter writer = new StringWriter())
        {
            serializer.Serialize(writer, current);
            text = writer.ToString();
        }

        PlayerPrefs.SetString(SETTINGS_KEY, text);
        PlayerPrefs.Save();
    }

    public bool Load()
    {
        string text = PlayerPrefs.GetString(SETTINGS_KEY, string.Empty);

        // A missing or empty key returns false and leaves the defaults in current.
        if(string.IsNullOrEmpty(text))
        {
            return false;
        }

        XmlSerializer serializer = new XmlSerializer(typeof(SettingsData));
        StringReader reader = new StringReader(text);
        // DTDs are rejected and no external resources are resolved while the stored text is read.
        XmlReaderSettings readerSettings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null };
        using (XmlReader xmlReader = XmlReader.Create(reader, readerSettings))
        {
            // XmlSerializer throws InvalidOperationException if the stored XML cannot be read, and
            // it replaces every field with the stored values.
            current = (SettingsData)serializer.Deserialize(xmlReader);
        }

        return current != null;
    }

    public void Default()
    {
        // The language default is read from LocalizationManager.CurrentLanguage at the moment the
        // settings object is created.
        current = new SettingsData()
        {
            version = CURRENT_VERSION,

            // show ai movement default
            isAiMovementVisible = true,
            isTutorialEnabled = true,

            soundLevel = 0.75f,
            musicLevel = 0.75f,

            languageName = LocalizationManager.CurrentLanguage
        };
    }

    public void TutorialDisable()
    {
        current.isTutorialEnabled = false;
        Save();
    }
}
