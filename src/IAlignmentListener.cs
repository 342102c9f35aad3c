/*
 * Component with paired started and ended calls for the alignment rectifier.
 */
using Svelto.ES.Legacy;

internal interface IAlignmentListener : IComponent
{
    void AlignmentRectifierStarted();
    void AlignmentRectifierEnded();
}
