/*
 * While the holder has no item, finds the nearest collider on the _items layers within
 * itemPickupRadius and takes it when the "Item" action fires. It then keeps the held item at
 * handPos every frame. No new pickup is searched for while holding. When the holder's HP reaches
 * zero, the held item is destroyed and the slot cleared.
 */
using UnityEngine;
using UnityEngine.InputSystem;

public class ItemPickup : MonoBehaviour
{
    public GameObject item;
    [SerializeField] float itemPickupRadius;
    [SerializeField] LayerMask _items;
    [SerializeField] Transform handPos;
    [SerializeField] InputActionAsset controls;
    InputAction itemUse;
    [SerializeField] AudioClip pickSFX;
    private void Awake()
    {
        itemUse = controls.FindActionMap("MainControls").FindAction("Item");
    }
    void Update()
    {
        // The action lookup is retried here if Awake found nothing.
        if (itemUse == null)
        {
            itemUse = controls.FindActionMap("MainControls").FindAction("Item");
        }
        if (item == null)
        {
            Collider2D[] c2ds = Physics2D.OverlapCircleAll(transform.position, itemPickupRadius,_items);
            float bmag = 999;
            Collider2D best = null;
            foreach(Collider2D c2d in c2ds)
            {
                // Because the check uses <=, the later of two equally distant colliders wins.
                if((transform.position - c2d.transform.position).magnitude <= bmag)
                {
                    best = c2d;
                    bmag = (transform.position - c2d.transform.position).magnitude;
                }
            }
            if(best != null)
            {
                GameObject go = best.gameObject;
                if (itemUse.triggered && go!=null)
                {
                    item = go;
                    // Picking an item up restarts the player's CombatScript itemUseTimer.
                    PlayerScript.Instance.gameObject.GetComponent<CombatScript>().itemUseTimer = Time.time;
                    AudioManager.Instance.PlaySFXOnce(pickSFX);
                }
            }
        }
        else
        {
            // Only the position follows the hand; rotation is left unchanged.
            item.transform.position = handPos.position;
        }
        if(gameObject.GetComponent<HP>()._hitpoints <= 0)
        {
            if(item != null)
            {
                Destroy(item);
                item = null;
            }
        }
    }
}
