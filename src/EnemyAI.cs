/*
 * Runs one enemy's behaviour. Update chooses a state (Idle, Hunt, Stalk or Attack) for the enemy's
 * type, based on whether it is aware of the player and how far away the player is. FixedUpdate
 * turns that state into velocity through a ContextBasedSteering object found in the scene.
 * Awareness means a clear ray to the player or to any node of lastSeen, a trail of recent player
 * positions that Update appends to, ages and prunes. Regular enemies circle the player at a
 * pulsing radius, Bombers wind up and explode, and the Boss strikes on a cooldown and then backs
 * off. Death rolls an item drop table and destroys the object.
 */
using System.Collections.Generic;
using UnityEngine;

public class EnemyAI : MonoBehaviour
{
    public enum EnemyStates { Idle, Hunt, Stalk, Attack }
    public enum EnemyType{ Regular, Bomber, Boss }
    [Header("Enemy Stats")]
    [SerializeField] public EnemyStates state;
    [SerializeField] public EnemyType type;
    [SerializeField] float moveSpeed = 5;
    [SerializeField] float attackRange;
    /// <summary>
    /// x and y bound the random attack delay, drawn in Start and again after each Regular enemy
    /// starts an attack.
    /// </summary>
    [SerializeField] Vector2 minmax_r_atkTimes;
    /// <summary>
    /// x and y bound the random time between orbit direction flips while a Regular enemy is
    /// stalking.
    /// </summary>
    [SerializeField] Vector2 minmax_r_clockwiseTimes;
    float atkDelay;
    /// <summary>
    /// Public so other EnemyAI instances can restart it. An attack starts once Time.time minus this
    /// exceeds atkDelay.
    /// </summary>
    public float atkTimer;
    float clocDelay;
    float clocTimer;
    /// <summary>
    /// Probability, tested per other enemy with Random.Range(0, 1f) &lt;= this, that the enemy's
    /// attack timer is restarted when this enemy begins an attack.
    /// </summary>
    [SerializeField] float atkResetChance = 0.5f;
    [SerializeField] float attackDamage;
    /// <summary>
    /// Set in Update whenever the state is Attack, and cleared only in Start. OnDeathEnemy reads it
    /// to filter drops marked needntPrime.
    /// </summary>
    [SerializeField] bool bombPrimed;
    [SerializeField] float bombAttackRadius;
    [SerializeField] float bombExplodeRadius;
    [Header("PathFinding")]
    [SerializeField] float seeDistance;
    /// <summary>
    /// The orbit radius R used throughout is |x + y| / 2 + radiusOffset. For example, x = 3, y = 5
    /// and offset 0 give R = 4. y + radiusOffset is also the distance beyond which a Regular
    /// attacker gives up.
    /// </summary>
    [SerializeField] Vector2 minmax_circle;
    /// <summary>
    /// Caps how many trail nodes are kept; the trail stops growing at this count until nodes are
    /// removed.
    /// </summary>
    [SerializeField] int plyTrailLength;
    /// <summary>
    /// Starting life of a node in seconds, counted down by Time.deltaTime in Update.
    /// </summary>
    [SerializeField] int plyTrailLifetime;
    [SerializeField] bool clockwise;
    [SerializeField] public List<SeenNode> lastSeen = new List<SeenNode>();
    Vector3 followPos;
    /// <summary>
    /// x and y are the minimum and maximum of radiusOffset, and z is the angular frequency of the
    /// sine that swings between them.
    /// </summary>
    [SerializeField] Vector3 minmaxfreq_radiusOffset;
    float radiusOffset;
    /// <summary>
    /// Random whole-number phase from 0 to 199, because the int overload of Random.Range excludes
    /// the upper bound. It puts each enemy's radius pulse out of step with the others.
    /// </summary>
    float timOffset_radiusOffset;
    [SerializeField] float bombExplodeDelay = 4;
    /// <summary>
    /// Seconds the boss stays in Stalk after a strike before the Boss branch forces it back into
    /// Attack.
    /// </summary>
    [SerializeField] float bossTimeout;
    float bossTimeoutTimer;
    /// <summary>
    /// Restarted every frame a Bomber is not in Attack, so it measures how long Attack has been
    /// held without a break.
    /// </summary>
    [SerializeField] float bombAttackTimer;
    /// <summary>
    /// Makes OnDeathEnemy run its drops and Destroy only once.
    /// </summary>
    bool dead;
    [Header("Misc")]
    [SerializeField] ItemSpawn[] items;
    [SerializeField] PlayerScript player;
    [SerializeField] LayerMask _seeMask;
    [SerializeField] GameObject explosionPrefab;
    [SerializeField] GameObject[] bombFuseFire;
    [Header("Audio")]
    [SerializeField] AudioClip explode;
    [SerializeField] AudioClip bombFuse;
    [SerializeField] AudioClip[] windup;
    float windupSoundTimer;
    [Header("Animation")]
    [SerializeField] Animator ar;
    void Start()
    {
        // Starts in Hunt, not Idle. Both timers start now with freshly drawn delays.
        state = EnemyStates.Hunt;
        player = PlayerScript.Instance;
        // followPos starts at the enemy's own position, so the first Lerp in FixedUpdate eases out
        // from here.
        followPos = transform.position;
        atkTimer = Time.time;
        atkDelay = Random.Range(minmax_r_atkTimes.x, minmax_r_atkTimes.y);
        clocTimer = Time.time;
        clocDelay = Random.Range(minmax_r_clockwiseTimes.x, minmax_r_clockwiseTimes.y);
        bombPrimed = false;
        // Int overload, so the phase is a whole number.
        timOffset_radiusOffset = Random.Range(0, 200);
    }
    /// <summary>
    /// Calls Play only when layer 0 is not already in the named state, so calling this every frame
    /// does not restart the clip. It does nothing without an Animator.
    /// </summary>
    void PlayAnimationState(string state)
    {
        if (ar != null)
        {
            if (!ar.GetCurrentAnimatorStateInfo(0).IsName(state))
            {
                ar.Play(state);
            }
        }
    }
    void Update()
    {   
        Rigidbody2D rb = GetComponent<Rigidbody2D>();
        if(player == null) 
        {
            player = PlayerScript.Instance;
        }
        // The sine is mapped from [-1, 1] to [0, 1] and then used to lerp between x and y. For
        // example, x = -0.5, y = 0.5 and sine 0 give t = 0.5 and an offset of 0.
        radiusOffset = Mathf.Lerp(minmaxfreq_radiusOffset.x, minmaxfreq_radiusOffset.y, (Mathf.Sin(Time.time * minmaxfreq_radiusOffset.z + timOffset_radiusOffset) +1)/2f);
        // The length of dir is the enemy-to-player distance used by every range check below.
        Vector3 dir = player.transform.position - transform.position;

        // Animation priority: moving faster than 0.1 beats unaware, which beats idle.
        if (rb.velocity.magnitude > 0.1f)
        {
            PlayAnimationState("move");
        }
        else if (!HasAwareness())
        {
            PlayAnimationState("notSee");
        }
        else
        {
            PlayAnimationState("idle");
        }

        if(ar != null)
        {
            // A zero velocity normalizes to zero, so X and Y read 0 while standing still.
            ar.SetFloat("X", rb.velocity.normalized.x);
            ar.SetFloat("Y", rb.velocity.normalized.y);
        }

        #region[EnemyFSM]
        ////ENEMY FSM::
        ////REGULAR:
        if (type == EnemyType.Regular)
        {
            if (HasAwareness())
            {
                if (state == EnemyStates.Idle) 
                {
                    state = EnemyStates.Hunt;
                }

                if (state != EnemyStates.Attack)
                {
                    if (state == EnemyStates.Hunt)
                    {
                        // From Hunt, the enemy switches to Stalk once distance - R < 0.25R, that
                        // is, distance < 1.25R. With R = 4 that is within 5 units. clocTimer
                        // restarts so the first direction flip waits a full clocDelay.
                        if (dir.magnitude - ((Mathf.Abs(minmax_circle.x + minmax_circle.y) / 2) + radiusOffset) < ((Mathf.Abs(minmax_circle.x + minmax_circle.y) / 2) + radiusOffset) * 0.25f)
                        {
                            state = EnemyStates.Stalk;
                            clocTimer = Time.time;
                        }
                    }
                    else if (dir.magnitude - ((Mathf.Abs(minmax_circle.x + minmax_circle.y) / 2) + radiusOffset) < (Mathf.Abs(minmax_circle.x + minmax_circle.y) / 2) + radiusOffset)
                    {
                        // From Stalk, the enemy stays in Stalk while distance - R < R, that is,
                        // distance < 2R (under 8 for R = 4), and otherwise drops back to Hunt. A
                        // distance between 1.25R and 2R therefore keeps whichever state is
                        // current.
                        state = EnemyStates.Stalk;
                    }
                    else
                    {
                        state = EnemyStates.Hunt;
                    }
                }
            }
            else
            {
                // Losing awareness resets any state to Idle, including Attack.
                state = EnemyStates.Idle;
            }

            if(state == EnemyStates.Stalk)
            {
                // Crossing the direction to the player with forward gives a perpendicular vector
                // in the XY plane. The sign picks the orbit direction.
                Vector3 tangent = Vector3.Cross(player.transform.position - transform.position, Vector3.forward) * (clockwise ? 1 : -1);
                // A 1-unit probe along the orbit direction. If it hits anything on _seeMask, the
                // direction reverses.
                RaycastHit2D rh = Physics2D.Raycast(transform.position, tangent.normalized, 1, _seeMask);
                if (rh.collider != null)
                {
                    clockwise = !clockwise;
                }
                if (Time.time - atkTimer > atkDelay)
                {
                    // Scans every EnemyAI in the scene, of any type. Each other enemy, with
                    // probability atkResetChance, has its attack delay restarted from now.
                    foreach (EnemyAI e in FindObjectsOfType<EnemyAI>())
                    {
                        if (Random.Range(0, 1f) <= atkResetChance && e != this)
                        {
                            e.atkTimer = Time.time;
                        }
                    }
                    state = EnemyStates.Attack;
                    // A new delay is drawn for the next attack. Bombers never reach this branch,
                    // so their atkDelay stays the value drawn in Start.
                    atkDelay = Random.Range(minmax_r_atkTimes.x, minmax_r_atkTimes.y);
                    atkTimer = Time.time;
                }
                
                // Reverses the orbit at random intervals, independently of the obstacle probe.
                if(Time.time - clocTimer > clocDelay)
                {
                    clockwise = !clockwise;
                    clocDelay = Random.Range(minmax_r_clockwiseTimes.x, minmax_r_clockwiseTimes.y);
                    clocTimer = Time.time;
                }
            }
            if(state == EnemyStates.Hunt)
            {
                // Hunt holds the timer at now, so the attack delay counts only uninterrupted time
                // spent out of Hunt.
                atkTimer = Time.time;
            }
        }


        ////BOMBER
        if(type == EnemyType.Bomber)
        {
            if (HasAwareness())
            {
                if (state == EnemyStates.Idle) 
                {
                    state = EnemyStates.Hunt;
                }

                if (state == EnemyStates.Hunt)
                {
                    // A Bomber enters Stalk within bombAttackRadius and starts its windup timer.
                    if (dir.magnitude < bombAttackRadius)
                    {
                        state = EnemyStates.Stalk;
                        atkTimer = Time.time;
                    }
                }

                if(state == EnemyStates.Stalk)
                {
                    // Plays the windup sound at most once per second while stalking.
                    if(Time.time - windupSoundTimer > 1f)
                    {
                        AudioManager.Instance.PlaySFXOnce(windup);
                        windupSoundTimer = Time.time;
                    }
                    // After atkDelay the fuse is lit. A Bomber leaves Attack only by losing
                    // awareness or by exploding.
                    if (Time.time - atkTimer > atkDelay)
                    {
                        AudioManager.Instance.PlaySFXOnce(bombFuse);
                        state = EnemyStates.Attack;
                    }
                }
            }
            else
            {
                state = EnemyStates.Idle;
            }
        }


        ////BOSS
        if(type == EnemyType.Boss)
        {
            if (HasAwareness())
            {
                if (state == EnemyStates.Idle) 
                {
                    state = EnemyStates.Hunt;
                }
                // The boss goes straight to Attack whenever it is aware; the Hunt set just before
                // is always overwritten. After a strike it stalks until bossTimeout has passed.
                if (state != EnemyStates.Stalk || Time.time - bossTimeoutTimer > bossTimeout) state = EnemyStates.Attack;
            }
            else
            {
                state = EnemyStates.Idle;
            }
        }
        #endregion
        if (type == EnemyType.Bomber)
        {
            if(state != EnemyStates.Attack)
            {
                // Holding the timer at now outside Attack means leaving Attack restarts the fuse
                // from zero.
                bombAttackTimer = Time.time;
            }
            // Explodes wherever it is after bombExplodeDelay seconds of continuous Attack (4 by
            // default), even if the player is out of range.
            if(Time.time - bombAttackTimer > bombExplodeDelay)
            {
                AttackPlayer();
            }
        }
        if (state == EnemyStates.Attack)
        {
            if(dir.magnitude < attackRange)
            {
                if (type == EnemyType.Boss)
                {
                    // The boss strikes only when atkDelay has passed since its last strike; its
                    // atkTimer is set only in Start and here. After a strike it stalks and starts
                    // the timeout.
                    if(Time.time - atkTimer > atkDelay)
                    {
                        AttackPlayer();
                        atkTimer = Time.time;
                        state = EnemyStates.Stalk;
                        bossTimeoutTimer = Time.time;
                    }
                    
                }
                else
                {
                    // Regular enemies and Bombers strike as soon as they are in range and then
                    // return to Hunt. For a Bomber the strike is its explosion.
                    atkTimer = Time.time;
                    AttackPlayer();
                    state = EnemyStates.Hunt;
                }

            }
            if(type == EnemyType.Regular)
            {
                // Leash: a Regular attacker farther than y + radiusOffset goes back to Hunt and
                // restarts its attack timer.
                if(dir.magnitude > minmax_circle.y + radiusOffset)
                {
                    state = EnemyStates.Hunt;
                    atkTimer = Time.time;
                }
            }
            // Set for every type that reaches Attack, whether or not a strike happened.
            bombPrimed = true;
        }

        if (type == EnemyType.Bomber) 
        {
            // The fuse fire objects are shown exactly while the Bomber is in Attack.
            bool active = state == EnemyStates.Attack;
            foreach (GameObject go in bombFuseFire)
            {
                go.SetActive(active);
            }
        }

        #region[trail]
        ////MEMORY TRAIL:
        if (lastSeen.Count < plyTrailLength)
        {
            // A new node is added only when the player is more than 1 unit from the newest node.
            // For example, a move of 0.8 adds nothing and a move of 1.2 adds a node.
            if (lastSeen.Count >= 1)
            {
                Vector3 fromLastNode = player.transform.position - lastSeen[lastSeen.Count - 1].pos;
                if (fromLastNode.magnitude > 1)
                {
                    lastSeen.Add(new SeenNode() { pos = player.transform.position, lifeTime = plyTrailLifetime });
                }
            }
            else
            {
                // An empty trail is seeded with the player's current position. If plyTrailLength
                // is 0, the outer check never passes and no node is ever added.
                lastSeen = new List<SeenNode>()
                {
                    new SeenNode(){pos= player.transform.position,lifeTime= plyTrailLifetime}
                };
            }
        }

        // Ages every node and draws a yellow cross at each one in the Scene view.
        foreach (SeenNode sn in lastSeen)
        {
            sn.lifeTime -= Time.deltaTime;
            Debug.DrawLine(sn.pos - Vector3.up, sn.pos + Vector3.up, Color.yellow);
            Debug.DrawLine(sn.pos - Vector3.right, sn.pos + Vector3.right, Color.yellow);
        }


        // Removes at most one node per frame: the first that has expired or that the enemy has
        // come within 1 unit of. The break is required because changing a List during foreach
        // makes the next iteration throw.
        foreach (SeenNode sn in lastSeen)
        {
            if(sn.lifeTime > 0)
            {
                Vector3 toNode = sn.pos - transform.position;
                if(toNode.magnitude >= 1)
                {
                    continue;
                }
            }
            lastSeen.Remove(sn);
            break;
        }
        #endregion
        // Health is polled every frame, and reaching zero or less triggers the death path.
        if (GetComponent<HP>()._hitpoints <= 0)
        {
            OnDeathEnemy();
        }
    }

