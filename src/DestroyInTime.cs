/*
 * Destroys its GameObject on the first frame more than delay seconds after Start.
 */
using UnityEngine;

public class DestroyInTime : MonoBehaviour
{
    float timer;
    [SerializeField] float delay;

    void Start()
    {
        timer = Time.time;
    }

    void Update()
    {
        if (Time.time - timer > delay)
            Destroy(gameObject);
    }
}
