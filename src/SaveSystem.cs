using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using UnityEngine;

/// <summary>
/// Contains all the serializable data that needs to be stored to save the state of an instance of gameplay.
/// </summary>
public class GameplaySaveData
{
    public int playerMainId;    
    public GameplayControl control;
    public Deck deck;
    /// <summary>
    /// Both arrays hold one entry per player.
    /// </summary>
    public PlayerData[] player = new PlayerData[2];
    public CountrySaveData[] countries = new CountrySaveData[2];
}

public class CountrySaveData
{
    public List<BuildingData> Buildings = new List<BuildingData>();
}
/// <summary>
/// Stores files as PlayerPrefs strings. A location key holds the newline-separated list of file
/// names. Each file's data is kept under its own name, and its version under name + "_ver".
/// </summary>
public class GameSaveManager
{
    private const string FILE_VERSION_SUFFIX = "_ver";

    /// <summary>
    /// Check if a given file exists in a given locations file.
    /// </summary>
    public static bool Exists(string locationFileName, string fileName)
    {
        if (IsValid(locationFileName, fileName))
        {
            // Only the location list is checked, not the file's own key.
            List<string> names = RetrieveNames(PlayerPrefs.GetString(locationFileName, string.Empty));
            return names.Contains(fileName);
        }

        return false;
    }

    /// <summary>
    /// Version of file stored after successful Write/Read calls.
    /// </summary>
    public static int VersionCheck(string locationFileName, string fileName)
    {
        // -1 means the names are invalid or the file is not listed. int.TryParse writes 0 on
        // failure, so a listed file with a missing or non-numeric version returns 0.
        int fileVersion = -1;
        if (IsValid(locationFileName, fileName))
        {
            try
            {
                List<string> names = RetrieveNames(PlayerPrefs.GetString(locationFileName, string.Empty));
                if (names.Contains(fileName))
                {
                    string fileVersionStr = PlayerPrefs.GetString(fileName + FILE_VERSION_SUFFIX, string.Empty);
                    int.TryParse(fileVersionStr, out fileVersion);
                }
            }
            catch (Exception e)
            {
                Debug.LogError("Unable to check file version: " + e);
            }
        }

        return fileVersion;
    }

    /// <summary>
    /// Delete a file with a given name.
    /// </summary>
    public static bool Delete(string locationFileName, string fileName)
    {
        if (!IsValid(locationFileName, fileName))
        {
            return false;
        }

        // Edit the location file.
        List<string> locationNames = RetrieveNames(PlayerPrefs.GetString(locationFileName, string.Empty));
        // Returns false without touching any key when the name is not listed.
        if (!locationNames.Remove(fileName))
        {
            return false;
        }

        PlayerPrefs.SetString(locationFileName, GenerateLocationFile(locationNames));

        // Delete the actual file.
        PlayerPrefs.DeleteKey(fileName);
        PlayerPrefs.DeleteKey(fileName + FILE_VERSION_SUFFIX);
        PlayerPrefs.Save();

        return true;
    }

    /// <summary>
    /// Save T fileData to a location and filename given in the args.
    /// </summary>
    public static bool Write<T>(T fileData, string locationFileName, string fileName, int fileVersion)
    {
        if (!IsValid(locationFileName, fileName))
        {
            return false;
        }

        // Record our new file to the locations file.
        string locationFileData = PlayerPrefs.GetString(locationFileName, string.Empty);
        // Built now but stored only after serialization, so a Serialize exception leaves the
        // stored list unchanged.
        locationFileData = AddNameToLocationFile(locationFileData, fileName);

        // Write our fileData to a locally stored string.
        XmlSerializer serializer = new XmlSerializer(typeof(T));
        string xmlData = string.Empty;

        using (StringWriter writer = new StringWriter())
        {
            serializer.Serialize(writer, fileData);
            xmlData = writer.ToString();
        }

        // Encode the string into it's hash contents.
        string hashData = XorHash.Encode(xmlData);

        // Update the location data, the new data file, and flush the system saves to IO.
        PlayerPrefs.SetString(locationFileName, locationFileData);
        // The list, data and version keys are all set before a single Save.
        PlayerPrefs.SetString(fileName, hashData);
        PlayerPrefs.SetString(fileName + FILE_VERSION_SUFFIX, fileVersion.ToString());
        PlayerPrefs.Save();

        return true;
    }

    /// <summary>
    /// Load T fileData from a file name + location given in the args.
    /// </summary>
    public static bool Read<T>(out T fileData, string locationFileName, string fileName)
        where T : new()
    {
        // "out var" always needs to be instantiated to be used later on.
        fileData = new T();

        // Any false return hands back the fresh new T().
        if (!IsValid(locationFileName, fileName))
        {
            return false;
        }

        List<string> names = RetrieveNames(PlayerPrefs.GetString(locationFileName, string.Empty));
        // Remove serves only as a membership test; the list is local and the stored location
        // string is not changed.
        if (!names.Remove(fileName))
        {
            return false;
        }

        // Read the file into memory.
        string hashData = PlayerPrefs.GetString(fileName, string.Empty);

        // Decode the hashData string back into a usable format.
        string xmlData = XorHash.Decode(hashData);

        // Read the file and serialize it into our file's data structure.
        XmlSerializer serializer = new XmlSerializer(typeof(T));
        XmlReaderSettings readerSettings = new XmlReaderSettings();
        // A DOCTYPE in the stored data makes the reader throw an XmlException, which fails the read.
        readerSettings.DtdProcessing = DtdProcessing.Prohibit;
        readerSettings.XmlResolver = null;
        using (XmlReader reader = XmlReader.Create(new StringReader(xmlData), readerSettings))
        {
            try
            {
                fileData = (T)serializer.Deserialize(reader);
            }
            catch (InvalidOperationException)
            {
                // Deserialize wraps the parser's errors; empty or malformed data fails the read.
                return false;
            }
        }

        // If no data was contained in the file, or we couldn't serialize due to a file format error, return back fail.
        if (hashData.Length == 0 || fileData == null)
        {
            return false;
        }

        return true;
    }

    // Internal helper functions (change these for additional i/o).

    private static List<string> RetrieveNames(string locationFile)
    {
        // Every stored name ends with '\n', so the split yields a trailing empty entry. An empty
        // location string yields one empty name.
        return new List<string>(locationFile.Split('\n'));
    }

    private static string GenerateLocationFile(List<string> names)
    {
        string locationFile = string.Empty;
        foreach (string line in names)
        {
            locationFile += (line + "\n");
        }

        return locationFile;
    }

    private static string AddNameToLocationFile(string locationFile, string fileName)
    {
        List<string> names = RetrieveNames(locationFile);
        // The string is left unchanged when the name is already listed, so rewriting a file does
        // not list it twice.
        if (!names.Contains(fileName))
        {
            names.Add(fileName);
            return GenerateLocationFile(names);
        }
        else
        {
            return locationFile;
        }
    }

    private static bool IsValid(string locationFileName, string fileName)
    {
        // Both names must be non-empty.
        return (!string.IsNullOrEmpty(locationFileName) & !string.IsNullOrEmpty(fileName));
    }
}
