using UnityEngine;

/// <summary>
/// Picks the highest quality level whose least memory this machine has (the lowest when it has
/// less than all) and keeps it with the level's texture quality in the player's preferences.
/// </summary>
internal sealed class AutoQualityChooser
{
    public void CalculateQualityLevels(int[] qualityLevelConfig, int[] textureData)
    {
        int level = 0;
        for (int i = 0; i < qualityLevelConfig.Length; i++)
            if (SystemInfo.systemMemorySize >= qualityLevelConfig[i])
                level = i;
        PlayerPrefs.SetInt("QualityLevel", level);
        PlayerPrefs.SetInt("TextureQuality", textureData[level]);
        Utility.Console.Log("Quality level " + level + ", texture quality " + textureData[level]);
    }
}
