/// <summary>
/// A projectile hit a cube: the id of the machine that was hit and the cube's grid position.
/// </summary>
sealed class OnGrenadeProjectileImpacted
{
    public int playerId;
    public Byte3 cubePosition;

    public OnGrenadeProjectileImpacted(int playerId, Byte3 cubePosition)
    {
        this.playerId = playerId;
        this.cubePosition = cubePosition;
    }
}
