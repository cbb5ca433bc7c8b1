/*
 * Slides the bar horizontally with the player's HP at a fixed y of -50. 0 HP maps to minmax_xPos.x
 * and 50 HP to minmax_xPos.y, and Lerp clamps values outside that range.
 */
using UnityEngine;

public class HPBar : MonoBehaviour
{
    [SerializeField] Vector2 minmax_xPos;
    [SerializeField] RectTransform obj;
    void Update()
    {
        Vector2 v = new Vector2(Mathf.Lerp(minmax_xPos.x,minmax_xPos.y,PlayerScript.Instance.GetComponent<HP>()._hitpoints/50),-50);
        obj.anchoredPosition = v;
    }
}
