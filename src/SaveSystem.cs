/*
 * Writes SaveData as JSON to a fixed file under Application.persistentDataPath and reads it back.
 * Load returns null when the file is missing or its JSON is rejected, and GameController then
 * keeps its defaults.
 */
using System.IO;
using UnityEngine;

public static class SaveSystem
{
    public static void Save(GameController game)
    {
        string path = Application.persistentDataPath + "/savefile.lol";

        SaveData data = new SaveData(game.currentLevel, game.currentHighScore, game.victory);

        File.WriteAllText(path, JsonUtility.ToJson(data));
    }

    public static SaveData Load()
    {
        string path = Application.persistentDataPath + "/savefile.lol";
        if (File.Exists(path))
        {
            // Fields absent from the JSON keep these zero values.
            SaveData data = new SaveData(0, 0, false);
            try
            {
                JsonUtility.FromJsonOverwrite(File.ReadAllText(path), data);
            }
            catch (System.ArgumentException)
            {
                return null;
            }
            return data;
        }
        return null;
    }
}
