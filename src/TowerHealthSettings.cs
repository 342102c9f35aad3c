/// <summary>
/// The health a fusion tower's cubes spawn with: base health and its max and neutral scales.
/// </summary>
internal sealed class TowerHealthSettings
{
    public int baseHealth;
    public float maxHealthScale;
    public float neutralHealthScale;
}
