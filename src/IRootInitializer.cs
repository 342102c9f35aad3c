/*
 * Initializes an implementer with an integer id and a Svelto UnityEnginesRoot.
 */
using Svelto.ES;

internal interface IRootInitializer
{
    void Initialize(int id, UnityEnginesRoot enginesRoot);
}
