/*
 * Chases the player with a NavMeshAgent every frame and fires a flame for three seconds when the
 * player is seen ahead. It loses lifepoint to bullets identified by object name, and contact with
 * the player calls removeSeconds(3). At zero lifepoint it explodes, deactivates itself and calls
 * destroyEnemy. It then adds specialCoins or calls winBoss according to its isSpecial and isBoss
 * flags.
 */
using UnityEngine;
using System.Collections;
public class Enemy2AITarget : MonoBehaviour {
public bool isBoss;
public bool isSpecial;
public Transform[] patrolWayPoints;
public int lifepoint = 10;
public int specialCoins = 150;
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
		private bool isfiring;

		void Start () {
agent = GetComponent<NavMeshAgent>();
audiosource = Camera.main.transform.GetComponent<AudioSource>();
m_Animator = GetComponent<Animator>();
levelcontroller = FindObjectOfType<LevelController>();
		}

		void Update (){
		// The destination is reset every frame to the player's current position, so player must be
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
// The angle is 0 to 180 degrees, so this is a 40-degree half-cone around forward.
if (angle < 40) { //Check if our target is roughly in frnt of 
RaycastHit hit;
 // This is a line-of-sight check from one unit above the pivot, 100 units long, so any collider in
 // between blocks the flame.
 if (Physics.Raycast(transform.position + transform.up, dir.normalized, out hit, 100)){
 if ( hit.collider.gameObject.name.Equals("ThirdPersonController"))
 {
  // isfiring holds off FireOn until clearFire runs FireOff three seconds later.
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
/// This runs every physics step during contact, so removeSeconds(3) keeps repeating after the first
/// OnCollisionEnter call.
/// </summary>
void OnCollisionStay(Collision collision)
  {
    if (collision.collider.gameObject.name.Equals("ThirdPersonController"))
    {
    levelcontroller.removeSeconds(3);
    }
}

void destroyThis(){
audiosource.PlayOneShot(audio_explosion);

        if (particle != null)
        {
           particleClone = (GameObject)Instantiate(particle, transform.position, new Quaternion());
            Destroy(particleClone,8);
        } 
// The clone is created without a parent, so deactivating this object leaves the explosion playing
// for its 8 seconds.
gameObject.SetActive(false);
levelcontroller.destroyEnemy();
if (isSpecial)
{
levelcontroller.addCoins(specialCoins);
}
if (isBoss)
{
levelcontroller.winBoss();
}
}

void OnCollisionEnter(Collision collision) {
    if (collision.collider.gameObject.name.Equals("ThirdPersonController"))
    {
levelcontroller.removeSeconds(3);
    }
        if (collision.collider.gameObject.name.Equals("bulletPistolaPiccola(Clone)"))
        {
		lifepoint = lifepoint-GlobalData.DANNO_PISTOLA_PICCOLA;
			if (lifepoint <= 0)
			{
			destroyThis();
			}
			else
			{
             audiosource.PlayOneShot(audio_damage);
			}
			
			// The tint is checked after the damage step, so a killing hit still reaches this code
			// and recolours the object that is now inactive.
			if (lifepoint < 5 && !isBoss)
			{
             rend.material.color = Color.red;
             rendPortellone.material.color = Color.red;
			}	
	
			if (lifepoint < 20 && isBoss)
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
			
			// && binds tighter than ||, so this reads as (under 5 and not boss) or (under 20 and
			// boss). For example, a boss at 18 turns red while an ordinary enemy at 18 does not.
			if (lifepoint < 5 && !isBoss || lifepoint < 20 && isBoss)
			{
             rend.material.color = Color.red;
             rendPortellone.material.color = Color.red;
		}	}

  }

protected bool AgentDone() //sees if has reached patrol point
        {
            return !agent.pathPending && AgentStopping();
        }
        protected bool AgentStopping() //sees if has reached patrol point
        {
            return agent.remainingDistance <= agent.stoppingDistance;
        }

}
