/*
 * Toggles a pause flag on the "Pause" action and shows pauseImage while paused.
 */
using UnityEngine;
using UnityEngine.InputSystem;
public class Pause : MonoBehaviour
{
    [SerializeField] InputActionAsset controls;
    InputAction pause;
    [SerializeField] GameObject pauseImage;
    bool toggleGame;
    private void Awake()
    {
        pause = controls.FindActionMap("MainControls").FindAction("Pause");
    }
    void Update()
    {
        if (pause == null)
        {
            pause = controls.FindActionMap("MainControls").FindAction("Pause");
        }

        // The scale is set from the flag before this frame's input is read, so a toggle takes
        // effect next frame. Paused time runs at 0.0001 rather than stopping completely.
        Time.timeScale = toggleGame ? 0.0001f : 1;
        if (pause.triggered)
        {
            toggleGame = !toggleGame;
        }

        pauseImage.SetActive(toggleGame);
    }
}
