/*
 * Context-based steering for enemies. It samples resolution evenly spaced unit vectors and weights
 * each by how well it matches a goal. CorrectPaths then zeroes the blocked samples and appends
 * extra push or pull vectors. MoveDirection weights the samples toward a target point and returns
 * their unnormalized average. MoveInCircle weights them along a tangent around a centre and
 * returns the normalized average. Each appended vector also enlarges the divisor of that average.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// An axis-aligned box given by its centre pos and full size scale. The steering checks read only x
/// and y.
/// </summary>
[System.Serializable]
public class Obstacle
{
    public Vector3 pos;
    public Vector3 scale;
}
public class ContextBasedSteering : MonoBehaviour
{
    /// <summary>
    /// Length of the blocking raycasts, and the range within which an obstacle ahead pushes the
    /// agent away.
    /// </summary>
    [SerializeField] float eyeSightObstacles = 3;
    /// <summary>
    /// Number of sampled directions: 12 gives one every 30 degrees. It also scales the neighbour
    /// and player vectors in CorrectPaths.
    /// </summary>
    [SerializeField] int resolution = 12;
    public Obstacle[] obstacles;
    [SerializeField] LayerMask seeMask;


    void Update()
    {

    }

    
    /// <summary>
    /// Returns a new list and leaves the caller's list unchanged. A direction gets weight 0 when
    /// its ray hits seeMask within eyeSightObstacles, or when its tip startPos + direction lies
    /// strictly inside an obstacle box. A tip inside a box also adds the reversed direction.
    /// </summary>
    List<Vector2> CorrectPaths(List<Vector2> directions, Vector2 startPos, Vector2 targetPos, EnemyAI script)
    {
        List<Vector2> newDirections = new List<Vector2>();
        foreach(Vector2 direction in directions)
        {
            float distanceScalar = 1;
            RaycastHit2D hit = Physics2D.Raycast(startPos, direction, eyeSightObstacles, seeMask);
            if (hit.collider != null)
            {
                distanceScalar = .0f;
            }
            foreach(Obstacle obstacle in obstacles)
            {
                Vector2 endPos = startPos + direction;
                if(endPos.x > obstacle.pos.x - obstacle.scale.x*0.5f && endPos.x < obstacle.pos.x + obstacle.scale.x * 0.5f &&
                    endPos.y > obstacle.pos.y - obstacle.scale.y * 0.5f && endPos.y < obstacle.pos.y + obstacle.scale.y * 0.5f)
                {
                    distanceScalar = .0f;
                    newDirections.Add(direction*-1);
                    
                }
            }

            newDirections.Add(direction*distanceScalar);
        }
        directions = newDirections;
        EnemyAI[] ai = FindObjectsOfType<EnemyAI>();
        foreach(EnemyAI enemy in ai)
        {
            if(enemy != script)
            {
                // A neighbour closer than 2 units adds a push away from it of length resolution/2,
                // which is 6 with 12 samples, larger than any single weighted sample.
                if ((enemy.transform.position - script.transform.position).magnitude < 2)
                {
                    directions.Add((enemy.transform.position - script.transform.position).normalized*resolution*-0.5f);
                }
            }
            
        }
        // Within 0.5 units, the player adds an equally strong pull toward itself.
        if ((PlayerScript.Instance.transform.position - script.transform.position).magnitude < 0.5f)
        {
            directions.Add((PlayerScript.Instance.transform.position - script.transform.position).normalized*resolution*0.5f);
        }
        foreach (Obstacle obstacle in obstacles)
        {
            // Uses this object's position rather than startPos. An obstacle counts when it lies
            // within 60 degrees of the way to the target (dot above 0.5) and within
            // eyeSightObstacles.
            Vector2 obsPos = (Vector2)transform.position - (Vector2)obstacle.pos;
            if (Vector3.Dot(-obsPos.normalized, (targetPos - (Vector2)transform.position).normalized) > 0.5f && obsPos.magnitude <= eyeSightObstacles) 
            {
                // The push away grows as the obstacle nears. With eyeSightObstacles 3 and a
                // distance of 1, it has length 2 and is added as 2 × 2/3 ≈ 1.33, so the added
                // vector never exceeds length 2.
                Vector2 newObsPos = obsPos.normalized * (eyeSightObstacles - obsPos.magnitude);
                if(newObsPos.magnitude > eyeSightObstacles)
                {
                    newObsPos = newObsPos.normalized * eyeSightObstacles;
                }
                Debug.DrawLine(transform.position, transform.position + (Vector3)newObsPos * 4 / eyeSightObstacles, Color.cyan);
                directions.Add(newObsPos * 2 / eyeSightObstacles);
            }
            Debug.DrawLine(obstacle.pos + Vector3.up * obstacle.scale.y / 2, obstacle.pos - Vector3.up * obstacle.scale.y / 2);
            Debug.DrawLine(obstacle.pos + Vector3.right * obstacle.scale.x / 2, obstacle.pos - Vector3.right * obstacle.scale.x / 2);
        }

        return directions;
    }

    public Vector2 MoveInCircle(Vector3 startPos, Vector3 position, EnemyAI script, float wantedRadius = 0, bool clockwise = true)
    {
        Vector2 move = Vector2.zero;
        List<Vector2> directions = new List<Vector2>();
        
        // Angle between neighbouring samples, in radians.
        float angleInRad = (360f / resolution )*Mathf.Deg2Rad;
        for (int i = 0; i < resolution; ++i)
        {

            Vector2 finalDir = new Vector2(Mathf.Cos(i * angleInRad), Mathf.Sin(i * angleInRad));
            // The tangent is (y, -x) of the offset from startPos to the centre position, and
            // clockwise false negates it.
            Vector3 tangent = Vector3.Cross((position - startPos), Vector3.forward)* (clockwise ? 1 : -1);
            Debug.DrawLine(startPos, startPos+tangent.normalized, Color.red);
            float dot = Vector2.Dot(tangent.normalized, finalDir.normalized);
            // Weights run from −1 to 1, so samples facing away also point along the tangent. For
            // three or more even samples, the sum is resolution/2 times the unit tangent, for
            // example 6 with 12 samples.
            directions.Add(finalDir * dot);
        }
        directions = CorrectPaths(directions, startPos, position, script);
        if(wantedRadius != 0)
        {
            // Radial correction toward the point at wantedRadius from the centre on the agent's
            // side, scaled by resolution to match the tangent sum. Example: 5 units out with
            // radius 3 gives length 2 × 12 = 24 toward the centre.
            directions.Add((Vector2)((position + (startPos - position).normalized * wantedRadius - startPos) * resolution));
        }

        foreach (Vector2 direction in directions)
        {
            move += direction;
            Debug.DrawLine(startPos, (Vector2)startPos + direction);
        }
        // The count includes the vectors CorrectPaths appended. Normalizing keeps only the
        // direction.
        move /= directions.Count;
        return move.normalized;
    }

    public Vector2 MoveDirection(Vector3 startPos, Vector3 position, EnemyAI script)
    {
        Vector2 move = Vector2.zero;
        List<Vector2> directions = new List<Vector2>();

        float angle = (360f / resolution) * Mathf.Deg2Rad;
        for (int i = 0; i < resolution; ++i)
        {
            Vector2 finalDir = new Vector2(Mathf.Cos(i * angle ), Mathf.Sin(i * angle ));


            // Example: a sample 90 degrees off the target line gets weight 0.5, and one pointing
            // away gets 0.
            float dot = Vector3.Dot((position - startPos).normalized, finalDir.normalized) * .5f + .5f; //.5 and +.5 to control from 0 to 1

            RaycastHit2D hit = Physics2D.Raycast(startPos, finalDir, eyeSightObstacles, seeMask);
            if (hit.collider != null)
            {
                dot = .0f;
            }
  
            directions.Add(finalDir * dot);
        }
        directions = CorrectPaths(directions, startPos, position, script);

 


        foreach (Vector2 direction in directions)
        {
            move += direction;
            Debug.DrawLine(startPos, (Vector2)startPos + direction);
        }
        move /= directions.Count;
        Debug.DrawLine(position + Vector3.right, position - Vector3.right);
        Debug.DrawLine(position + Vector3.up, position - Vector3.up);
        // The result is not normalized: it gets shorter as samples are blocked or appended vectors
        // cancel.
        return move;
    }
    /// <summary>
    /// Draws each obstacle box in the Scene view while the object is selected.
    /// </summary>
    private void OnDrawGizmosSelected()
    {
        foreach (Obstacle obstacle in obstacles)
        {
            Gizmos.DrawWireCube(obstacle.pos, obstacle.scale);
        }
    }
}
