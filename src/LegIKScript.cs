/*
 * Animates one foot of an EnemyAI. currentPos eases toward a planted point, prevPos. Once the foot
 * is within distance of that point and delay has passed since the last step, the point is
 * re-planted at the body plus offset. A footstep plays on each re-plant unless the enemy is
 * stalking.
 */
using UnityEngine;

public class LegIKScript : MonoBehaviour
{
    Vector2 prevPos;
    [SerializeField] Vector3 offset;
    [SerializeField] Vector3 offset_tuckedIn;
    float timer;
    [SerializeField] float delay = 0.6f;
    [SerializeField] Transform currentPos;
    [SerializeField] float distance;
    [SerializeField] EnemyAI us;
    [SerializeField] AudioClip[] footstep;
    void Start()
    {
        timer = Time.time;
        prevPos = transform.position + offset;
        
    }

    void Update()
    {
        // Re-plants only when the foot has almost reached its last planted point and the step
        // interval has passed.
        if((prevPos-(Vector2)currentPos.position).magnitude < distance && Time.time - timer > delay)
        {
            if(us.state != EnemyAI.EnemyStates.Stalk)
            {
                AudioManager.Instance.PlaySFXOnce(footstep);
            }
            prevPos = transform.position + offset;
            timer = Time.time;
        }

        // The foot tucks in only after delay passes without a re-plant, which means the foot is
        // still at least distance away from prevPos.
        if (Time.time - timer > delay)
        {
            // A factor of 20 * deltaTime eases the foot quickly toward the target each frame.
            currentPos.position = Vector3.Lerp(currentPos.position, transform.position + offset_tuckedIn, 20 * Time.deltaTime);
        }
        else
        {
            currentPos.position = Vector3.Lerp(currentPos.position, prevPos, 20 * Time.deltaTime);
        }
    }

    private void OnDrawGizmosSelected()
    {
        Gizmos.DrawWireSphere(transform.position+offset, distance);
        Gizmos.DrawWireSphere(transform.position + offset_tuckedIn, 0.1f);
    }
}
