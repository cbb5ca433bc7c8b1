/*
 * Inspector-editable entry holding an item object, a needntPrime flag and a chance.
 */
using UnityEngine;

[System.Serializable]
public class ItemSpawn
{
    public GameObject item;
    [Header("Bomber")]
    public bool needntPrime = false;
    public float chance = 1;
}
