/*
 * Moves an agent toward the player every frame and fires a flame for three seconds when the player
 * is seen ahead. It loses lifepoint to bullets identified by object name, and touching the player
 * calls removeSeconds(5). At zero lifepoint it explodes, deactivates itself and calls destroyEnemy
 * and winBoss. Start fills the controller, agent and camera audio references that every other
 * handler uses.
 */
using UnityEngine;
using System.Collections;
public class Boss2AI : MonoBehaviour {
public int lifepoint = 10;
public GameObject particle;
public Renderer rend;
public Renderer rendPortellone;
public AudioClip audio_damage;
public AudioClip audio_explosion;
public AudioClip audio_flame;
private AudioSource audiosource;
public GameObject fire;
public GameObject player;

 protected GameObject particleClone; //ONLY SET IF PARTICLE ISN'T NULL

        protected UnityEngine.NavMeshAgent agent; //NAVMESH AGENT
        protected Animator m_Animator;//animator
		private LevelController levelcontroller;
		/// <summary>
		/// True while the flame is on, so FireOn is not restarted on every trigger step.
		/// </summary>
		private bool isfiring;

		void Start () {
agent = GetComponent<NavMeshAgent>();
audiosource = Camera.main.transform.GetComponent<AudioSource>();
m_Animator = GetComponent<Animator>();
levelcontroller = FindObjectOfType<LevelController>();
levelcontroller.showMessage("Boss Fight !",4);
		}

		void Update (){
		// The destination is reset each frame to the player's current position, so player must be
		// assigned.
		agent.destination = player.transform.position;
		}

		public IEnumerator clearFire(int delay)
		{
		yield return new WaitForSeconds(delay);
		FireOff();
		}

		public void FireOn(){
		isfiring = true;
		fire.SetActive(true);
		audiosource.PlayOneShot(audio_flame);
		StartCoroutine(clearFire(3));
		}
		public void FireOff(){
		fire.SetActive(false);
		isfiring= false;
		}

        void OnTriggerStay(Collider collider)
        {
        if (collider.gameObject.name.Equals("ThirdPersonController"))
        {
var dir = collider.transform.position - transform.position;
           var angle = Vector3.Angle(dir, transform.forward);
// Vector3.Angle returns 0 to 180 degrees, so this accepts 40 degrees either side of forward.
if (angle < 40) { //Check if our target is roughly in frnt of 
RaycastHit hit;
 // The ray starts one unit above the pivot and reaches 100 units. The flame fires only if the
 // player is the first collider hit, so cover blocks it.
 if (Physics.Raycast(transform.position + transform.up, dir.normalized, out hit, 100)){
 if ( hit.collider.gameObject.name.Equals("ThirdPersonController"))
 {
  if(!isfiring)
   {
    FireOn();
   }
 }
 }
}
}
}
/// <summary>
/// This runs every physics step during contact, so removeSeconds(5) repeats on top of the
/// OnCollisionEnter call.
/// </summary>
void OnCollisionStay(Collision collision)
  {
    if (collision.collider.gameObject.name.Equals("ThirdPersonController"))
    {
    levelcontroller.removeSeconds(5);
    }
}

void destroyThis(){
audiosource.PlayOneShot(audio_explosion);

        if (particle != null)
        {
           particleClone = (GameObject)Instantiate(particle, transform.position, new Quaternion());
            Destroy(particleClone,8);
        } 
gameObject.SetActive(false);
levelcontroller.destroyEnemy();
levelcontroller.winBoss();
}

void OnCollisionEnter(Collision collision) {
    if (collision.collider.gameObject.name.Equals("ThirdPersonController"))
    {
levelcontroller.removeSeconds(5);
    }
        if (collision.collider.gameObject.name.Equals("bulletPistolaPiccola(Clone)"))
        {
		// With the default of 10, any hit leaves lifepoint under 20, so the red tint below applies
		// from the first surviving hit.
		lifepoint = lifepoint-GlobalData.DANNO_PISTOLA_PICCOLA;
			if (lifepoint <= 0)
			{
			destroyThis();
			}
			else
			{
             audiosource.PlayOneShot(audio_damage);
			}

			if (lifepoint < 20)
			{
             rend.material.color = Color.red;
             rendPortellone.material.color = Color.red;
			}

        }
        if (collision.collider.gameObject.name.Equals("bulletPistolaGrande(Clone)"))
        {
lifepoint = lifepoint-GlobalData.DANNO_PISTOLA_GRANDE;
			if (lifepoint <= 0)
			{
			destroyThis();
			}
			else
			{
             audiosource.PlayOneShot(audio_damage);
			}
			
			if (lifepoint < 20)
			{
             rend.material.color = Color.red;
             rendPortellone.material.color = Color.red;
		}	}

  }

/// <summary>
/// Waits for pathPending to clear, so a path that is still being computed does not count as
/// arrival.
/// </summary>
protected bool AgentDone() //sees if has reached patrol point
        {
            return !agent.pathPending && AgentStopping();
        }
        protected bool AgentStopping() //sees if has reached patrol point
        {
            return agent.remainingDistance <= agent.stoppingDistance;
        }

}
