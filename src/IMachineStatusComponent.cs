/// <summary>
/// Declares a machine's movement status as flags for grounded, slope, stuck, jumping, crouching,
/// falling, sliding and rolling, plus its grid position. SetFlags sets the first three flags in one
/// call.
/// </summary>
internal interface IMachineStatusComponent
{
    bool IsGrounded();
    bool IsOnSlope();
    bool IsStuck();
    bool IsJumping();
    bool IsCrouching();
    bool IsFalling();
    Int3 GetGridPosition();
    bool IsSliding();
    void SetSliding(bool sliding);
    bool IsRolling();
    void SetRolling(bool rolling);
    void SetFlags(bool grounded, bool onSlope, bool stuck);
}
