using UnityEngine;

/// <summary>
/// Hitpoints. Healing is capped at the hitpoints the object started with.
/// </summary>
public class HP : MonoBehaviour
{
    public float _hitpoints;
    float maxHitpoints;

    private void Awake()
    {
        maxHitpoints = _hitpoints;
    }

    public void DoDamageByValue(float damage)
    {
        _hitpoints -= damage;
    }

    public void HealByValue(float heal)
    {
        _hitpoints = Mathf.Min(_hitpoints + heal, maxHitpoints);
    }
}
