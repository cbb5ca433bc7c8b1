using UnityEngine;

/// <summary>
/// A node of an enemy's trail of the player: where the player was seen, and how long it is kept.
/// </summary>
[System.Serializable]
public class SeenNode
{
    public Vector3 pos;
    public float lifeTime;
}
