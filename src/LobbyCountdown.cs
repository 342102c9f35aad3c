/*
 * Drives the lobby game-start countdown view. When VisibilityUtility.IsStatic is false, the
 * countdown counts as done from the start and its view is hidden. Otherwise StartCountdown arms a
 * timer that Tick lowers until Finish or Dismiss closes the view and marks it done.
 */
using System;
using UnityEngine;
using Svelto.Ticker;

sealed class LobbyCountdown : ITickable {
    private LobbyGameStartView view;
    private float counter;
    private float lastTickTime;
    private bool needCounter;
    private bool hasBeenFilled;

    public Action onFilledCounter = () => { };

    public LobbyCountdown() {
        // Not static means done at once, so Tick never updates the timer.
        SetIsFilled(!VisibilityUtility.IsStatic());
    }

    private void SetIsFilled(bool isFilled)
    {
        hasBeenFilled = isFilled;
    }

    public bool IsDone()
    {
        return hasBeenFilled;
    }

    public void SetView(LobbyGameStartView gameStartView)
    {
        view = gameStartView;
        gameStartView.gameObject.SetActive(VisibilityUtility.IsStatic());
    }

    /// <summary>
    /// Ignores the ticker's delta and measures real time since the last tick. For example, a
    /// counter of 5 with 0.5 s elapsed shows 4.5. The counter clamps at 0 but does not finish
    /// itself.
    /// </summary>
    public void Tick(float delta) {
        if (view != null && needCounter && !IsDone()) {
            float deltaTime = Time.realtimeSinceStartup - lastTickTime;
            counter -= deltaTime;
            counter = Mathf.Max(counter, 0f);
            view.SetTimer(counter);
            lastTickTime = Time.realtimeSinceStartup;
        }
    }

    /// <summary>
    /// Runs the callback, then swaps in a no-op, so subscribers run only once per Finish.
    /// </summary>
    public void Finish() {
        if (view != null)
            view.Close();
        SetIsFilled(true);
        onFilledCounter();
        onFilledCounter = delegate { };
    }

    /// <summary>
    /// Closes and marks done without running the filled callback.
    /// </summary>
    public void Dismiss() {
        if (view != null)
            view.Close();
        SetIsFilled(true);
    }

    public void StartCountdown(float seconds) {
        counter = seconds;
        needCounter = true;
        lastTickTime = Time.realtimeSinceStartup;
    }
}
