using UnityEngine;
using System.Collections;

public class Enemy2AITargetSurvival : MonoBehaviour {
	
	public int lifepoint = 10;
	public bool isBoss = false;
	public bool isSpecial = false;
	public int specialCoins = 150;
	public Transform[] patrolWayPoints;
	public GameObject particle;
	public Renderer rend;
	public Renderer rendPortellone;
	public AudioClip audio_damage;
	public AudioClip audio_explosion;
	public AudioClip audio_flame;
	private AudioSource audiosource;

	protected GameObject particleClone;
	public GameObject fire;
	
	protected NavMeshAgent  agent;
	protected Animator m_Animator;

	
	private GameObject player;
	private SurvivalController survivalcontroller;
	
	private bool isfiring = false;

	private void Start () {
		agent = GetComponent<NavMeshAgent>();
		
		audiosource = Camera.main.transform.GetComponent<AudioSource>();
		
		m_Animator = GetComponent<Animator>();
		survivalcontroller = FindObjectOfType<SurvivalController>();
		player = GameObject.FindGameObjectWithTag("ThirdPersonController");
	}
	
	//aggiorniamo la destinazione per puntare sempre al posto dove 'era' il player
	private void Update () {
		//semplicemente assegniamo come destinazione, la posizione del player
		agent.destination = player.transform.position;
	}
	
	public IEnumerator clearFire(int delay){
		yield return new WaitForSeconds(delay);
		FireOff();
	}
	
	public void FireOn(){
		isfiring = true;
		fire.SetActive(true);
		//suono incendio
		audiosource.PlayOneShot(audio_flame);
		
		StartCoroutine(clearFire(3));
	}
	
	public void FireOff(){
		fire.SetActive(false);
		isfiring = false;
	}
	
	private void OnTriggerStay(Collider collider) {
			
		if (collider.gameObject.name.Equals("ThirdPersonController")){
		  //ottieni direzione tra player e nemico
		  Vector3 direction = collider.transform.position - transform.position;

		  //ottieni angolo tra l'avanti del nemico e la sua direzione del player
		  float angle = Vector3.Angle(direction, transform.forward);

		  if(angle < 40 ){
		    RaycastHit hit;
		    
		    //se il raggio collide, verifica se è il player
		    if (Physics.Raycast(transform.position+transform.up, direction.normalized, out hit, 100)){
		      if (hit.collider.gameObject.name.Equals("ThirdPersonController")){
		      	if(!isfiring) FireOn();
		      }
		    }
		  }
		}
	}
	
	private void OnCollisionStay(Collision collision){
		if (collision.collider.gameObject.name.Equals("ThirdPersonController")){
			survivalcontroller.removelife(1);
		}
	}
	
	private void destroyThis(){	
		//suono esplosione
		audiosource.PlayOneShot(audio_explosion);
		
		if(particle != null){
			particleClone = (GameObject) Instantiate(particle, transform.position, new Quaternion());
			Destroy(particleClone, 1f);
		}
				
		Destroy (gameObject);
	}
	
	private void OnCollisionEnter(Collision collision){
		
		if (collision.collider.gameObject.name.Equals("ThirdPersonController")){
			survivalcontroller.removelife(1);
		}
		
		if (collision.collider.gameObject.name.Equals("bulletPistolaPiccola(Clone)")){
			lifepoint = lifepoint - GlobalData.DANNO_PISTOLA_PICCOLA;
			
			if(lifepoint <= 0) {
				destroyThis();
			}else{
				//suono danno
				audiosource.PlayOneShot(audio_damage);
			}
			
			if(lifepoint < 5 && !isBoss){ 
				rend.material.color = Color.red;
				rendPortellone.material.color = Color.red;
			}

			if(lifepoint < 20 && isBoss) {
				rend.material.color = Color.red;
				rendPortellone.material.color = Color.red;
			}

		}
		
		if (collision.collider.gameObject.name.Equals("bulletPistolaGrande(Clone)")){
			lifepoint = lifepoint - GlobalData.DANNO_PISTOLA_GRANDE;
			
			if(lifepoint <= 0) {
				destroyThis();
			}else{
				//suono danno
				audiosource.PlayOneShot(audio_damage);
			}
			
			if(lifepoint < 5 && !isBoss || lifepoint < 20 && isBoss){
				rend.material.color = Color.red;
				rendPortellone.material.color = Color.red;
			}
		}
		
	}
	
	protected bool AgentDone() {
        //ritorna true se il nostro agente è vicino alla destinazione
        return !agent.pathPending && AgentStopping();
    }
	
	protected bool AgentStopping() {
        //verifica se la distanza reamento è inferiore a quella di arresto (riguarda PathPending) 
        return agent.remainingDistance <= agent.stoppingDistance;
    }
	
}
