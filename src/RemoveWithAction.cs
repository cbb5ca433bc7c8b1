/*
 * Destroys this object on the first Attack, Item, Bucket or Move action once 1.5 seconds have
 * passed since Awake.
 */
using UnityEngine;
using UnityEngine.InputSystem;
public class RemoveWithAction : MonoBehaviour
{
    [SerializeField] InputActionAsset controls;
    InputAction attack;
    InputAction item;
    InputAction heal;
    InputAction move;
    float timer;

    private void Awake()
    {
        attack = controls.FindActionMap("MainControls").FindAction("Attack");
        item = controls.FindActionMap("MainControls").FindAction("Item");
        heal = controls.FindActionMap("MainControls").FindAction("Bucket");
        move = controls.FindActionMap("MainControls").FindAction("Move");
        // Input during the first 1.5 seconds is ignored. Time.time is scaled time, so a near-zero
        // time scale stretches this wait.
        timer = Time.time;
    }
    void Update()
    {
        if (Time.time - timer > 1.5f)
        {
            if (attack.triggered || item.triggered || heal.triggered || move.triggered)
            {
                Destroy(gameObject);
            }
        }
    }
}
