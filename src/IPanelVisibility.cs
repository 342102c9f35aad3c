/*
 * Component that shows, hides or sets its visibility by flag, with add/remove pairs for shown and
 * hidden callbacks.
 */
using System;
using Svelto.ES.Legacy;

internal interface IPanelVisibility : IComponent
{
    void AddShownListener(Action listener);
    void RemoveShownListener(Action listener);
    void AddHiddenListener(Action listener);
    void RemoveHiddenListener(Action listener);
    void Show();
    void Hide();
    void SetVisible(bool visible);
}
