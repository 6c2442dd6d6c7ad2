using UnityEngine;

public class FlyEnemy : MonoBehaviour
{
    public Transform[] patrolWayPoints; //lista di waypoint
    protected GameObject particleClone;
    protected NavMeshAgent agent; //agente navmesh
    private bool inseguimento = false; //player in visibilità
    private int next = 0; //prossimo waypoint e prossimo target
                          //animator per la camminata
    protected Animator m_Animator;
    // Start is called before the first frame update
    void Start()
    {
        agent = GetComponent<NavMeshAgent>();

        if (patrolWayPoints.Length > 0)
            agent.destination = patrolWayPoints[next].position;
        m_Animator = GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        //ossevazione ai wayponit
        if (patrolWayPoints.Length > 0 && !inseguimento && AgentDone())
        {
            if (next == patrolWayPoints.Length - 1)
            {
                next = 0;
            }
            else
            {
                next++;
            }
            agent.destination = patrolWayPoints[next].position;

        }
    }

    protected bool AgentDone()
    {
        return !agent.pathPending && AgentStopping();
    }

    protected bool AgentStopping()
    {
        return agent.remainingDistance <= agent.stoppingDistance;
    }
}
