sealed class AimAssistController
{
}
