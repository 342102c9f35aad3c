/// <summary>
/// The least memory in megabytes of each quality level, lowest first, and each level's texture
/// quality.
/// </summary>
internal sealed class LoadQualityLevelResponse
{
    public LoadQualityLevelResponse(int[] qualityLevelConfig, int[] textureData)
    {
        QualityLevelConfig = qualityLevelConfig;
        TextureData = textureData;
    }

    public int[] QualityLevelConfig { get; private set; }
    public int[] TextureData { get; private set; }
}
