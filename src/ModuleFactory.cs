sealed class ModuleFactory
{
}
