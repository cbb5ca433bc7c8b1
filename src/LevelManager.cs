using UnityEngine;

/// <summary>
/// Stands at the player's spawn point. Revive heals the player to full and moves it back here.
/// </summary>
public class LevelManager : MonoBehaviour
{
    public static LevelManager Instance;

    private void Awake()
    {
        Instance = this;
    }

    public void Revive()
    {
        // Healing is capped at full hitpoints, so any heal large enough restores them all.
        PlayerScript.Instance.GetComponent<HP>().HealByValue(float.PositiveInfinity);
        PlayerScript.Instance.transform.position = transform.position;
    }
}
