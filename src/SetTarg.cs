/*
 * Each frame overrides the NavMeshAgent's velocity. With a path, it blends the current forward
 * direction with the direction to the next path corner, and scales speed by how well the two
 * align. Without a path, velocity eases toward zero.
 */
using UnityEngine;

public class SetTarg : MonoBehaviour
{
    [SerializeField]NavMeshAgent agent;
    NavMeshPath path;
   
    [SerializeField]public float MaxSpeed = 10f;
    Rigidbody rb;
    Vector3 direction;
    [SerializeField]public float Turning;

    public enum MyEnum { Matt, Joanne, Robert }

    float CurrentSpeed;
    float DotWeight;
    Vector3 OldForward;
    float angle;
    int currentCheckPoint;
    int currentLap;
    Vector3 agentVelocityTemp;
    float EnemyLevel;
	
	void Start () {
        agent = GetComponent<NavMeshAgent>();
    }
	
	void Update () {
        SetMovementSpeed();
    }

    void SetMovementSpeed()
    {
        if (agent.hasPath)
        {
            path = agent.path;
            direction = (path.corners[1] - transform.position).normalized;
            // The clamp keeps a sharp turn or a target behind at 20% of MaxSpeed instead of
            // stopping or reversing.
            DotWeight = Mathf.Clamp(Vector3.Dot(direction, transform.forward), 0.2f, 1f);
            agentVelocityTemp = (transform.forward * 20 + direction.normalized * (Turning - DotWeight * 10)).normalized * MaxSpeed * DotWeight;

            // Lerping by deltaTime eases toward the target velocity rather than snapping to it.
            agent.velocity = Vector3.Lerp(agent.velocity, agentVelocityTemp, Time.deltaTime);
        }
        else
        {
            agent.velocity = Vector3.Lerp(agent.velocity, Vector3.zero, Time.deltaTime);
        }
    }

}
