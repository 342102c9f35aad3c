using UnityEngine;

/// <summary>
/// The local player's health bar: its fill is the health left over the maximum health.
/// </summary>
public sealed class PlayerDamageAnimationView : MonoBehaviour
{
    public UISprite healthBar;

    int _maxHealth;

    public void InitHealth(int health, int maxHealth)
    {
        _maxHealth = maxHealth;
        UpdateBar(health);
    }

    public void UpdateBar(int health)
    {
        healthBar.fillAmount = (float)health / _maxHealth;
    }
}
