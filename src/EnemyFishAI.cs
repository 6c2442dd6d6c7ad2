/*
 * Boss enemy that chases the player on the NavMesh and alternates phases driven by one coroutine
 * and two repeating invokes. Start opens with a shielded, frozen windup that ends in one aimed
 * shot. Only after that does ChangeState begin every 10 seconds, while Shoot fires a three-bubble
 * volley every 8 seconds throughout. The barriera object is the shared state: while it is active,
 * bullets deal no damage. At zero lifepoint both invokes are cancelled, the boss is deactivated,
 * and the kill and the win are reported to LevelController.
 */
using UnityEngine;
using System.Collections;

public class EnemyFishAI : MonoBehaviour {

	public GameObject player;
	public GameObject particle;
	/// <summary>
	/// While active, this blocks all bullet damage in OnCollisionEnter; the phase coroutines switch
	/// it on and off.
	/// </summary>
	public GameObject barriera;
	public Transform shoot1;
	public Transform shoot2;
	public Transform shoot3;
	public Transform shootnemico;
	/// <summary>
	/// bolla is used by the timed three-shot volley, and bollanemico by the single charged shot.
	/// </summary>
	public GameObject bolla;
	public GameObject bollanemico;
	public Renderer rend;
	public AudioClip audio_damage;
	public AudioClip audio_explosion;
	public AudioClip audio_shoot;
	public AudioClip audio_shield;
	/// <summary>
	/// This is the main camera's source, so boss sounds play there and keep playing after the boss
	/// is deactivated.
	/// </summary>
	private AudioSource audiosource;

	protected GameObject particleClone;
	protected NavMeshAgent agent;
	protected Animator m_Animator;
	
	private LevelController levelcontroller;
	/// <summary>
	/// The default of 10 is already below the red threshold of 20, so with it every hit the boss
	/// survives tints it red.
	/// </summary>
	public int lifepoint = 10;
	
	private void Start () {
		
		barriera.SetActive (false);
		
		agent = GetComponent<NavMeshAgent>();
		
		audiosource = Camera.main.transform.GetComponent<AudioSource>();
		
		m_Animator = GetComponent<Animator>();

		levelcontroller = FindObjectOfType<LevelController>();

		firstAction();

		// The first volley fires at 8 s and then every 8 s, regardless of phase, so it also fires
		// while the boss is shielded, stopped or hidden.
		InvokeRepeating("Shoot", 8f, 8f);

		levelcontroller.showMessage("Boss Fight !", 4);
	}
	
	//aggiorniamo la destinazione per puntare sempre al posto dove 'era' il player
	private void Update () 
	{
		//semplicemente assegniamo come destinazione, la posizione del player
		agent.destination = player.transform.position;
	}
	
	private void firstAction(){
		// StartCoroutine runs the coroutine up to its first yield at once, so the shield and the
		// stop take effect inside Start; the isActiveAndEnabled guard skips the start on an
		// inactive object.
		if(isActiveAndEnabled) StartCoroutine(shieldEnemyAndShoot(7f));
	}

	private void Shoot()
	{
		//suono spara
		if(audiosource.isActiveAndEnabled) audiosource.PlayOneShot(audio_shoot);
		
		//spara particella muzzle per ogni spara, per non lasciare una particella sospesa, la cancelliamo dopo un secondo
		if(particle != null){
			 particleClone = (GameObject) Instantiate(particle, shoot1.transform.position, new Quaternion());
			 Destroy(particleClone, 1f);
		}
			
		GameObject bulletClone1 = Instantiate (bolla, shoot1.transform.position, shoot1.transform.rotation) as GameObject;
		Rigidbody rigidbody1 = bulletClone1.GetComponent<Rigidbody>();
		// Each bubble gets a single push along its spawn point's forward axis and is destroyed
		// after 2 s, whether or not it hits anything.
		rigidbody1.AddForce(shoot1.transform.forward * 700);
		Destroy (bulletClone1, 2);
		
		GameObject bulletClone2 = Instantiate (bolla, shoot2.transform.position, shoot2.transform.rotation) as GameObject;
		Rigidbody rigidbody2 = bulletClone2.GetComponent<Rigidbody>();
		rigidbody2.AddForce(shoot2.transform.forward * 700);
		Destroy (bulletClone2, 2);
		
		GameObject bulletClone3 = Instantiate (bolla, shoot3.transform.position, shoot3.transform.rotation) as GameObject;
		Rigidbody rigidbody3 = bulletClone3.GetComponent<Rigidbody>();
		rigidbody3.AddForce(shoot3.transform.forward * 700);
		Destroy (bulletClone3, 2);
	}
	
