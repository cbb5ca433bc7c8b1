/*
 * Shows the death screen while the player's HP is zero or below, playing the clip once on entry.
 * Pressing Attack then revives the player through LevelManager.
 */
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;

public class DeathScreen : MonoBehaviour
{
    [SerializeField] GameObject[] enables;
    [SerializeField] GameObject[] disables;

    [SerializeField] InputActionAsset controls;
    InputAction attackButton;

    bool ded = false;
    [SerializeField] AudioClip music;
    private void Awake()
    {
        attackButton = controls.FindActionMap("MainControls").FindAction("Attack");
    }

    void Update()
    {
        if (attackButton == null)
        {
            attackButton = controls.FindActionMap("MainControls").FindAction("Attack");
        }
        // canMove is forced true every frame and set false again below only while the player is
        // dead.
        PlayerScript.Instance.canMove = true;
        // Uses ded from the previous frame, so the screen switches one frame after HP reaches
        // zero.
        foreach (GameObject disable in disables)
        {
            disable.SetActive(!ded);
        }
        foreach (GameObject enable in enables)
        {
            enable.SetActive(ded);
        }
        if (PlayerScript.Instance.gameObject.GetComponent<HP>()._hitpoints <= 0)
        {
            if (!ded) AudioManager.Instance.PlaySFXOnce(music);
            ded = true;
            PlayerScript.Instance.canMove = false;
            if (attackButton.triggered)
            {
                
                ded = false;
                LevelManager.Instance.Revive();
            }
        }
        else
        {
            ded = false;
        }
    }
}
