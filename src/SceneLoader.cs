/*
 * Loads the "credits" scene once the player has stayed within radius for more than one second;
 * leaving the radius restarts the count.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneLoader : MonoBehaviour
{
    [SerializeField] float radius;
    float timer;

    void Start()
    {
        timer = Time.time;
    }
    void Update()
    {
        if((PlayerScript.Instance.transform.position-transform.position).magnitude < radius)
        {
            if(Time.time - timer > 1)
            {
                SceneManager.LoadScene("credits");
            }
        }
        else
        {
            timer = Time.time;
        }
    }

    /// <summary>
    /// The trigger radius is drawn in the Scene view whether or not the object is selected.
    /// </summary>
    private void OnDrawGizmos()
    {
        Gizmos.DrawWireSphere(transform.position, radius);
    }
}