    void FixedUpdate()
    {
        Rigidbody2D rb = GetComponent<Rigidbody2D>();
        #region[moving]
        ////MOVEMENT::
        ////REGULAR:
        
        if (state == EnemyStates.Hunt)
        {
            // followPos eases toward GetPoint: the player if visible, otherwise the nearest
            // visible trail node, otherwise the world origin. Inside FixedUpdate, Time.deltaTime
            // equals fixedDeltaTime, so 10 * 0.02 moves followPos 20% of the way per step.
            followPos = Vector3.Lerp(followPos, GetPoint(), 10 * Time.deltaTime);
            if (type == EnemyType.Regular)
            {
                Vector3 pos = GetPoint();

                if(CanSeePlayer())
                {
                    // A Regular enemy that can see the player aims for the point at radius R on
                    // its own side of the player, and lerps followPos a second time toward it.
                    pos = player.transform.position + (transform.position - player.transform.position).normalized * ((Mathf.Abs(minmax_circle.x + minmax_circle.y) / 2) + radiusOffset);
                }

                followPos = Vector3.Lerp(followPos, pos, 10 * Time.deltaTime);
            }
            // Velocity is added to, not set. The normalized steering direction times moveSpeed *
            // fixedDeltaTime acts as an acceleration each physics step.
            rb.velocity += FindObjectOfType<ContextBasedSteering>().MoveDirection(transform.position, followPos,this).normalized * moveSpeed * Time.fixedDeltaTime;

        }
        if(state == EnemyStates.Attack)
        {
            ////BOMBER
            if(type == EnemyType.Bomber)
            {
                followPos = Vector3.Lerp(followPos, GetPoint(), 10 * Time.deltaTime);
                // A Bomber in Attack accelerates at twice the normal rate toward its target.
                rb.velocity += FindObjectOfType<ContextBasedSteering>().MoveDirection(transform.position, followPos, this).normalized * moveSpeed * Time.fixedDeltaTime * 2;
            }
            else
            {
                followPos = Vector3.Lerp(followPos, GetPoint(), 10 * Time.deltaTime);
                rb.velocity += FindObjectOfType<ContextBasedSteering>().MoveDirection(transform.position, followPos, this).normalized * moveSpeed * Time.fixedDeltaTime;
            }
        }
        if(state == EnemyStates.Stalk)
        {
            if(type == EnemyType.Regular)
            {
                // A Regular enemy in Stalk orbits the player at radius R in the current clockwise
                // direction.
                rb.velocity += FindObjectOfType<ContextBasedSteering>().MoveInCircle(transform.position, player.transform.position, this, (Mathf.Abs(minmax_circle.x + minmax_circle.y) / 2) + radiusOffset, clockwise).normalized * moveSpeed * Time.fixedDeltaTime;
            }
            else if(type == EnemyType.Boss)
            {
                // The boss backs off to the point 2 units from the player on its own side. This
                // adds the steering vector without normalizing or scaling it.
                rb.velocity += FindObjectOfType<ContextBasedSteering>().MoveDirection(transform.position, player.transform.position + (transform.position- player.transform.position).normalized * 2,this);
                // The boss stops dead once its distance is within 0.3 of 2 units, that is, between
                // 1.7 and 2.3.
                if (Mathf.Abs((transform.position - player.transform.position).magnitude - 2) < 0.3f)
                {
                    rb.velocity = Vector2.zero;
                }
            }
            else
            {
                // A Bomber stands still during its Stalk windup.
                rb.velocity = Vector2.zero;
            }
           
        }
        #endregion


    }

