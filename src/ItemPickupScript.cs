using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ItemPickupScript : MonoBehaviour
{
    [SerializeField] TextMeshProUGUI text;
    [SerializeField] float itemPickupRadius;
    [SerializeField] LayerMask _items;
    void Update()
    {
        Collider2D[] c2ds = Physics2D.OverlapCircleAll(transform.position, itemPickupRadius, _items);
        float bmag = 999;
        Collider2D best = null;
        foreach (Collider2D c2d in c2ds)
        {
            // Distance is compared and stored from the player.
            if ((PlayerScript.Instance.transform.position - c2d.transform.position).magnitude <= bmag)
            {
                best = c2d;
                bmag = (PlayerScript.Instance.transform.position - c2d.transform.position).magnitude;
            }
        }
        if (best != null && best.gameObject.GetComponent<ItemPickup>().item != null)
        {
            // The label shows the item held by the found object's ItemPickup, not the collider's
            // own object. When it holds nothing, the else branch hides the label.
            GameObject go = best.gameObject.GetComponent<ItemPickup>().item;
            print(go);
            text.gameObject.SetActive(true);

            Item i = go.GetComponent<Item>();
            text.text = i._name;

            Vector2 v2 = new Vector2(Camera.main.WorldToScreenPoint(go.transform.position).x, Camera.main.WorldToScreenPoint(go.transform.position).y);
            text.rectTransform.position = v2;
        }
        else
        {
            print("falsey");
            text.gameObject.SetActive(false);
        }
        if(PlayerScript.Instance.gameObject.GetComponent<HP>()._hitpoints <= 0)
        {
            text.gameObject.SetActive(false);
        }
    }
}
