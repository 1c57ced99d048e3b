// Stand-in for the waypoint mover of the SWS package: moves its object along the children of its
// path object at its speed, looping.
using UnityEngine;

namespace SWS
{
    public class splineMove : MonoBehaviour
    {
        public Transform pathContainer;
        public float speed = 5f;
        int point;
        bool stopped;

        public void ChangeSpeed(float value) => speed = value;
        public void Stop() => stopped = true;

        void Update()
        {
            if (stopped || pathContainer == null || pathContainer.childCount == 0)
                return;
            Vector3 next = pathContainer.GetChild(point).position;
            transform.position = Vector3.MoveTowards(transform.position, next, speed * Time.deltaTime);
            if (Vector3.Distance(transform.position, next) < 0.01f)
                point = (point + 1) % pathContainer.childCount;
        }
    }
}
