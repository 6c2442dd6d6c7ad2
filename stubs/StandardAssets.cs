// Stand-in for the Unity Standard Assets parts that src/ uses and does not hold:
// ThirdPersonCharacter (moves and turns its object at a walking speed, jumps, falls when nothing
// is under it), CrossPlatformInputManager (reads the engine stand-in's virtual input) and
// Locomotion (hands speed and direction to the Animator).
using UnityEngine;

namespace UnityStandardAssets.Characters.ThirdPerson
{
    [RequireComponent(typeof(Rigidbody))]
    public class ThirdPersonCharacter : MonoBehaviour
    {
        const float walkSpeed = 4f, jumpSpeed = 5f, groundProbe = 0.3f;

        /// <summary>Walks along move (at most walking speed), faces where it walks, and jumps from
        /// the ground; off the ground the body's gravity takes over.</summary>
        public void Move(Vector3 move, bool crouch, bool jump)
        {
            var body = GetComponent<Rigidbody>();
            if (move.magnitude > 1) move.Normalize();
            var flat = new Vector3(move.x, 0, move.z);
            if (flat.sqrMagnitude > 1e-6f) transform.rotation = Quaternion.LookRotation(flat);
            var v = new Vector3(flat.x * walkSpeed, body.velocity.y, flat.z * walkSpeed);
            var origin = transform.position + Vector3.up * 0.1f;
            if (v.y <= 0 && Physics.Cast(new Ray(origin, Vector3.down), out var ground, groundProbe, false))
            {
                transform.position = new Vector3(transform.position.x, ground.point.y, transform.position.z);
                v.y = jump ? jumpSpeed : 0;
            }
            body.velocity = v;
        }
    }
}

namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        public static float GetAxis(string name) => Input.GetAxis(name);
        public static bool GetButtonDown(string name) => Input.GetButtonDown(name);
    }
}

public class Locomotion
{
    readonly Animator animator;

    public Locomotion(Animator animator) { this.animator = animator; }

    public void Do(float speed, float direction)
    {
        animator.SetFloat("Speed", speed);
        animator.SetFloat("Direction", direction);
    }
}