	private void ChangeState()
	{
		// A 5 s shield is always raised first; the random roll then adds at most one more
		// behaviour.
		if(isActiveAndEnabled) StartCoroutine(shieldEnemy(5f));
		
		// The int overload excludes the maximum, so the roll is 0 to 6, each at 1/7; cases 1 to 3
		// share the charged shot, for 3/7.
		int random = Random.Range(0, 7);
		
		switch (random)
		{
			case 0: 
				break;
			case 1:
			case 2:
			case 3: 
				// shootEnemy runs to its first yield immediately and sets the barrier inactive,
				// after shieldEnemy has just set it active, so in these cases the barrier ends
				// off.
				if(isActiveAndEnabled) StartCoroutine(shootEnemy(2f)); 	
				break;
			case 4: 
				if(isActiveAndEnabled) StartCoroutine(hideEnemy(5f));	
				break;
			case 5: 
				if(isActiveAndEnabled) StartCoroutine(stopEnemy(4f));	
				break;
			case 6: 
				// This starts a second shield coroutine alongside the first; both end after 5 s,
				// so the shield sound plays twice when the shield rises and twice when it drops.
				if(isActiveAndEnabled) StartCoroutine(shieldEnemy(5f));	
				break;
			default:  	
				break;
		}
	}
	
	public IEnumerator shieldEnemyAndShoot(float waitTime)
	{
		//suono scudo
		if(audiosource.isActiveAndEnabled) audiosource.PlayOneShot(audio_shield);
		
		barriera.SetActive(true);
		// Movement halts, but Update keeps assigning the player's position as the destination,
		// ready for Resume.
		agent.Stop();

		float endTime = Time.time + waitTime;
		// Each pass takes about 0.15 s and the time is checked only between passes, so 7 s gives
		// about 47 flashes and can overrun by up to one pass.
		while( Time.time < endTime ){
			rend.material.color = Color.white;
			yield return new WaitForSeconds( 0.1f );
			rend.material.color = Color.blue;
			yield return new WaitForSeconds( 0.05f );
		}
		
		GameObject bulletClone1 = Instantiate (bollanemico, shoot1.transform.position, shoot1.transform.rotation) as GameObject;
		Rigidbody rigidbody1 = bulletClone1.GetComponent<Rigidbody>();
		rigidbody1.AddForce(shoot1.transform.forward * 850);
		Destroy (bulletClone1, 3);

		// The shield stays up for a second waitTime after the shot, so with 7 the whole opening
		// lasts about 14 s.
		yield return new WaitForSeconds(waitTime);
		
		rend.material.color = Color.white;
		
		barriera.SetActive(false);
		
		//suono scudo
		if(audiosource.isActiveAndEnabled) audiosource.PlayOneShot(audio_shield);
		
		agent.destination = player.transform.position;
		agent.Resume();

		// ChangeState first runs 2 s after the shield drops and then every 10 s, so each phase it
		// starts (at most 5 s) ends before the next roll.
		InvokeRepeating("ChangeState", 2f, 10f);
	}

	public IEnumerator shieldEnemy(float waitTime)
	{
		//suono scudo
		if(audiosource.isActiveAndEnabled) audiosource.PlayOneShot(audio_shield);
		
		barriera.SetActive(true);
		
		yield return new WaitForSeconds(waitTime);
		barriera.SetActive(false);
		
		//suono scudo
		if(audiosource.isActiveAndEnabled) audiosource.PlayOneShot(audio_shield);

	}
	
	public IEnumerator stopEnemy(float waitTime)
	{
		agent.Stop();
		
		yield return new WaitForSeconds(waitTime);
		agent.destination = player.transform.position;
		agent.Resume();
	}
	
	public IEnumerator hideEnemy(float waitTime)
	{
		// The array includes this object's own renderers and is captured once, so exactly the same
		// renderers are switched back on.
		Renderer[] renders = GetComponentsInChildren<Renderer>();
		
		foreach (Renderer r in renders) {
			r.enabled = false;
		}
		
		yield return new WaitForSeconds(waitTime);
		foreach (Renderer r in renders) {
			r.enabled = true;
		}
	}

