/*
 * Fills the screen in one SetValues call with rewards, combat stats, rank, multiplier, premium and
 * MVP flags, awards, player name, score and game mode. It then plays show or hide animations, and
 * only the hide variant takes a completion callback.
 */
using System;
using System.Collections.Generic;

internal interface IResultScreen
{
    void SetValues(ResultType resultType, uint baseReward, uint bonusReward, uint premiumReward, uint experience, uint kills, uint assists, uint deaths, uint damageDealt, uint healingDone, uint protectionDone, uint rank, float multiplier, bool isPremium, bool isMvp, List<string> awards, string playerName, uint score, GameModeType gameMode);
    bool IsActive();
    void PlayShowAnimations();
    void PlayHideAimations(Action onComplete);
    void Hide();
}
