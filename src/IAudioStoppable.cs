/*
 * Svelto component that exposes one parameterless StopAudio call.
 */
using Svelto.ES.Legacy;

internal interface IAudioStoppable : IComponent
{
    void StopAudio();
}