	public IEnumerator shootEnemy(float waitTime)
	{
		// The barrier drops at once, leaving the boss open to damage during the 2 s windup.
		barriera.SetActive(false);
		
		agent.Stop();
		
		float endTime = Time.time + waitTime;
		while( Time.time < endTime ){
			rend.material.color = Color.white;
			yield return new WaitForSeconds( 0.1f );
			rend.material.color = Color.blue;
			yield return new WaitForSeconds( 0.05f );
		}
		
		GameObject bulletClone1 = Instantiate (bollanemico, shoot1.transform.position, shoot1.transform.rotation) as GameObject;
		Rigidbody rigidbody1 = bulletClone1.GetComponent<Rigidbody>();
		rigidbody1.AddForce(shoot1.transform.forward * 850);
		Destroy (bulletClone1, 3);
		
		// This ends on white, which also replaces a red damage tint on rend; the other child
		// renderers keep red.
		rend.material.color = Color.white;
		
		agent.destination = player.transform.position;
		agent.Resume();
	}
	
	private void OnCollisionStay(Collision collision){
		if (collision.collider.gameObject.name.Equals("ThirdPersonController")){
			// This is called on each physics step of continued contact, so time keeps draining
			// beyond the 5 s that OnCollisionEnter takes on first contact.
			levelcontroller.removeSeconds(5);
		}
	}
	
	private void destroyThis(){
		
		//suono esplosione
		audiosource.PlayOneShot(audio_explosion);
		
		if(particle != null){
			particleClone = (GameObject) Instantiate(particle, transform.position, new Quaternion());
			// The explosion clone is a separate object, so it lives its 8 s even after the boss is
			// deactivated below.
			Destroy(particleClone, 8f);
		}

		// These stop the repeating calls, so no volley or new phase starts after death.
		CancelInvoke("ChangeState");
		CancelInvoke("Shoot");
		
		// Deactivating the GameObject also stops its running coroutines.
		gameObject.SetActive(false);
		
		//chiama metodo destroyEnemy nel levelController
		levelcontroller.destroyEnemy();
		
		//controllo se ha vinto il boss
		levelcontroller.winBoss();
	}

	private void OnCollisionEnter(Collision collision){

		if (collision.collider.gameObject.name.Equals("ThirdPersonController")){
			levelcontroller.removeSeconds(5);
		}
		
		// A hit counts only while the barrier is inactive; shielded hits are ignored entirely,
		// with no sound.
		if (collision.collider.gameObject.name.Equals("bulletPistolaPiccola(Clone)") && !barriera.activeSelf){
			lifepoint = lifepoint - GlobalData.DANNO_PISTOLA_PICCOLA;
			if(lifepoint <= 0) {
				destroyThis();
			}else{
				//suono danno
				audiosource.PlayOneShot(audio_damage);
			} 
			
			// This tints every child renderer, not only rend; destroyThis runs first, so the
			// killing hit still recolors the inactive boss.
			if(lifepoint < 20){
				Renderer[] renders = GetComponentsInChildren<Renderer>();
				foreach (Renderer r in renders) {
					r.material.color = Color.red;
				}
			}
		}
		
		if (collision.collider.gameObject.name.Equals("bulletPistolaGrande(Clone)") && !barriera.activeSelf){
			// Starting from 10, three large hits of 4 leave 6, 2 and then -2, so the third hit
			// destroys the boss.
			lifepoint = lifepoint - GlobalData.DANNO_PISTOLA_GRANDE;
			if(lifepoint <= 0) {
				destroyThis();
			}else{
				//suono danno
				audiosource.PlayOneShot(audio_damage);
			}
			 
			if(lifepoint < 20){
				Renderer[] renders = GetComponentsInChildren<Renderer>();
				foreach (Renderer r in renders) {
					r.material.color = Color.red;
				}
			}
		}
    }
	
	/// <summary>
	/// pathPending is checked first because remainingDistance is not meaningful until the path has
	/// been computed.
	/// </summary>
	protected bool AgentDone() {
        //ritorna true se il nostro agente è vicino alla destinazione
        return !agent.pathPending && AgentStopping();
    }
	
	protected bool AgentStopping() {
        //verifica se la distanza reamento è inferiore a quella di arresto (riguarda PathPending) 
        return agent.remainingDistance <= agent.stoppingDistance;
    }
	
}