    /// <summary>
    /// Returns true when the player is in sight or any trail node is in sight. The nearest-node
    /// search only has to find some node for the result to be true.
    /// </summary>
    bool HasAwareness()
    {
        bool b = CanSeePlayer();

        
        Debug.DrawLine(transform.position, GetPoint(), b ? Color.green : Color.yellow);
        List<SeenNode> seenNodes = new List<SeenNode>();
        foreach(SeenNode sn in lastSeen)
        {
            // The ray length is the smaller of seeDistance and the distance to the node. A node
            // farther than seeDistance therefore counts as seen when the first seeDistance units
            // are clear.
            RaycastHit2D r = Physics2D.Raycast(transform.position, (sn.pos - transform.position).normalized, Mathf.Clamp(seeDistance, 0, (sn.pos - transform.position).magnitude), _seeMask);
            if(r.collider == null)
            {
                seenNodes.Add(sn);
            }
        }

        // Starting at 999 means nodes 999 or more units away are never chosen.
        float bestMag = 999;
        SeenNode bestNode = null;
        foreach(SeenNode sn in seenNodes)
        {
            if((sn.pos - transform.position).magnitude < bestMag)
            {
                bestNode = sn;
                bestMag = (sn.pos - transform.position).magnitude;
            }
        }
        if(bestNode != null)
        {
            b = true;
        }
        return b; 
    }

