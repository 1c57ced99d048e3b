// Stand-in for Unity's NavMeshAgent (UnityEngine.AI): there is no navigation mesh, so an enabled,
// unstopped agent moves its object straight toward its destination at its speed.
namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public bool isStopped;
        Vector3? destination;

        public bool SetDestination(Vector3 target)
        {
            destination = target;
            return true;
        }

        public void Stop() => isStopped = true;
        public void Resume() => isStopped = false;

        internal override void EngineStep(float deltaTime)
        {
            if (enabled && !isStopped && destination.HasValue)
            {
                transform.position = Vector3.MoveTowards(transform.position, destination.Value, speed * deltaTime);
            }
        }
    }
}
