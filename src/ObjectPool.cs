/// <summary>
/// The shield entities, pooled by prefab name.
/// </summary>
public class ObjectPool : Svelto.ObjectPool.ObjectPool<Simulation.ShieldEntity>
{
}
