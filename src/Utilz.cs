using System.IO;
using System.Xml.Serialization;
using UnityEngine;

// The saved progress that every scene shares, kept as XML.
public class Utilz {
    // An index into Game_Controller.Levels.
    public int CurrentLevel;
    public int totalLvlUnlocked = 1;
    public bool isCurrLevelCleared;
    public bool isFromNext;

    static Utilz loaded;
    static string FilePath => Path.Combine(Application.persistentDataPath, "Utilz.xml");

    // Read from the file on first use; set null, it is read again.
    public static Utilz ins {
        get {
            if (loaded == null) {
                loaded = new Utilz();
                if (File.Exists(FilePath)) {
                    using (var file = File.OpenRead(FilePath)) {
                        loaded = (Utilz)new XmlSerializer(typeof(Utilz)).Deserialize(file);
                    }
                }
            }
            return loaded;
        }
        set { loaded = value; }
    }

    public static void SerializeObject(Utilz progress) {
        Directory.CreateDirectory(Application.persistentDataPath);
        using (var file = File.Create(FilePath)) {
            new XmlSerializer(typeof(Utilz)).Serialize(file, progress);
        }
    }
}
