/*
 * Saves the game state by wrapping the four static state instances in one SaveFile and writing it
 * as JSON. The serializer options replace the properties of this assembly's object types with all
 * their instance fields. Load reads that file back and puts each object it reads in place of the
 * matching static instance, so saveAll must have written the file first, which checkFirstGame
 * tests for.
 */
using System.IO;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;
using UnityEngine;

/// <summary>
/// Saves InsCommon, InsNonGameData, InsCommonAchievement and InsTapjoyData to one file under
/// Application.persistentDataPath and loads them back. A scene component: Awake sets InsSaveLoad.
/// </summary>
public class SaveAndLoadData : MonoBehaviour
{
    public static SaveAndLoadData InsSaveLoad;

    class SaveFile
    {
        public InsCommon Common;
        public InsNonGameData NonGameData;
        public InsCommonAchievement Achievement;
        public InsTapjoyData Tapjoy;
    }

    // The game's classes are written as their fields, private ones included, and not their properties.
    static readonly JsonSerializerOptions Options = new JsonSerializerOptions
    {
        TypeInfoResolver = new DefaultJsonTypeInfoResolver { Modifiers = { FieldsOnly } }
    };

    /// <summary>
    /// The resolver runs this once for each type it meets. Arrays, lists, dictionaries, primitives
    /// and types from other assemblies keep their default contract, so InsTapjoyData's bool[] and
    /// bool[][] fields still serialize as JSON arrays.
    /// </summary>
    static void FieldsOnly(JsonTypeInfo info)
    {
        if (info.Kind != JsonTypeInfoKind.Object || info.Type.Assembly != typeof(SaveAndLoadData).Assembly) return;
        info.Properties.Clear();
        // GetFields with these flags does not return private fields declared in base classes. Each
        // JSON name is the field's name, so a renamed field is not found in an older save.
        foreach (FieldInfo field in info.Type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
        {
            JsonPropertyInfo property = info.CreateJsonPropertyInfo(field.FieldType, field.Name);
            property.Get = field.GetValue;
            property.Set = field.SetValue;
            info.Properties.Add(property);
        }
    }

    public static string SavePath { get { return Path.Combine(Application.persistentDataPath, "SaveData.json"); } }

    void Awake()
    {
        InsSaveLoad = this;
        DontDestroyOnLoad(gameObject);
    }

    public static bool checkFirstGame()
    {
        return !File.Exists(SavePath);
    }

    public void saveAll()
    {
        SaveFile file = new SaveFile { Common = InsCommon.Ins, NonGameData = InsNonGameData.Ins, Achievement = InsCommonAchievement.Ins, Tapjoy = InsTapjoyData.Ins };
        File.WriteAllText(SavePath, JsonSerializer.Serialize(file, Options));
    }

    public void Load()
    {
        // Deserialize builds each object with its parameterless constructor and then sets the
        // saved fields, so a field that is missing from the file keeps the value its constructor
        // gave it.
        SaveFile file = JsonSerializer.Deserialize<SaveFile>(File.ReadAllText(SavePath), Options);
        InsCommon.Ins = file.Common;
        InsNonGameData.Ins = file.NonGameData;
        InsCommonAchievement.Ins = file.Achievement;
        InsTapjoyData.Ins = file.Tapjoy;
    }
}
