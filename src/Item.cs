using UnityEngine;

public enum ItemType { Ranged, Bomb, Healing }

/// <summary>
/// An item pickup. burning is set when the player attacks while holding it.
/// </summary>
public class Item : MonoBehaviour
{
    public string _name;
    public ItemType _type;
    public float _damage;
    public float _healValue;
    public bool burning;
}
