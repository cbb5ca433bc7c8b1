/*
 * Handles the player's tail attack and item use every frame, reading the Attack and Item actions
 * from the MainControls map. An attack damages the HP component on each collider in the enemy
 * layers within tailRange, and it sets the held item's burning flag. Using an item starts a
 * coroutine chosen by the item's type and then destroys the item object. The throw coroutines move
 * spawned objects by lerping over a fixed time, either toward the Targeting component's target or
 * along aimDir. Update copies aimDir from PlayerScript.viewDir at the end of each frame. Attack
 * and item use each keep their own cooldown timestamp, compared with Time.time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;

public class CombatScript : MonoBehaviour
{
    [Header("Combat")]
    [SerializeField] float tailRange;
    [SerializeField] float mAttackDelay;
    /// <summary>
    /// Time.time of the last attack. Because it starts at 0, the first attack is allowed once
    /// Time.time passes mAttackDelay.
    /// </summary>
    float mAttackTimer = 0;
    [SerializeField] float tailDamage;
    [SerializeField] LayerMask _enemies;
    [Header("Input")]
    public Vector2 aimDir;
    [SerializeField] InputActionAsset controls;
    InputAction itemUse;
    InputAction attackButton;

    [Header("Items")]
    [SerializeField] GameObject bombPrefab;
    [SerializeField] GameObject armPrefab;
    [SerializeField] GameObject bombItemPrefab;
    [SerializeField] GameObject armItemPrefab;
    [SerializeField] float itemUseDelay;
    public float itemUseTimer = 0;

    [Header("Audio")]
    [SerializeField] AudioClip throwSFX;
    [SerializeField] AudioClip mainAttack;

    /// <summary>
    /// Set on the attack frame and cleared by the next Update that falls inside the cooldown, so
    /// with mAttackDelay longer than a frame it is true for a single frame.
    /// </summary>
    public bool isAttacking = false;

    private void Awake()
    {
        itemUse = controls.FindActionMap("MainControls").FindAction("Item");
        attackButton = controls.FindActionMap("MainControls").FindAction("Attack");
        
    }
    void Update()
    {
        ItemPickup pickup = GetComponent<ItemPickup>();
        // Retries the lookups Awake made, in case they returned null there.
        if (itemUse == null)
        {
            itemUse = controls.FindActionMap("MainControls").FindAction("Item");
        }
        if (attackButton == null)
        {
            attackButton = controls.FindActionMap("MainControls").FindAction("Attack");
        }
        // Example: with mAttackDelay 0.5 and an attack at 2.0 s, the next attack can fire only
        // once Time.time exceeds 2.5 s.
        if (Time.time - mAttackTimer > mAttackDelay)
        {
            if (attackButton.triggered && PlayerScript.Instance.canMove)
            {
                print("attaking!");
                AudioManager.Instance.PlaySFXOnce(mainAttack);
                isAttacking = true;
                Collider2D[] enemies = Physics2D.OverlapCircleAll(transform.position, tailRange, _enemies);
                foreach(Collider2D enemy in enemies)
                {
                    HP hp;
                    enemy.gameObject.TryGetComponent(out hp);
                    if (hp)
                    {
                        hp.DoDamageByValue(tailDamage);
                    }
                }

                // Attacking also lights the held item. Bomb reads this flag to start the fuses and
                // explode, instead of dropping a pickup.
                if(pickup.item != null) 
                {
                    Item item;
                    pickup.item.TryGetComponent(out item);
                    print(item);
                    if(item != null)
                        item.burning = true;
                }
                
                mAttackTimer = Time.time;
            }
                
        }
        else
        {
            isAttacking = false;
        }

        // Item use has its own cooldown, separate from attacks, and needs a held item whose
        // GameObject carries an Item component.
        if(pickup.item != null)
        {
            if (itemUse.triggered && PlayerScript.Instance.canMove && Time.time - itemUseTimer > itemUseDelay)
            {
                
                GameObject item = pickup.item;
                UseItem(item.GetComponent<Item>());
                itemUseTimer = Time.time;
            }
        }

        // Copied last, so a throw started earlier in this Update aims with the previous frame's
        // direction.
        aimDir = GetComponent<PlayerScript>().viewDir;
    }


    /// <summary>
    /// The three type checks are independent, so an item of any other type is destroyed with no
    /// effect. The coroutines run on this component, so destroying the item object does not stop
    /// them.
    /// </summary>
    private void UseItem(Item item)
    {
        if(item._type == ItemType.Ranged)
        {
            StartCoroutine(Ranged(item));
        }
        if(item._type == ItemType.Bomb)
        {
            StartCoroutine(Bomb(item));
        }
        if(item._type == ItemType.Healing)
        {
            StartCoroutine(Heal(item));
        }
        Destroy(item.gameObject);
    }

    /// <summary>
    /// Heals this object by the item's heal value after a quarter-second delay.
    /// </summary>
    IEnumerator Heal(Item item)
    {
        yield return new WaitForSeconds(0.25f);
        GetComponent<HP>().HealByValue(item._healValue);
    }

    IEnumerator Ranged(Item item)
    {
        AudioManager.Instance.PlaySFXOnce(throwSFX);

        // With a target, the arm homes onto the target's current position every frame. Without
        // one, it flies along aimDir and leaves an arm pickup where it stops.
        EnemyAI victim = GetComponent<Targeting>().target;
        if(victim != null)
        {

            float time = .15f;
            float timer = Time.time;

            Vector3 pos = transform.position;
            GameObject newArm = Instantiate(armPrefab, transform.position, Quaternion.identity);
            ArmScript script = newArm.GetComponent<ArmScript>();
            while (true)
            {
                // A victim destroyed during the flight takes the arm with it.
                if (victim == null)
                {
                    Destroy(newArm);
                    break;
                }
                // Lerp clamps t to 0..1. Example: 0.075 s into the 0.15 s flight, elapsed is 0.5,
                // so the arm sits halfway between the start and the victim's position this frame.
                float elapsed = (Time.time - timer) / time;
                newArm.transform.position = Vector3.Lerp(pos, victim.transform.position, elapsed);
                if (elapsed >= 1)
                {
                    HP victimHP;
                    victim.TryGetComponent(out victimHP);

                    // The arm's script deals the damage once elapsed reaches 1. The arm object is
                    // not destroyed here.
                    script.Damage(victimHP, item._damage);
                    break;
                }
                yield return new WaitForEndOfFrame();
            }

            
        }
        else
        {
            float time = .15f;
            float timer = Time.time;

            Vector3 pos = transform.position;
            // The target point is fixed at launch, four times aimDir from the player, so later aim
            // changes do not bend the throw.
            Vector3 newPos = transform.position + (Vector3)aimDir*4;

            GameObject newArm = Instantiate(armPrefab, transform.position, Quaternion.identity);
            while (true)
            {
                float elapsed = (Time.time - timer) / time;
                newArm.transform.position = Vector3.Lerp(pos, newPos, elapsed);
                if (elapsed >= 1)
                {
                    break;
                }
                yield return new WaitForEndOfFrame();
            }


            // The pickup appears where the flying arm stopped and replaces it.
            Instantiate(armItemPrefab, newArm.transform.position, Quaternion.identity);
            Destroy(newArm);
        }
        
    }

    /// <summary>
    /// The bomb covers 4 units along aimDir in 0.75 s, in a straight line.
    /// </summary>
    IEnumerator Bomb(Item item)
    {
        float time = .75f;
        float timer = Time.time;

        Vector3 pos = transform.position;
        Vector3 newPos = transform.position + (Vector3)aimDir * 4;

        // For a burning item, the fuses start at launch, before the flight begins.
        GameObject bomb = Instantiate(bombPrefab, transform.position, Quaternion.identity);
        BombScript script = bomb.GetComponent<BombScript>();
        script.damage = item._damage;
        if (item.burning)
        {
            script.ActivateFuses();
        }
        AudioManager.Instance.PlaySFXOnce(throwSFX);
        while (true)
        {
            float elapsed = (Time.time - timer) / time;
            bomb.transform.position = Vector3.Lerp(pos, newPos, elapsed);
            if (elapsed >= 1)
            {
                break;
            }
            yield return new WaitForEndOfFrame();
        }
        print(item.burning);
        // A burning bomb explodes one second after landing. An unlit bomb is replaced by a bomb
        // pickup at its landing point.
        if (item.burning)
        {
            yield return new WaitForSeconds(1);
            script.Explode();
        }
        else
        {
            Instantiate(bombItemPrefab, script.transform.position, Quaternion.identity);
            Destroy(script.gameObject);
        }
    }
}
