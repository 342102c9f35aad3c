/// <summary>
/// Groups cube types into five categories, with None first as the enum's default value.
/// </summary>
public enum CubeCategory
{
    None,
    Chassis,
    Driving,
    Special,
    Hardware,
    Cosmetic
}
