using UnityEngine;

/// <summary>
/// A camera stop of a cutscene. repeat on the last node wraps the cutscene to the first.
/// </summary>
[System.Serializable]
public class CutsceneNode
{
    public Vector3 pos;
    public float zoom;
    public float yaw;
    public bool repeat;
}