    /// <summary>
    /// When nothing is in sight, GetTrailPoint's Vector2.zero becomes the world origin with z 0.
    /// </summary>
    Vector3 GetPoint()
    {
        Vector3 v = Vector3.zero;
        if (CanSeePlayer())
        {
            v = player.transform.position;
        }
        else
        {
            v = GetTrailPoint();
        }
        return v;
    }


    bool CanSeePlayer()
    {
        // Same clamping as for trail nodes: a player beyond seeDistance counts as visible when the
        // first seeDistance units are clear of _seeMask.
        RaycastHit2D r = Physics2D.Raycast(transform.position, (player.transform.position - transform.position).normalized, Mathf.Clamp(seeDistance,0, (player.transform.position - transform.position).magnitude), _seeMask);
        return (r.collider == null);
    }

    /// <summary>
    /// Returns the nearest trail node with a clear ray from the enemy, or Vector2.zero when none is
    /// clear, and prints the chosen position.
    /// </summary>
    Vector2 GetTrailPoint()
    {
        Vector2 v = Vector2.zero;
        List<SeenNode> seenNodes = new List<SeenNode>();
        foreach (SeenNode sn in lastSeen)
        {
            RaycastHit2D r = Physics2D.Raycast(transform.position, (sn.pos - transform.position).normalized, Mathf.Clamp(seeDistance, 0, (sn.pos - transform.position).magnitude), _seeMask);
            if (r.collider == null)
            {
                seenNodes.Add(sn);
            }
        }

        float bestMag = 999;
        SeenNode bestNode = null;
        foreach (SeenNode sn in seenNodes)
        {
            if ((sn.pos - transform.position).magnitude < bestMag)
            {
                bestNode = sn;
                bestMag = (sn.pos - transform.position).magnitude;
            }
        }
        if (bestNode != null)
        {
            v = bestNode.pos;
            print(bestNode.pos);
            print("++");
        }
        return v;
    }


