/*
 * Spawns firePrefab every delay seconds at a random point within radius of this object. The timer
 * starts at 0, so the first spawn comes as soon as Time.time exceeds delay.
 */
using UnityEngine;

public class SpawnFireAround : MonoBehaviour
{
    float timer;
    [SerializeField] float delay;
    [SerializeField] float radius;
    [SerializeField] GameObject firePrefab;
    void Update()
    {
        if(Time.time - timer > delay)
        {
            Instantiate(firePrefab, (Vector2)transform.position + Random.insideUnitCircle * radius, new Quaternion()); 
            timer = Time.time;
        }
    }
}
