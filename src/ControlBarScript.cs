/*
 * Rotates arrowPivot about z by Lerp between minmax_degrees.x and y at sanity. For example, -90
 * and 90 with sanity 0.25 give -45 degrees.
 */
using UnityEngine;

public class ControlBarScript : MonoBehaviour
{
    [Range(0, 1)]
    public float sanity;
    [SerializeField] Vector2 minmax_degrees;
    [SerializeField] GameObject arrowPivot;

    
    void Update()
    {
        arrowPivot.transform.rotation = Quaternion.AngleAxis(Mathf.Lerp(minmax_degrees.x, minmax_degrees.y, sanity), Vector3.forward);
    }
}