    /// <summary>
    /// A Bomber explodes; any other type deals attackDamage straight to the player's HP.
    /// </summary>
    void AttackPlayer()
    {
        HP hp = player.gameObject.GetComponent<HP>();
        if (type == EnemyType.Bomber)
        {
            Explode();
        }
        else
        {
            hp.DoDamageByValue(attackDamage);
        }

    }

    void Explode()
    {
        // No layer mask is given, so every collider in bombExplodeRadius is hit, including the
        // Bomber's own and other enemies' colliders. An object with several colliders takes damage
        // once per collider.
        Collider2D[] c2ds = Physics2D.OverlapCircleAll(transform.position, bombExplodeRadius);
        AudioManager.Instance.PlaySFXOnce(explode);
        print("EXPLODE");
        foreach (Collider2D c2d in c2ds)
        {
            HP hp;
            c2d.gameObject.TryGetComponent<HP>(out hp);
            if (hp != null)
            {
                hp.DoDamageByValue(attackDamage);
            }
        }
        Instantiate(explosionPrefab, transform.position, new Quaternion());
        // Exploding always ends in the Bomber's own death and drops.
        OnDeathEnemy();
    }

    void OnDeathEnemy()
    {
        // A Bomber's own blast can bring its HP to zero, so Update calls this again in that frame.
        if (dead) return;
        dead = true;
        foreach(ItemSpawn i in items)
        {
            // Entries with needntPrime drop only if the enemy never reached Attack; all other
            // entries are always eligible.
            if (i.needntPrime ? !bombPrimed : true)
            {
                // Each eligible entry rolls on its own. For example, chance 0.3 drops when the
                // roll is at most 0.3, and chance 1 always drops.
                if(Random.Range(0,1f) <= i.chance || i.chance == 1)
                {
                    Instantiate(i.item, transform.position, new Quaternion());
                }
            }
           
        }
        // Destroy takes effect at the end of the frame, so the rest of the current Update still
        // runs.
        Destroy(gameObject);
    }

    private void OnDrawGizmosSelected()
    {
        if(state == EnemyStates.Stalk)
        {
            // While stalking, the Scene view shows the inner and outer radii around the player,
            // both shifted by the current radiusOffset.
            Gizmos.DrawWireSphere(player.transform.position, minmax_circle.x + radiusOffset);
            Gizmos.DrawWireSphere(player.transform.position, minmax_circle.y + radiusOffset);
        }
    }
}
