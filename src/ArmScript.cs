using UnityEngine;

/// <summary>
/// The thrown arm. It deals its damage on arrival and is removed.
/// </summary>
public class ArmScript : MonoBehaviour
{
    public void Damage(HP hp, float damage)
    {
        hp.DoDamageByValue(damage);
        Destroy(gameObject);
    }
}
