// Stand-in for UnityEngine.AI.NavMeshAgent: there is no navigation mesh, so the agent only holds its switch.
namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
    }
}
