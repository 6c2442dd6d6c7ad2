using UnityEngine;

namespace UnityStandardAssets.Characters.ThirdPerson
{
	/// <summary>
	/// Wanders nowhere itself: each frame it steers the character toward the target through its
	/// NavMeshAgent.
	/// </summary>
	[RequireComponent(typeof (ThirdPersonCharacter))]
	[RequireComponent(typeof (UnityEngine.NavMeshAgent))]
	public class AICharacterControl : MonoBehaviour
	{
		public UnityEngine.NavMeshAgent agent { get; private set; }             // the navmesh agent required for the path finding
		public ThirdPersonCharacter character { get; private set; } // the character we are controlling
		public Transform target;                                    // target to aim for


		private void Start()
		{
			// get the components on the object we need ( should not be null due to require component so no need to check )
			agent = GetComponentInChildren<UnityEngine.NavMeshAgent>();
			character = GetComponent<ThirdPersonCharacter>();

			// The agent only moves the position; the facing comes from what is passed to
			// character.Move.
			agent.updateRotation = false;
			agent.updatePosition = true;
		}


		private void Update()
		{
			if (target != null)
			{
				agent.SetDestination(target.position);
                // Feeds the agent's desired velocity into Move. With no target, the zero move
                // makes the character stand still.
                character.Move(agent.desiredVelocity, false, false);
			}
			else
                character.Move(Vector3.zero, false, false);
		}


		public void SetTarget(Transform target)
		{
			this.target = target;
		}
	}
}
