using UnityEngine;
using UnityEngine.InputSystem;

/// <summary>
/// Moves the player by the Move action while canMove. viewDir keeps the last non-zero move
/// direction.
/// </summary>
public class PlayerScript : MonoBehaviour
{
    public static PlayerScript Instance;
    public bool canMove = true;
    public Vector2 viewDir;
    [SerializeField] float moveSpeed;
    [SerializeField] InputActionAsset controls;
    InputAction move;

    private void Awake()
    {
        Instance = this;
        move = controls.FindActionMap("MainControls").FindAction("Move");
    }

    void Update()
    {
        Vector2 input = move.ReadValue<Vector2>();
        GetComponent<Rigidbody2D>().velocity = canMove ? input * moveSpeed : Vector2.zero;
        if (input.magnitude > 0)
        {
            viewDir = input.normalized;
        }
    }
}
