using UnityEngine;

public class EnemyAI : MonoBehaviour {
	
	public int lifepoint = 10;
	public Transform[] patrolWayPoints;
	public GameObject particle;
	public Renderer rend;
	public bool isSpecial = false;
	public int specialCoins = 50;
	public AudioClip audio_damage;
	public AudioClip audio_explosion;
	private AudioSource audiosource;

	protected GameObject particleClone;
	
	protected NavMeshAgent  agent;
	
	private bool inseguimento;
	private int next = 0;
	
	private LevelController levelcontroller;
	
	private void Start () {
		
		agent = GetComponent<NavMeshAgent>();
		
		if(patrolWayPoints.Length > 0) agent.destination = patrolWayPoints[next].position;
		
		audiosource = Camera.main.transform.GetComponent<AudioSource>();
		
		levelcontroller = FindObjectOfType<LevelController>();
	}
	
	private void Update () {
		//controlla che gli waypoint siano stati assegnati, che non ci siano nemici in vista
		//e che abbiamo raggiunto la destinazione
		if (patrolWayPoints.Length > 0 && !inseguimento && AgentDone()) {
			
			//se siamo alla fine del percorso, torniamo all'inizio
			if(next == patrolWayPoints.Length - 1){
				
				//se e' speciale lo disattiviamo quando raggiungiamo l'ultimo waypoint
				if(isSpecial) gameObject.SetActive(false); 
				
				else next = 0;
			}
			
			else next ++;
			
			//assegniamo un'altra destinazione e ricominciamo il ciclo
			if(isActiveAndEnabled) agent.destination = patrolWayPoints[next].position;
		}

		if(isSpecial && lifepoint >= 5){
			rend.material.color = Color.yellow;
		}
	}
	
	private void destroyThis(){
		
		//se è assegnato un oggetto particellare ne creiamo una copia e modifichiamo il suo cleanup
		if(particle != null){
			particleClone = (GameObject) Instantiate(particle, transform.position, new Quaternion());
			Destroy(particleClone, 2f);
		}
		
		//suono esplosione
		audiosource.PlayOneShot(audio_explosion);
		// questo va messo per non bloccare l'audio, viene disattivato il game oject 
		// attaccati suoni non viene invece cancellato, quindi l'oggetto particellare deve
		// per forzza cancellarsi da solo. altrimenti devi aspettare che finiscano i suoni
		gameObject.SetActive(false); 

		//chiama metodo destroyEnemy nel levelController
		levelcontroller.destroyEnemy();
			
		if(isSpecial) levelcontroller.addCoins(specialCoins);
	}
	
	
	private void OnCollisionStay(Collision collision){
		if (collision.collider.gameObject.name.Equals("ThirdPersonController")){
			levelcontroller.removeSeconds(3);
		}
	}
	
	private void OnCollisionEnter(Collision collision){
		
		if (collision.collider.gameObject.name.Equals("ThirdPersonController")){
			levelcontroller.removeSeconds(3);
		}
		
		//togli i punti vita solamente se collidi con i proiettili
		if (collision.collider.gameObject.name.Equals("bulletPistolaPiccola(Clone)")){
			lifepoint = lifepoint - GlobalData.DANNO_PISTOLA_PICCOLA;
			
			if(lifepoint <= 0) {
				destroyThis();
			}else{
				//suono danno
				audiosource.PlayOneShot(audio_damage);
			}
			
			if(lifepoint < 5){
				rend.material.color = Color.red;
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
			
			if(lifepoint < 5){
				rend.material.color = Color.red;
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
