/*
 * Sends a NavMeshAgent toward the object named Destinazione and lets animation root motion move
 * it. Each frame, Update turns the agent's desired velocity into a speed and a heading angle
 * relative to the character and passes them to Locomotion for the Animator. OnAnimatorMove then
 * feeds the animation's movement back to the agent as its velocity and applies the root rotation.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;


[RequireComponent(typeof (NavMeshAgent))]
[RequireComponent(typeof (Animator))]

public class RabbitAI : MonoBehaviour
{
	
	protected NavMeshAgent agent;
	protected Animator     animator;
	protected Locomotion   locomotion;
	
	GameObject destinazione;
	
	void Start()
	{
		agent = GetComponent<NavMeshAgent>();
		// Rotation comes from the animator's root rotation in OnAnimatorMove instead of from the
		// agent.
		agent.updateRotation = false;
		animator = GetComponent<Animator>();
		locomotion = new Locomotion(animator);
		
		destinazione = GameObject.Find("Destinazione");
		agent.destination = destinazione.transform.position;
	}

	public void footstep()
	{
	}
	
	void Update()
	{
		SetupAgentLocomotion();
	}
	
	void OnAnimatorMove ()
	{
		// Drive the agent with the animation's root motion
		agent.velocity = animator.deltaPosition / Time.deltaTime;
		transform.rotation = animator.rootRotation;
	}
	
	protected bool AgentDone()
	{
		return !agent.pathPending && AgentStopping();
	}
	
	protected bool AgentStopping()
	{
		return agent.remainingDistance <= agent.stoppingDistance;
	}
	
	protected void SetupAgentLocomotion()
	{
		// Passes zero speed and zero angle once no path is pending and the remaining distance is
		// within the stopping distance.
		if (AgentDone())
			locomotion.Do(0, 0);

		else
		{
			float speed = agent.desiredVelocity.magnitude;
			// Rotates the desired velocity into local space, so Atan2(x, z) gives the degrees off
			// forward; for example, a target straight to the right gives 90.
			Vector3 velocity = Quaternion.Inverse(transform.rotation) * agent.desiredVelocity;
			float angle = Mathf.Atan2(velocity.x, velocity.z) * 180.0f / 3.14159f;
			locomotion.Do(speed, angle);
		}
	}
}
