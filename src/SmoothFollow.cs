using UnityEngine;

/// <summary>
/// Keeps the camera distance behind and height above its target, turned angle degrees about it.
/// </summary>
public class SmoothFollow : MonoBehaviour
{
    public Transform target;
    public float distance = 10.0f;
    public float height = 5.0f;
    public float angle;
    public float damping = 3.0f;

    void LateUpdate()
    {
        if (!target)
            return;
        Vector3 wanted = target.position + Quaternion.Euler(0, target.rotation.eulerAngles.y + angle, 0) * new Vector3(0, height, -distance);
        transform.position = Vector3.Lerp(transform.position, wanted, damping * Time.deltaTime);
        transform.LookAt(target);
    }
}
