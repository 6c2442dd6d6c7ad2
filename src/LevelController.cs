/*
 * Runs one timed level: a countdown in Update ends the level through fail once it drops below
 * zero, while pickups and hits call public methods that add or remove seconds, coins and
 * GlobalData powerup counts and show short messages. The player moves an index next through the
 * buttons array, and that index picks the on-screen counter, the weapon model and the weapon value
 * that ActionShootAim and ShootEffect dispatch on. The firing methods spend ammo and set an
 * animator trigger, and ShootEffect spawns the bullets. The endgame flag, set by fail, win or
 * winBoss, stops the countdown display, the aiming line and firing; the win paths count up a
 * reward in winCoins, and savePrefs writes GlobalData to PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class LevelController : MonoBehaviour
{
	/// <summary>
	/// Level number written into GlobalData.nextlevel after a win, and only when it is higher than
	/// the stored one; loadNextLevel also passes it on as a string.
	/// </summary>
	public int nextlevel;
	public int coinsLivello=10;
	/// <summary>
	/// Starting countdown in seconds, copied into timeLeft by both Awake and Start.
	/// </summary>
	public float secondiDurataLivello=40;
	public GameObject player;
	public Renderer playerRender;
	public Text quantita_colpi;
	public Text message;
	public Text messageRed;
	public Text wincoins;
	public Text secondi;
	public Transform shot;
	public AudioClip audio_fail;
	public AudioClip audio_voice_ohno;
	public AudioClip audio_select;
	public AudioClip audio_hit;
	public AudioClip audio_shield;
	public AudioClip audio_shield_on;
	public AudioClip audio_shield_off;
	public AudioClip audio_coin;
	public AudioClip audio_acquisto;
	public AudioClip audio_shoot;
	public AudioClip audio_shoot_fucile;
	public AudioClip audio_shoot_pistola;
	public AudioClip audio_shoot_mitragliatrice;
	public AudioClip audio_rabbit;
	public AudioClip audio_follow_rabbit;
	public AudioClip audio_win;
	public AudioClip audio_explosion;
	public GameObject rabbit;
	public GameObject cameraWin;
	public GameObject arma1;
	public GameObject arma2;
	public GameObject arma3;
	public GameObject arma4;
	/// <summary>
	/// Indexed by next, with the same index used into GlobalData.quantita, so its order must match
	/// the powerup indices; refresh and the button methods assume it is not empty.
	/// </summary>
	public GameObject[] buttons;
	public GameObject interfaccia_gioco;
	public GameObject interfaccia_pausa;
	public GameObject interfaccia_vittoria;
	public GameObject interfaccia_sconfitta;
	public GameObject button_menu;
    public GameObject particle;
    public GameObject particleGrande;
	public GameObject bulletPistolaPiccola;
	public GameObject bulletPistolaGrande;
	/// <summary>
	/// Each of these arrays is handed to randomize in Start, so exactly one member of each
	/// non-empty array is left active.
	/// </summary>
	public GameObject[] randomOrologi;
	public GameObject[] randomMontete;
	public GameObject[] randomCappelli;
	public GameObject[] randomNemici;
	public GameObject[] randomNemiciSpeciali;
	public Animator m_Animator;
	public GameObject joystick;
	public MyThirdPersonCamera myThirdPersonCamera;
	public  bool isAim;

	/// <summary>
	/// True while either blink coroutine runs; removeSeconds ignores hits and ShieldEffect refuses
	/// a new shield while it is set.
	/// </summary>
	private bool shieldpresent=false;
	/// <summary>
	/// Holds the clear coroutine started by addCoins, addHats and addSeconds so the next such call
	/// can stop it and a new message is not wiped by an older timer.
	/// </summary>
	private IEnumerator clearMessageRoutine;
	private bool seen_follow_the_rabbit=false;
	private bool seen_shield_on;
	private bool seen_shield_off;
	private GameObject particleClone;
    
	/// <summary>
	/// Remaining seconds as a float; hits, pickups and every frame change it, and it keeps falling
	/// in Update even after endgame.
	/// </summary>
	private float timeLeft;
	/// <summary>
	/// Selected slot, kept in the range 0 to buttons.Length - 1 by nextButton and prevButton.
	/// </summary>
	private int next=0;
	private AudioSource audiosource;
	private AudioSource audiosourcewin;
	/// <summary>
	/// Set by refreshArma or by a successful ActionShoot method; ActionShootAim and ShootEffect
	/// only act when it holds 0, 1, 2 or 3.
	/// </summary>
	private int weapon;
	/// <summary>
	/// Whole second shown on the previous frame, or -1 before the first frame, so the first frame
	/// never plays a tick.
	/// </summary>
	private int last_second=-1;
	private bool endgame=false;
	/// <summary>
	/// Count of destroyEnemy calls in this level; winCoins turns it into 5 coins each and then
	/// resets it.
	/// </summary>
	private int enemies=0;
	private LineRenderer linerenderer;
	private Vector3 fwd;
	private int secondi_durata_colpi_gittata_corta=1;
	private int secondi_durata_colpi_gittata_lunga=2;
	private GameObject rabbitClone;
	
	void Start ()
	{
		// Awake sets this as well; Start sets it again so the countdown begins from the full
		// value.
		timeLeft = secondiDurataLivello;
		endgame = false;
		refresh ();
		audiosource = Camera.main.transform.GetComponent<AudioSource> ();
		audiosourcewin = cameraWin.transform.GetComponent<AudioSource> ();
		arma1.SetActive (false);
		arma2.SetActive (false);
		arma3.SetActive (false);
		arma4.SetActive (false);

		// Keeps the device screen awake for the whole level.
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		enemies = 0;
		joystick.SetActive (true);
		randomize (randomOrologi);
		randomize (randomCappelli);
		randomize (randomMontete);
		randomize (randomNemici);
		randomize (randomNemiciSpeciali);
		// Builds the red aiming line in code; Update moves both ends every frame, and showLine
		// only switches it on or off.
		linerenderer = gameObject.AddComponent<LineRenderer> ();
		linerenderer.SetVertexCount (2);
		linerenderer.SetWidth (0.1f, 0.1f);
		linerenderer.material = new Material (Shader.Find ("Mobile/Particles/Additive")); 
		linerenderer.SetColors (Color.red, Color.red);
		linerenderer.enabled = false;
		

	}

	/// <summary>
	/// Hides every object in the array, then activates one picked by Random.Range with an exclusive
	/// upper bound, so the index is 0 to Length - 1; a null or empty array is left alone.
	/// </summary>
	void randomize(GameObject[] oggetti)
	{
		if (oggetti != null && oggetti.Length>0) {
			//set inactive
			for (int i = 0; i < oggetti.Length; i++) {
				oggetti [i].SetActive (false);
			}
			int scelta = Random.Range (0, oggetti.Length);
			oggetti [scelta].SetActive (true);
		}
	}
	void Update ()
	{
		// While paused Time.timeScale is 0, so deltaTime is 0 and the countdown stops.
		timeLeft -= Time.deltaTime;
		if (!endgame) {
			if (timeLeft < 0) {
				secondi.text = "";
				fail ();
			} else {
				// Plays a tick each time the whole second changes while the shown value is 10 or
				// less and above 0: going from 10 to 9 ticks, and going from 1 to 0 ticks, but
				// nothing ticks once 0 has been shown.
				if (last_second > 0 && last_second != (int)timeLeft && last_second < 11) {
					audiosource.PlayOneShot (audio_select);
				}
				secondi.text = "" + (int)timeLeft;
				last_second = (int)timeLeft;
			}
			if (Input.GetKeyDown (KeyCode.Escape)) {
				pauseOn ();
			}

			// The line runs from the shot point to a point 20 units ahead along its local forward
			// axis, so the shot transform's scale also changes the line length.
			fwd = shot.transform.TransformPoint (Vector3.forward * 20);
			linerenderer.SetPosition (0, shot.transform.position);
			linerenderer.SetPosition (1, fwd);
		}

	}

	/// <summary>
	/// Has no effect after endgame, so a late call cannot bring the line back after fail has hidden
	/// it.
	/// </summary>
	public void showLine(bool value)
	{
		if (!endgame) {
			linerenderer.enabled = value;
		}
	}

	public void destroyEnemy()
	{
		enemies++;
	}

	/// <summary>
	/// WaitForSeconds uses scaled time, so a pause also delays the clear.
	/// </summary>
	public IEnumerator clearMessage (int delay)
	{
		yield return new WaitForSeconds (delay);
		message.text = "";
	}

	/// <summary>
	/// Besides the red text, this resets the player tint to white, even when a blink coroutine is
	/// still running.
	/// </summary>
	public IEnumerator clearMessageRed (int delay)
	{
		yield return new WaitForSeconds (delay);
		messageRed.text = "";
		playerRender.material.color = Color.white;
	}

	/// <summary>
	/// Alternates white for 0.1 s and red for 0.05 s until waitTime has passed, so 3 seconds gives
	/// about 20 flashes; shieldpresent stays set the whole time, which makes the player immune to
	/// further hits.
	/// </summary>
	public IEnumerator blinkPlayer (float waitTime)
	{
		shieldpresent = true;
		float endTime = Time.time + waitTime;
		while (Time.time < endTime) {
			playerRender.material.color = Color.white;
			yield return new WaitForSeconds (0.1f);
			playerRender.material.color = Color.red;
			yield return new WaitForSeconds (0.05f);
		}
		playerRender.material.color = Color.white;
		shieldpresent = false;
	}

	/// <summary>
	/// A hit with no active blink costs secondi seconds, shows the red message for 5 seconds and
	/// starts a 3-second immune blink; hits during any blink, including a shield, do nothing.
	/// </summary>
	public void removeSeconds (int secondi)
	{

		if (!shieldpresent) {
			audiosource.PlayOneShot (audio_hit);
			messageRed.text = "-" + secondi + " seconds";
			timeLeft -= secondi;
			StartCoroutine (clearMessageRed (5));
			StartCoroutine (blinkPlayer (3));
		}

	}

	/// <summary>
	/// Stopping the earlier clear first means a second pickup keeps its message for the full 5
	/// seconds: coins at t=0 and seconds at t=3 leave the text until t=8.
	/// </summary>
	public void addCoins (int coinsToAdd)
	{
		if (clearMessageRoutine != null) StopCoroutine (clearMessageRoutine);
		GlobalData.CREDITI += coinsToAdd;
		message.text = "+" + coinsToAdd + " coins !!!";
		StartCoroutine (clearMessageRoutine = clearMessage (5));
	}

	public void addHats(int cappelli)
	{
		if (clearMessageRoutine != null) StopCoroutine (clearMessageRoutine);
		// Changing the hat count calls refresh so the counter updates when the hat slot is the
		// selected one.
		GlobalData.quantita[GlobalData.POWERUP_CAPPELLO] += cappelli;
		refresh ();
		message.text = "+" + cappelli + " hat !!!";
		StartCoroutine (clearMessageRoutine = clearMessage (5));
	}

	public void addSeconds (int secondi)
	{
		if (clearMessageRoutine != null) StopCoroutine (clearMessageRoutine);
		timeLeft += secondi;
		message.text = "+" + secondi + " seconds !!!";
		StartCoroutine (clearMessageRoutine = clearMessage (5));
	}

	/// <summary>
	/// Refreshes the counter every call, but the hint text and voice play only the first time for
	/// this controller; its clear timer is not stored in clearMessageRoutine, so it can also wipe a
	/// later message.
	/// </summary>
	public void followRabbit()
	{
		refresh();
		if (!seen_follow_the_rabbit) {
			message.text = "Follow the rabbit !";
			StartCoroutine (clearMessage (2));
			if (audiosource.isActiveAndEnabled) {
				audiosource.PlayOneShot (audio_follow_rabbit);
			}
			seen_follow_the_rabbit = true;
		}
	}

	/// <summary>
	/// This clear is not tracked, so it is not cancelled by later messages and may clear them
	/// early.
	/// </summary>
	public void showMessage(string messaggio, int seconds)
	{
		message.text = messaggio;
		StartCoroutine (clearMessage (seconds));
	}

	/// <summary>
	/// The Shield ON text and sound play only on the first shield of this controller; the shield
	/// sound plays every time.
	/// </summary>
	public void invisibility (int secondi)
	{
		if (!seen_shield_on) {
			seen_shield_on = true;
			message.text = "Shield ON";
			StartCoroutine (clearMessage (2));
			if (audiosource.isActiveAndEnabled) {
				audiosource.PlayOneShot (audio_shield_on);
			}
		}
		if (audiosource.isActiveAndEnabled) {
			audiosource.PlayOneShot (audio_shield);
		}

		refresh ();
		StartCoroutine (blinkPlayerShield (secondi));
		
	}

	/// <summary>
	/// Cycles through five translucent tints at 0.05 s each, 0.25 s a pass, so an 8-second shield
	/// gives about 32 passes; shieldpresent blocks hits and new shields until it ends.
	/// </summary>
	public IEnumerator blinkPlayerShield (float waitTime)
	{
		shieldpresent = true;
		float endTime = Time.time + waitTime;
		while (Time.time < endTime) {
			playerRender.material.color = new Color (153/255f, 153/255f, 00, 0.1f);
			yield return new WaitForSeconds (.05f);
			playerRender.material.color = new Color (200/255f, 200/255f, 200/255f, 0.1f);
			yield return new WaitForSeconds (.05f);
			playerRender.material.color = new Color (100/255f, 100/255f, 100/255f, 0.1f);
			yield return new WaitForSeconds (.05f);
			playerRender.material.color = new Color (200/255f, 200/255f, 200/255f, 0.1f);
			yield return new WaitForSeconds (.05f);
			playerRender.material.color = new Color (152/255f, 153/255f, 00, 0.1f);
			yield return new WaitForSeconds (.05f);
		}
		// As with Shield ON, the Shield OFF message and sound appear only the first time.
		if (!seen_shield_off) {
			if (audiosource.isActiveAndEnabled) {
				audiosource.PlayOneShot (audio_shield_off);
			}
			message.text = "Shield OFF";
			StartCoroutine (clearMessage (2));
			seen_shield_off = true;
		}

		if (audiosource.isActiveAndEnabled) {
			audiosource.PlayOneShot (audio_shield);
		}
		playerRender.material.color = Color.white;
		shieldpresent = false;
	}
	
	void Awake ()
	{
	
		timeLeft = secondiDurataLivello;
		joystick.SetActive (true);
	
	}
	
	/// <summary>
	/// Shows only the selected button and sets the ammo counter, with the infinity sign for the
	/// slot equal to POWERUP_PISTOLA; it does not touch the weapon models or weapon.
	/// </summary>
	public void refresh ()
	{
		for (int i=0; i<buttons.Length; i++) {
			buttons [i].SetActive (false);
		}
		buttons [next].SetActive (true);
		if (next == GlobalData.POWERUP_PISTOLA) {
			quantita_colpi.text = "∞";
		} else {
			quantita_colpi.text = "" + GlobalData.quantita [next];
		}
	}
	/// <summary>
	/// Same as refresh, plus refreshArma, which shows the model for next and sets weapon;
	/// ShootEffect calls this first so the model reappears on each shot.
	/// </summary>
	public void showWeapon ()
	{
		for (int i=0; i<buttons.Length; i++) {
			buttons [i].SetActive (false);
		}
		buttons [next].SetActive (true);
		if (next == GlobalData.POWERUP_PISTOLA) {
			quantita_colpi.text = "∞";
		} else {
			quantita_colpi.text = "" + GlobalData.quantita [next];
		}

		refreshArma (next);



	}

	public void NoWeapon ()
	{

		arma1.SetActive (false);
		arma2.SetActive (false);
		arma3.SetActive (false);
		arma4.SetActive (false);
	}

	/// <summary>
	/// The parameter hides the next field; the models are matched to slots 0 to 3 by position, and
	/// any other value changes nothing.
	/// </summary>
	public void refreshArma (int next)
	{
		
		if (next == 0) {
			
			arma1.SetActive (true);
			arma2.SetActive (false);
			arma3.SetActive (false);
			arma4.SetActive (false);

			weapon = GlobalData.POWERUP_PISTOLA;
		} else if (next == 1) {
			
			arma1.SetActive (false);
			arma2.SetActive (true);
			arma3.SetActive (false);
			arma4.SetActive (false);

			weapon = GlobalData.POWERUP_FUCILE;
		} else if (next == 2) {
			
			arma1.SetActive (false);
			arma2.SetActive (false);
			arma3.SetActive (true);
			arma4.SetActive (false);

			weapon = GlobalData.POWERUP_PISTOLA2;
		} else if (next == 3) {
			
			arma1.SetActive (false);
			arma2.SetActive (false);
			arma3.SetActive (false);
			arma4.SetActive (true);

			weapon = GlobalData.POWERUP_MITRAGLIATRICE;
		} 
	}

	/// <summary>
	/// Moves forward with wrap-around: with 4 buttons, 3 goes to 4 and is reset to 0.
	/// </summary>
	public void nextButton ()
	{
		audiosource.PlayOneShot (audio_select);
		for (int i=0; i<buttons.Length; i++) {
			buttons [i].SetActive (false);
		}
		next++;
		if (next == buttons.Length)
			next = 0;
		
		buttons [next].SetActive (true);
		if (next == GlobalData.POWERUP_PISTOLA) {
			quantita_colpi.text = "∞";
		} else {
			quantita_colpi.text = "" + GlobalData.quantita [next];
		}
		// refreshArma updates weapon for the new slot, then NoWeapon hides every model again, so
		// changing slots leaves no model visible until the next shot calls showWeapon.
		refreshArma (next);
		NoWeapon ();

	}

	public void prevButton ()
	{
		audiosource.PlayOneShot (audio_select);
		for (int i=0; i<buttons.Length; i++) {
			buttons [i].SetActive (false);
		}
		// Moves back with wrap-around: with 4 buttons, 0 becomes 4 and the decrement gives 3.
		if (next == 0)
			next = buttons.Length;
		
		next--;
		buttons [next].SetActive (true);
		if (next == GlobalData.POWERUP_PISTOLA) {
			quantita_colpi.text = "∞";
		} else {
			quantita_colpi.text = "" + GlobalData.quantita [next];
		}
		refreshArma (next);
		NoWeapon ();
	}
	
	public void pauseOn ()
	{
		audiosource.PlayOneShot (audio_select);
		// Freezing timeScale stops the countdown and all WaitForSeconds timers; retry and the menu
		// loaders set it back to 1 because the value carries over into the next scene.
		Time.timeScale = 0; 
		joystick.SetActive (false);
		interfaccia_gioco.SetActive (false);
		interfaccia_pausa.SetActive (true);
	}
	
	public void pauseOff ()
	{
		audiosource.PlayOneShot (audio_select);
		Time.timeScale = 1; 
		joystick.SetActive (true);
		interfaccia_pausa.SetActive (false);
		interfaccia_gioco.SetActive (true);
	}
	
	/// <summary>
	/// Hides the play and pause screens, switches from the main camera to cameraWin, whose
	/// AudioSource winCoins uses, and starts the reward count with the whole seconds left.
	/// </summary>
	public void win ()
	{
		button_menu.SetActive (false);
		joystick.SetActive (false);
		interfaccia_gioco.SetActive (false);
		interfaccia_pausa.SetActive (false);
		interfaccia_vittoria.SetActive (true);
		interfaccia_sconfitta.SetActive (false);
		
		//VITTORIA
		endgame = true;
		// The menu button stays hidden until winCoins has finished and saved.
		m_Animator.SetTrigger ("Win");
		cameraWin.SetActive (true);
		Camera.main.gameObject.SetActive (false);
        
		StartCoroutine (winCoins (coinsLivello, (int)timeLeft));
	}

	/// <summary>
	/// Unlike win, this keeps the main camera and plays the explosion and win sounds on it;
	/// winCoins still plays its count sound through cameraWin's source only if that source is
	/// active and enabled.
	/// </summary>
	public void winBoss ()
	{
		joystick.SetActive (false);
		button_menu.SetActive (false);
		interfaccia_gioco.SetActive (false);
		interfaccia_pausa.SetActive (false);
		interfaccia_vittoria.SetActive (true);
		interfaccia_sconfitta.SetActive (false);
		
        
		endgame = true;
		m_Animator.SetTrigger ("Win");
		
		audiosource.Stop ();
		audiosource.PlayOneShot (audio_explosion); 
		audiosource.PlayOneShot (audio_win); 
		

		StartCoroutine (winCoins (coinsLivello, (int)timeLeft));
	}
    
	/// <summary>
	/// Shows the tally in two loops of 0.01 s steps: first totalenemies updates with a fixed total,
	/// then a count from 1 to the real total. For 10 level coins, 12 seconds and 3 enemies,
	/// totalenemies is 15 and total is 37, and the purchase sound plays at 3, 6, through 36, so 12
	/// times.
	/// </summary>
	public IEnumerator winCoins (int coins, int seconds)
	{
		int totalenemies = enemies * 5;
		for (int i = 1; i <= totalenemies; i++) {
			yield return new WaitForSeconds (.01f);
			wincoins.text = "level coins    " + coins + 
				"\nseconds left    " + seconds + 
				"\n" + enemies + "  enemies    " + totalenemies + 
				"\ntotal coins    " + totalenemies;
		}
		int total = coins + seconds + totalenemies;
		for (int i = 1; i <= total; i++) {
			yield return new WaitForSeconds (.01f);
			if (i % 3 == 0) {
				if (audiosourcewin.isActiveAndEnabled) {
					audiosourcewin.PlayOneShot (audio_acquisto); 
				}
			}
			wincoins.text = "level coins    " + coins + 
                            "\nseconds left    " + seconds +
                            "\n" + enemies + "  enemies    " + totalenemies +
                            "\ntotal coins    " + i;
		}
		
		
		
		// The credits are added only after both loops end, so leaving the scene during the count
		// loses the reward.
		enemies = 0;
		GlobalData.CREDITI += total;
		// The unlocked level only goes up, so replaying an earlier level never lowers it.
		if (GlobalData.nextlevel < nextlevel) {
			GlobalData.nextlevel = nextlevel;
		}
		savePrefs ();
		button_menu.SetActive (true);
	}

	/// <summary>
	/// Writes credits, the six powerup counts and the unlocked level to PlayerPrefs; fail calls it
	/// too, so ammo spent in a lost level stays spent.
	/// </summary>
	private void savePrefs(){
		PlayerPrefs.SetInt (GlobalData.SAVE_CREDITI, GlobalData.CREDITI);
		PlayerPrefs.SetInt (GlobalData.SAVE_PISTOLA, GlobalData.quantita[GlobalData.POWERUP_PISTOLA]);
		PlayerPrefs.SetInt (GlobalData.SAVE_FUCILE, GlobalData.quantita[GlobalData.POWERUP_FUCILE]);
		PlayerPrefs.SetInt (GlobalData.SAVE_PISTOLA2, GlobalData.quantita[GlobalData.POWERUP_PISTOLA2]);
		PlayerPrefs.SetInt (GlobalData.SAVE_MITRAGLIATRICE, GlobalData.quantita[GlobalData.POWERUP_MITRAGLIATRICE]);
		PlayerPrefs.SetInt (GlobalData.SAVE_SCUDI, GlobalData.quantita[GlobalData.POWERUP_SCUDO]);
		PlayerPrefs.SetInt (GlobalData.SAVE_CAPPELLI, GlobalData.quantita[GlobalData.POWERUP_CAPPELLO]);
		PlayerPrefs.SetInt (GlobalData.SAVE_NEXTLEVEL, GlobalData.nextlevel);
	}
    
    
    
	/// <summary>
	/// Only before endgame: leaves a particle effect at the player's last position for 8 seconds,
	/// hides the player and ends the level through fail.
	/// </summary>
	public void falldeath()
	{
        if (!endgame) {
            particleClone = Instantiate (particle, player.transform.position, new Quaternion ()) as GameObject;
            Destroy (particleClone, 8);
            player.SetActive (false);
            fail ();
        }
	}

	/// <summary>
	/// The endgame check makes this run once; the countdown, a fall or any other caller end up
	/// here, and it saves progress and shows the loss screen.
	/// </summary>
	public void fail ()
	{
        if (!endgame) {
            joystick.SetActive (false);

            endgame = true;

            audiosource.Stop ();
            audiosource.PlayOneShot (audio_fail); 
            audiosource.PlayOneShot (audio_voice_ohno); 
            
            m_Animator.SetTrigger ("Fail");

            interfaccia_gioco.SetActive (false);
            interfaccia_pausa.SetActive (false);
            interfaccia_vittoria.SetActive (false);
            interfaccia_sconfitta.SetActive (true);

            // Hidden here because showLine cannot turn it back on once endgame is set.
            linerenderer.enabled = false;

            savePrefs ();
        }
	}
	
	public void retry ()
	{
		Time.timeScale = 1; 
		joystick.SetActive (true);
		// Reloading the current scene builds a new controller, so timeLeft, enemies and the seen
		// flags start again.
		Application.LoadLevel (Application.loadedLevel);
	}
	
	public void loadMenu ()
	{
		joystick.SetActive (true);
		Time.timeScale = 1;
		Application.LoadLevel ("menu");
	}
	
	public void loadLevels ()
	{
		joystick.SetActive (true);
		Time.timeScale = 1;
		Application.LoadLevel ("levels");
	}
	
	public void quit ()
	{
		Application.Quit ();
	}

	public void ActionFail ()
	{
		m_Animator.SetTrigger ("Fail");
	}

	/// <summary>
	/// Fires whatever weapon the selected slot set; a weapon value outside 0 to 3 does nothing.
	/// </summary>
	public void ActionShootAim ()
	{
		if (endgame)
			return;
        switch (weapon) {
        case 0:
            ActionShootPistol ();
            break;
        case 1:
            ActionShootFucile ();
            break;
        case 2:
            ActionShootPistol2 ();
            break;
        case 3:
            ActionShootMitragliatrice ();
            break;
        
        }

		
	}

	/// <summary>
	/// The pistol has no ammo count and always triggers the Shoot animation.
	/// </summary>
	public void ActionShootPistol ()
	{
		if (endgame)
			return;
		weapon = GlobalData.POWERUP_PISTOLA;
		m_Animator.SetTrigger ("Shoot");
	}

	/// <summary>
	/// Spends one shot before triggering the animation; with 0 left it only plays the select sound,
	/// and weapon keeps its old value.
	/// </summary>
	public void ActionShootFucile ()
	{
		if (endgame)
			return;
		int colpi = GlobalData.quantita [GlobalData.POWERUP_FUCILE];
		if (colpi > 0) {
			GlobalData.quantita [GlobalData.POWERUP_FUCILE]--;
			weapon = GlobalData.POWERUP_FUCILE;
			m_Animator.SetTrigger ("Shoot");
		} else {
			if (audiosource.isActiveAndEnabled) {
				audiosource.PlayOneShot (audio_select);
			}
		}
	}

	public void ActionShootPistol2 ()
	{
		if (endgame)
			return;
		int colpi = GlobalData.quantita [GlobalData.POWERUP_PISTOLA2];
		if (colpi > 0) {
			GlobalData.quantita [GlobalData.POWERUP_PISTOLA2]--;
			weapon = GlobalData.POWERUP_PISTOLA2;
			m_Animator.SetTrigger ("Shoot");
		} else {
			if (audiosource.isActiveAndEnabled) {
				audiosource.PlayOneShot (audio_select);
			}
		}
	}

	public void ActionShootMitragliatrice ()
	{
		if (endgame)
			return;
		int colpi = GlobalData.quantita [GlobalData.POWERUP_MITRAGLIATRICE];
		if (colpi > 0) {
			GlobalData.quantita [GlobalData.POWERUP_MITRAGLIATRICE]--;
			weapon = GlobalData.POWERUP_MITRAGLIATRICE;
			m_Animator.SetTrigger ("Shoot");
		} else {
			if (audiosource.isActiveAndEnabled) {
				audiosource.PlayOneShot (audio_select);
			}
		}
	}

	/// <summary>
	/// Needs a shield in stock and no blink running, so a shield cannot start during the 3-second
	/// hit blink or stack on itself; it then lasts 8 seconds.
	/// </summary>
	public void ShieldEffect ()
	{
		int colpi = GlobalData.quantita [GlobalData.POWERUP_SCUDO];
		if (colpi > 0 && !shieldpresent) {
			GlobalData.quantita [GlobalData.POWERUP_SCUDO]--;
			invisibility (8);
		} else {
			if (audiosource.isActiveAndEnabled) {
				audiosource.PlayOneShot (audio_select);
			}
		}
	}

	/// <summary>
	/// Spends one hat, shows a 2-second particle and an 8-second rabbit at the player's position,
	/// and followRabbit refreshes the counter.
	/// </summary>
	public void RabbitEffect ()
	{
		int colpi = GlobalData.quantita [GlobalData.POWERUP_CAPPELLO];
		if (colpi > 0) {
			if (audiosource.isActiveAndEnabled) {
				audiosource.PlayOneShot (audio_rabbit);
			}

			GlobalData.quantita [GlobalData.POWERUP_CAPPELLO]--;
            particleClone = Instantiate(particle, player.transform.position, new Quaternion ()) as GameObject;
            Destroy(particleClone, 2);
			rabbitClone = Instantiate (rabbit, player.transform.position, new Quaternion ()) as GameObject;

			Destroy (rabbitClone, 8);

			followRabbit ();

		} else {
			if (audiosource.isActiveAndEnabled) {
				audiosource.PlayOneShot (audio_select);
			}
		}
	}

	/// <summary>
	/// Spawns bullets for the current weapon, which the ActionShoot methods set before triggering
	/// Shoot; each case does nothing if its bullet prefab is unassigned.
	/// </summary>
	public void ShootEffect ()
	{

		showWeapon ();
        switch (weapon) {
        case 0:
            
            if (bulletPistolaPiccola != null) {
                if (audiosource.isActiveAndEnabled) {
                    audiosource.PlayOneShot (audio_shoot); 
                }
                GameObject g = Instantiate (bulletPistolaPiccola, shot.transform.position, shot.transform.rotation) as GameObject;
                Rigidbody rb = g.GetComponent<Rigidbody> ();
                rb.AddForce (shot.transform.forward * 650f);
                // Short-range bullets live 1 second and long-range ones 2 seconds, which sets how
                // far each travels.
                Destroy (g, secondi_durata_colpi_gittata_corta);
            }

            break;
        case 1:
            if (bulletPistolaPiccola != null) {

                if (audiosource.isActiveAndEnabled) {
                    audiosource.PlayOneShot (audio_shoot_fucile); 
                }
                Vector3 a = shot.transform.position;
                // The three bullets are spread 0.4 units down and up in world space, not in the
                // shot's local axes, so the spread does not turn with the aim.
                Vector3 b = new Vector3(a.x, a.y-0.4f, a.z);
                Vector3 c = new Vector3(a.x, a.y+0.4f, a.z);
                GameObject g1 = Instantiate (bulletPistolaPiccola, a, shot.transform.rotation) as GameObject;
                GameObject g2 = Instantiate (bulletPistolaPiccola, b, shot.transform.rotation) as GameObject;
                GameObject g3 = Instantiate (bulletPistolaPiccola, c, shot.transform.rotation) as GameObject;
                Rigidbody rb1 = g1.GetComponent<Rigidbody> ();
                Rigidbody rb2 = g2.GetComponent<Rigidbody> ();
                Rigidbody rb3 = g3.GetComponent<Rigidbody> ();
                rb1.AddForce (shot.transform.forward * 750f);
                rb2.AddForce (shot.transform.forward * 750f);
                rb3.AddForce (shot.transform.forward * 750f);

                // These use the longer 2-second lifetime, unlike the other cases.
                Destroy (g1, secondi_durata_colpi_gittata_lunga);
                Destroy (g2, secondi_durata_colpi_gittata_lunga);
                Destroy (g3, secondi_durata_colpi_gittata_lunga);
                if (particle != null) {
                    particleClone = Instantiate (particle, shot.transform.position, new Quaternion ()) as GameObject;
                    Destroy (particleClone, 2);
                }
            }
            break;
        case 2:
            if (bulletPistolaGrande != null) {
                if (audiosource.isActiveAndEnabled) {
                    audiosource.PlayOneShot (audio_shoot_pistola); 
                }
                GameObject g = Instantiate (bulletPistolaGrande, shot.transform.position, shot.transform.rotation) as GameObject;
                Rigidbody rb = g.GetComponent<Rigidbody> ();
                rb.AddForce (shot.transform.forward * 650f);
                Destroy (g, secondi_durata_colpi_gittata_corta);
            }

            break;
        case 3:
            if (bulletPistolaPiccola != null) {
                if (audiosource.isActiveAndEnabled) {
                    audiosource.PlayOneShot (audio_shoot_mitragliatrice); 
                }
                // Nine bullets: the centre, two vertical offsets and six offsets moving along x, y
                // and z together, all in world space, sharing one forward force.
                Vector3 a = shot.transform.position;
                Vector3 b1 = new Vector3(a.x, a.y-0.4f, a.z);//sotto
                Vector3 c1 = new Vector3(a.x, a.y+0.4f, a.z);//sopra
                Vector3 d1 = new Vector3(a.x+0.4f, a.y, a.z+0.4f);
                Vector3 e1 = new Vector3(a.x+0.3f, a.y+0.3f, a.z+0.3f);
                Vector3 f1 = new Vector3(a.x+0.3f, a.y-0.3f, a.z+0.3f);
                Vector3 g1 = new Vector3(a.x-0.4f, a.y, a.z-0.4f);
                Vector3 h1 = new Vector3(a.x-0.3f, a.y+0.3f, a.z-0.3f);//diag-vicino-sopra-1
                Vector3 i1 = new Vector3(a.x-0.3f, a.y-0.3f, a.z-0.3f);//diag-vicino-basso-1
                GameObject g1a = Instantiate (bulletPistolaPiccola, a, shot.transform.rotation) as GameObject;
                GameObject g2a = Instantiate (bulletPistolaPiccola, b1, shot.transform.rotation) as GameObject;
                GameObject g3a = Instantiate (bulletPistolaPiccola, c1, shot.transform.rotation) as GameObject;
                GameObject g4a = Instantiate (bulletPistolaPiccola, d1, shot.transform.rotation) as GameObject;
                GameObject g5a = Instantiate (bulletPistolaPiccola, e1, shot.transform.rotation) as GameObject;
                GameObject g6a = Instantiate (bulletPistolaPiccola, f1, shot.transform.rotation) as GameObject;
                GameObject g7a = Instantiate (bulletPistolaPiccola, g1, shot.transform.rotation) as GameObject;
                GameObject g8a = Instantiate (bulletPistolaPiccola, h1, shot.transform.rotation) as GameObject;
                GameObject g9a = Instantiate (bulletPistolaPiccola, i1, shot.transform.rotation) as GameObject;
                Rigidbody rb1 = g1a.GetComponent<Rigidbody> ();
                Rigidbody rb2 = g2a.GetComponent<Rigidbody> ();
                Rigidbody rb3 = g3a.GetComponent<Rigidbody> ();
                Rigidbody rb4 = g4a.GetComponent<Rigidbody> ();
                Rigidbody rb5 = g5a.GetComponent<Rigidbody> ();
                Rigidbody rb6 = g6a.GetComponent<Rigidbody> ();
                Rigidbody rb7 = g7a.GetComponent<Rigidbody> ();
                Rigidbody rb8 = g8a.GetComponent<Rigidbody> ();
                Rigidbody rb9 = g9a.GetComponent<Rigidbody> ();
                rb1.AddForce (shot.transform.forward * 750f);
                rb2.AddForce (shot.transform.forward * 750f);
                rb3.AddForce (shot.transform.forward * 750f);
                rb4.AddForce (shot.transform.forward * 750f);
                rb5.AddForce (shot.transform.forward * 750f);
                rb6.AddForce (shot.transform.forward * 750f);
                rb7.AddForce (shot.transform.forward * 750f);
                rb8.AddForce (shot.transform.forward * 750f);
                rb9.AddForce (shot.transform.forward * 750f);

                // All nine use the 1-second lifetime, so this burst reaches less far than the
                // three-bullet shot.
                Destroy (g1a, secondi_durata_colpi_gittata_corta);
                Destroy (g2a, secondi_durata_colpi_gittata_corta);
                Destroy (g3a, secondi_durata_colpi_gittata_corta);
                Destroy (g4a, secondi_durata_colpi_gittata_corta);
                Destroy (g5a, secondi_durata_colpi_gittata_corta);
                Destroy (g6a, secondi_durata_colpi_gittata_corta);
                Destroy (g7a, secondi_durata_colpi_gittata_corta);
                Destroy (g8a, secondi_durata_colpi_gittata_corta);
                Destroy (g9a, secondi_durata_colpi_gittata_corta);
                if (particleGrande != null) {
                    particleClone = Instantiate (particleGrande, shot.transform.position, new Quaternion ()) as GameObject;
                    Destroy (particleClone, 2);
                }
            }
            break;
        }
	}

	/// <summary>
	/// Hands the level number to the loading scene through GlobalData.level_to_load as a string;
	/// unlike retry and the menu loaders it leaves Time.timeScale as it is.
	/// </summary>
	public void loadNextLevel(){
		joystick.SetActive (true);
		GlobalData.level_to_load = "" + nextlevel;
		Application.LoadLevel ("loading");
	}
}
