/*
 * Reports the first non-zero vertical or horizontal character input, once. The flag is static, so
 * it is shared by all instances, and ResetState leaves it set.
 */
using Svelto.ES.Legacy;

internal sealed class FirstInputListener : CharacterInputBase, IInputComponent, IComponent
{
    private static bool hasMoved;

    public void HandleCharacterInput(InputCharacterData input)
    {
        if (!hasMoved)
        {
            if (input[CharacterInputAxis.VERTICAL] != 0f || input[CharacterInputAxis.HORIZONTAL] != 0f)
            {
                FirstMoveReporter.Report();
                hasMoved = true;
            }
        }
    }

    public void ResetState()
    {
    }
}
