/*
 * Damages every object with an HP inside its radius when Explode is called. It then spawns the
 * explosion effect, plays its sound once, shakes the camera and removes itself. ActivateFuses only
 * shows the fuse objects and can run earlier.
 */
using UnityEngine;

/// <summary>
/// The thrown bomb. Its explosion damages every HP within radius, as an exploding Bomber does, and
/// shakes the camera.
/// </summary>
public class BombScript : MonoBehaviour
{
    public float damage;
    [SerializeField] float radius;
    [SerializeField] GameObject[] fuses;
    [SerializeField] GameObject explosionPrefab;
    [SerializeField] AudioClip explode;
    [Header("Camera shake")]
    [SerializeField] float shakeDuration;
    [SerializeField] float shakeIntensity;
    [SerializeField] float shakeResolution;

    public void ActivateFuses()
    {
        foreach (GameObject fuse in fuses)
        {
            fuse.SetActive(true);
        }
    }

    public void Explode()
    {
        // Each collider found is checked on its own, and every HP hit takes the full damage with
        // no falloff by distance.
        foreach (Collider2D c2d in Physics2D.OverlapCircleAll(transform.position, radius))
        {
            HP hp;
            c2d.gameObject.TryGetComponent(out hp);
            if (hp != null)
            {
                hp.DoDamageByValue(damage);
            }
        }
        Instantiate(explosionPrefab, transform.position, new Quaternion());
        // Needs AudioManager.Instance and CameraScript.Instance set before any bomb explodes.
        AudioManager.Instance.PlaySFXOnce(explode);
        CameraScript.Instance.CameraShake(shakeDuration, shakeIntensity, shakeResolution);
        Destroy(gameObject);
    }
}
