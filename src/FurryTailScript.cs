/*
 * Mirrors the player's view direction into this Animator every frame, and plays "attack" while the
 * player's CombatScript reports an attack and "idle" otherwise.
 */
using UnityEngine;

public class FurryTailScript : MonoBehaviour
{
    [SerializeField] Animator an;
    void Update()
    {
        an.SetFloat("X", PlayerScript.Instance.viewDir.x);
        an.SetFloat("Y", PlayerScript.Instance.viewDir.y);

        if (PlayerScript.Instance.gameObject.GetComponent<CombatScript>().isAttacking)
        {
            PlayAnimationState("attack");
        }
        else
        {
            PlayAnimationState("idle");
        }
    }

    /// <summary>
    /// Restarts the clip only when it is not already playing.
    /// </summary>
    void PlayAnimationState(string state)
    {
        if (!an.GetCurrentAnimatorStateInfo(0).IsName(state))
        {
            an.Play(state);
        }
    }
}
