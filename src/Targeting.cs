using UnityEngine;

/// <summary>
/// Each frame the target is the nearest enemy within range, or null.
/// </summary>
public class Targeting : MonoBehaviour
{
    public EnemyAI target;
    [SerializeField] float range;

    void Update()
    {
        target = null;
        float bmag = range;
        foreach (EnemyAI enemy in FindObjectsOfType<EnemyAI>())
        {
            float mag = (enemy.transform.position - transform.position).magnitude;
            if (mag <= bmag)
            {
                target = enemy;
                bmag = mag;
            }
        }
    }
}
