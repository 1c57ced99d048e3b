/*
 * Moves the camera through lerpPoints in order at speed units per second, turning toward the
 * current point by at most rotateSpeed degrees per second. It advances once within 0.5 units of a
 * point and stops for good after the last one.
 */
using UnityEngine;

public class LerpCamera : MonoBehaviour
{
    public Transform[] lerpPoints;
    int currentPoint;
    public float speed = 2.0f;
    bool startMove = true;
    public float rotateSpeed = 5.0f;

    void Update()
    {

        // lerpPoints must hold at least one point, since currentPoint starts at 0.
        if (Vector3.Distance(transform.position, lerpPoints[currentPoint].position) < 0.5f)
        {
            if (currentPoint < (lerpPoints.Length - 1))
            {
                currentPoint++;
            }
            else {
                startMove = false;
            }
        }

        if (startMove)
        {
            transform.position = Vector3.MoveTowards(transform.position, lerpPoints[currentPoint].position, speed * Time.deltaTime);
            Steering();
        }

    }

    void Steering()
    {
        var direction = lerpPoints[currentPoint].position - transform.position;
        var rotateTo = Quaternion.LookRotation(direction);
        var rot = Quaternion.RotateTowards(transform.rotation, rotateTo, Time.deltaTime * rotateSpeed);
        transform.rotation = rot;
        // Zeroing z after RotateTowards keeps the camera from rolling.
        transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, 0);
    }
}
