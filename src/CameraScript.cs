/*
 * Drives a 2D orthographic camera each frame in one of three modes: following a target object,
 * holding a fixed point, or easing through a list of cutscene nodes. Every mode sets position,
 * orthographic size and a roll about the view axis. Update then pins depth and adds a shake
 * offset. A coroutine started through CameraShake writes that offset, so a shake layers on top of
 * whichever mode is active.
 */
using UnityEngine;

public class CameraScript : MonoBehaviour {
    [SerializeField] private Camera cam;
    public static CameraScript Instance;

    public enum CamStates { Follow = 1, Stationary, Cutscene };
    [SerializeField] CamStates state = CamStates.Follow;

    // Follow mode
    [SerializeField] private GameObject follow;
    [SerializeField] private float zoom = 1f;
    [SerializeField] private float yaw;
    private Vector3 stationary;

    // Effects
    [SerializeField] private AnimationCurve[] shakeCurves;
    private Vector3 offset = Vector3.zero;

    // Cutscene
    [SerializeField] private CutsceneNode[] nodes;
    private int nodeIndex;

    private void Awake()
    {
        Instance = this;
    }

    void Start() {
        cam = GetComponent<Camera>();
    }

    void Update() {
        if(Instance == null) { Instance = this; }

        if (state == CamStates.Follow) {
            transform.position = follow.transform.position;
            cam.orthographicSize = zoom;
            transform.rotation = Quaternion.AngleAxis(yaw, Vector3.forward);
        }
        if (state == CamStates.Stationary) {
            transform.position = stationary;
            cam.orthographicSize = zoom;
            transform.rotation = Quaternion.AngleAxis(yaw, Vector3.forward);
        }
        if(state == CamStates.Cutscene) {
            CutsceneNode node = nodes[nodeIndex];
            // Using Time.deltaTime as the blend factor closes a fixed fraction of the remaining
            // gap each frame (about 1/60 at 60 fps), so the approach slows near the node.
            transform.position = Vector3.Lerp(transform.position, node.pos, Time.deltaTime);
            cam.orthographicSize = Mathf.Lerp(cam.orthographicSize, node.zoom, Time.deltaTime);
            transform.rotation = Quaternion.AngleAxis(node.yaw, Vector3.forward);

            // The next node is reached only when x/y are within 0.1 and zoom is within 0.1; z is
            // ignored.
            if((((Vector2)cam.transform.position - (Vector2)node.pos).magnitude <= 0.1f) && (Mathf.Abs(cam.orthographicSize-node.zoom) <= 0.1f))
            {
                nodeIndex++;
            }
            if(nodeIndex >= nodes.Length) {
                // Past the end, a repeating node wraps to the first node; otherwise the index
                // clamps to the last node and the camera rests there.
                nodeIndex = node.repeat ? 0 : Mathf.Clamp(nodeIndex, 0, nodes.Length - 1); 
            }
        }

        transform.position = new Vector3(transform.position.x, transform.position.y, -10) + offset;
    }

    public void CameraShake(float duration, float intensity, float resolution, int curveID = 0) {
        StartCoroutine(CamShake(duration, intensity, resolution, curveID));
    }

    private System.Collections.IEnumerator CamShake(float duration, float intensity, float resolution, int curveID) {
        // With duration 1 and resolution 10, each step waits 0.1 s and the curve is sampled at 0,
        // 0.1 … 0.9.
        float tim = duration / resolution;
        offset = Vector3.zero;
        for(int i = 0; i < resolution; i++){
            offset = Random.insideUnitSphere * shakeCurves[curveID].Evaluate(i/resolution) * intensity;
            yield return new WaitForSeconds(tim);
        }
        offset = Vector3.zero;
        yield return null; 
    }

}
