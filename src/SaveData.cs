/// <summary>
/// Serializable snapshot of saved progress: level, best score, and the victory flag stored as
/// endless.
/// </summary>
[System.Serializable]
public class SaveData
{
    public int level;
    public float highestScore;
    public bool endless;

    public SaveData(int currentLevel, float currenthighestScore, bool victory)
    {
        level = currentLevel;
        highestScore = currenthighestScore;
        endless = victory;
    }
}
