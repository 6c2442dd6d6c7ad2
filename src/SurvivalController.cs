/*
 * Runs a survival round in which seconds survived are the score. It spawns enemy waves on a timer,
 * with more enemies per wave as time passes, and tracks three lives with heart icons and a
 * blinking shield after each hit. It switches between the game, pause and defeat panels. Start
 * must run first, because it creates the aim line and fetches the audio source that the later
 * methods use. fail freezes time, and retry and loadMenu restore the time scale before loading a
 * scene.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityStandardAssets.Characters.ThirdPerson;
using UnityStandardAssets.CrossPlatformInput;

public class SurvivalController : MonoBehaviour
{
    public Renderer playerRender;
    public Text secondi, message, score, record;
    public GameObject bulletPistolaPiccola;
    public Transform shot;
    public GameObject arma;
    public GameObject particleGrande;
    public GameObject interfaccia_gioco;
    public GameObject interfaccia_pausa;
    public GameObject interfaccia_sconfitta;
    public AudioClip audio_shoot_mitragliatrice, audio_hit, audio_fail, audio_win;
    public GameObject bollanemicosurvival;
    public Image vita1, vita2, vita3;
    public Sprite cuore, cuorevuoto;
    public Animator m_Animator;
    public MyThirdPersonCamera myThirdPersonCamera;

    /// <summary>
    /// Seconds survived at normal time scale; it drives both the on-screen counter and the final
    /// score, truncated to whole seconds.
    /// </summary>
    private float timePassed;
    private GameObject particleClone;
    private bool endgame;
    /// <summary>
    /// Remaining lives, starting at 3; updateLife maps the value to the heart icons and ends the
    /// round at 0.
    /// </summary>
    private int puntivita;
    private AudioSource audiosource;
    /// <summary>
    /// True while blinkPlayer runs, during which removelife ignores hits.
    /// </summary>
    private bool shieldpresent = false;
    private LineRenderer linerenderer;
    private Vector3 fwd;

    //survival random valori seconda 1,2,3
    private int randx, randy, randz;
    /// <summary>
    /// Lifetime in seconds of each spread-shot bullet before it is destroyed.
    /// </summary>
    private int secondi_durata_colpi_gittata_corta = 1;
    /// <summary>
    /// Survival-time thresholds in seconds; each one exceeded adds one more enemy to every spawn
    /// wave.
    /// </summary>
    private int fascia1 = 10;//10secondi
    private int fascia2 = 60;//60 secondi
    private int fascia3 = 90;//90 secondi
    private int fascia4 = 120;//120 secondi

    // Use this for initialization
    private void Start()
    {
        endgame = false;

        NoWeapon();

        interfaccia_gioco.SetActive(true);
        interfaccia_pausa.SetActive(false);
        interfaccia_sconfitta.SetActive(false);

        // The aim line is added at runtime with two points; Update moves its ends every frame, and
        // showLine only toggles whether it is visible.
        linerenderer = gameObject.AddComponent<LineRenderer>();
        linerenderer.SetVertexCount(2);
        linerenderer.SetWidth(0.1f, 0.1f);
        linerenderer.material = new Material(Shader.Find("Mobile/Particles/Additive"));
        linerenderer.SetColors(Color.red, Color.red);
        linerenderer.enabled = false;

        timePassed = 0;
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        // All sound effects play on the main camera's AudioSource, so the scene needs one there.
        audiosource = Camera.main.transform.GetComponent<AudioSource>();

        showMessage("SURVIVE LEVEL", 5);

        vita1.sprite = cuore;
        vita2.sprite = cuore;
        vita3.sprite = cuore;
        puntivita = 3;

        // PlayerPrefs.GetInt returns 0 when no record has been saved yet.
        record.text = "highscore " + PlayerPrefs.GetInt(GlobalData.SAVE_RECORD);
        // The first wave comes after 1 second, then one every 5 seconds.
        InvokeRepeating("Randomize", 1, 5);
    }

    /// <summary>
    /// Spawns one enemy per call plus one more for each threshold that the truncated survival time
    /// is strictly above. At 75 seconds it passes 10 and 60, so three enemies appear; past 120
    /// seconds, five appear. Each spawns at height 10, with x from -18 to 17 and z drawn between -4
    /// and -34.
    /// </summary>
    public void Randomize()
    {
        randx = Random.Range(-18, 18);
        randz = Random.Range(-4, -34);
        randy = 10;
        Instantiate(bollanemicosurvival, new Vector3(randx, randy, randz), new Quaternion());

        if ((int)timePassed > fascia1)
        {
            randx = Random.Range(-18, 18);
            randz = Random.Range(-4, -34);
            randy = 10;
            Instantiate(bollanemicosurvival, new Vector3(randx, randy, randz), new Quaternion());
        }
        if ((int)timePassed > fascia2)
        {
            randx = Random.Range(-18, 18);
            randz = Random.Range(-4, -34);
            randy = 10;
            Instantiate(bollanemicosurvival, new Vector3(randx, randy, randz), new Quaternion());
        }

        if ((int)timePassed > fascia3)
        {
            randx = Random.Range(-18, 18);
            randz = Random.Range(-4, -34);
            randy = 10;
            Instantiate(bollanemicosurvival, new Vector3(randx, randy, randz), new Quaternion());
        }

        if ((int)timePassed > fascia4)
        {
            randx = Random.Range(-18, 18);
            randz = Random.Range(-4, -34);
            randy = 10;
            Instantiate(bollanemicosurvival, new Vector3(randx, randy, randz), new Quaternion());
        }
    }

    // Update is called once per frame
    private void Update()
    {
        // Time.deltaTime is zero while the time scale is 0, so pausing and defeat stop both the
        // clock and the score.
        timePassed = timePassed + Time.deltaTime;

        secondi.text = ((int)timePassed).ToString();

        // Ignored after defeat, so the pause panel never opens over the defeat screen.
        if (Input.GetKeyDown(KeyCode.Escape) && !endgame)
        {
            pauseOn();
        }

        // The aim line runs from the muzzle to a point 20 units along its local forward axis,
        // measured in the muzzle's local units, so any scale on shot stretches the line.
        fwd = shot.TransformPoint(Vector3.forward * 20);
        linerenderer.SetPosition(0, shot.transform.position);
        linerenderer.SetPosition(1, fwd);
    }

    public void shake()
    {
        myThirdPersonCamera.Shake();
    }

    /// <summary>
    /// A hit that lands during the 3-second blink after a previous hit is ignored; otherwise lives
    /// drop by vita, the hearts refresh and the blinking starts.
    /// </summary>
    public void removelife(int vita)
    {
        if (!shieldpresent)
        {
            puntivita = puntivita - vita;
            updateLife();
            audiosource.PlayOneShot(audio_hit);
            StartCoroutine(blinkPlayer(3));
        }
    }

    public void showLine(bool value)
    {
        linerenderer.enabled = value;
    }

    /// <summary>
    /// Alternates white for 0.1 s and red for 0.05 s, so 3 seconds gives about 20 flashes. The
    /// waits use scaled time, so the blink and the shield pause with the game. It ends on white and
    /// then drops the shield.
    /// </summary>
    public IEnumerator blinkPlayer(float waitTime)
    {
        shieldpresent = true;
        float endTime = Time.time + waitTime;

        while (Time.time < endTime)
        {
            playerRender.material.color = Color.white;
            yield return new WaitForSeconds(.1f);
            playerRender.material.color = Color.red;
            yield return new WaitForSeconds(.05f);
        }
        playerRender.material.color = Color.white;
        shieldpresent = false;
    }

    /// <summary>
    /// Each call starts its own clearing timer, so a timer from an earlier message can blank a
    /// newer one before the newer delay ends.
    /// </summary>
    public void showMessage(string messaggio, int seconds)
    {
        message.text = messaggio;
        StartCoroutine(clearMessage(seconds));
    }

    public IEnumerator clearMessage(int delay)
    {
        yield return new WaitForSeconds(delay);
        message.text = string.Empty;
    }

    /// <summary>
    /// Falling off the level ends the round at once, whatever the lives or shield.
    /// </summary>
    public void falldeath()
    {
        if (!endgame)
        {
            fail();
        }
    }

    private void updateLife()
    {
        // Only values 0 to 3 have a case; 0 triggers defeat and leaves the hearts as they were.
        switch (puntivita)
        {
            case 0:
                fail();
                break;
            case 1:
                vita1.sprite = cuore;
                vita2.sprite = cuorevuoto;
                vita3.sprite = cuorevuoto;
                break;
            case 2:
                vita1.sprite = cuore;
                vita2.sprite = cuore;
                vita3.sprite = cuorevuoto;
                break;
            case 3:
                vita1.sprite = cuore;
                vita2.sprite = cuore;
                vita3.sprite = cuore;
                break;
        }
    }

    /// <summary>
    /// Shows only the defeat panel, freezes time and compares whole seconds survived with the
    /// stored record. Only a strictly higher score is saved and plays the win clip, while a tie
    /// plays the fail clip. Stopping the source first cuts any sound still playing.
    /// </summary>
    public void fail()
    {
        if (!endgame)
        {
            endgame = true;
            interfaccia_gioco.SetActive(false);
            interfaccia_pausa.SetActive(false);
            interfaccia_sconfitta.SetActive(true);
            Time.timeScale = 0f;
            int punteggio = (int)timePassed;
            int valorerecord = PlayerPrefs.GetInt(GlobalData.SAVE_RECORD);
            score.text = "your score " + punteggio;
            if (punteggio > valorerecord)
            {
                PlayerPrefs.SetInt(GlobalData.SAVE_RECORD, punteggio);
                audiosource.Stop();
                audiosource.PlayOneShot(audio_win);
            }
            else
            {
                audiosource.Stop();
                audiosource.PlayOneShot(audio_fail);
            }
        }
    }

    /// <summary>
    /// The time scale carries across scene loads, so it is reset to 1 before the current level
    /// reloads.
    /// </summary>
    public void retry()
    {
        Time.timeScale = 1f;
        Application.LoadLevel(Application.loadedLevel);
    }

    public void loadMenu()
    {
        Time.timeScale = 1f;
        Application.LoadLevel("menu");
    }

    /// <summary>
    /// Freezing time also halts the survival counter, the blinking and the message timers.
    /// </summary>
    public void pauseOn()
    {
        Time.timeScale = 0f;
        interfaccia_gioco.SetActive(false);
        interfaccia_pausa.SetActive(true);
    }

    public void pauseOff()
    {
        Time.timeScale = 1f;
        interfaccia_pausa.SetActive(false);
        interfaccia_gioco.SetActive(true);
    }

    /// <summary>
    /// Shows the weapon and fires the animator's Shoot trigger; NoWeapon hides the weapon again.
    /// </summary>
    public void ActionShoot()
    {
        arma.SetActive(true);
        m_Animator.SetTrigger("Shoot");
    }

    public void NoWeapon()
    {
        arma.SetActive(false);
    }

    /// <summary>
    /// Fires nine bullets at once: one at the muzzle and eight offset by 0.3 to 0.4 units along
    /// world axes rather than the muzzle's own axes, so the spread pattern does not turn with the
    /// aim. Each bullet gets the same force of 750 along the muzzle's forward direction and lives
    /// for one second.
    /// </summary>
    public void ShootEffect()
    {
        if (bulletPistolaPiccola != null)
        {
            // The shot sound is skipped while the camera's audio source is disabled.
            if (audiosource.isActiveAndEnabled)
            {
                audiosource.PlayOneShot(audio_shoot_mitragliatrice);
            }


            Vector3 pos = shot.transform.position;
            Vector3 posGIU = new Vector3(pos.x, pos.y - 0.4F, pos.z);
            Vector3 posSU = new Vector3(pos.x, pos.y + 0.4F, pos.z);
            Vector3 posDX = new Vector3(pos.x + 0.4F, pos.y, pos.z + 0.4F);
            Vector3 posSU_DX = new Vector3(pos.x + 0.3F, pos.y + 0.3F, pos.z + 0.3F);
            Vector3 posGIU_DX = new Vector3(pos.x + 0.3F, pos.y - 0.3F, pos.z + 0.3F);
            Vector3 posSIN = new Vector3(pos.x - 0.4F, pos.y, pos.z - 0.4F);
            Vector3 posSU_SIN = new Vector3(pos.x - 0.3F, pos.y + 0.3F, pos.z - 0.3F);
            Vector3 posGIU_SIN = new Vector3(pos.x - 0.3F, pos.y - 0.3F, pos.z - 0.3F);


            GameObject shotClone = Instantiate(bulletPistolaPiccola, pos, shot.transform.rotation) as GameObject;
            GameObject shotClone1 = Instantiate(bulletPistolaPiccola, posGIU, shot.transform.rotation) as GameObject;
            GameObject shotClone2 = Instantiate(bulletPistolaPiccola, posSU, shot.transform.rotation) as GameObject;
            GameObject shotClone3 = Instantiate(bulletPistolaPiccola, posDX, shot.transform.rotation) as GameObject;
            GameObject shotClone4 = Instantiate(bulletPistolaPiccola, posSU_DX, shot.transform.rotation) as GameObject;
            GameObject shotClone5 = Instantiate(bulletPistolaPiccola, posGIU_DX, shot.transform.rotation) as GameObject;
            GameObject shotClone6 = Instantiate(bulletPistolaPiccola, posSIN, shot.transform.rotation) as GameObject;
            GameObject shotClone7 = Instantiate(bulletPistolaPiccola, posSU_SIN, shot.transform.rotation) as GameObject;
            GameObject shotClone8 = Instantiate(bulletPistolaPiccola, posGIU_SIN, shot.transform.rotation) as GameObject;


            Rigidbody rb = shotClone.GetComponent<Rigidbody>();
            Rigidbody rb1 = shotClone1.GetComponent<Rigidbody>();
            Rigidbody rb2 = shotClone2.GetComponent<Rigidbody>();
            Rigidbody rb3 = shotClone3.GetComponent<Rigidbody>();
            Rigidbody rb4 = shotClone4.GetComponent<Rigidbody>();
            Rigidbody rb5 = shotClone5.GetComponent<Rigidbody>();
            Rigidbody rb6 = shotClone6.GetComponent<Rigidbody>();
            Rigidbody rb7 = shotClone7.GetComponent<Rigidbody>();
            Rigidbody rb8 = shotClone8.GetComponent<Rigidbody>();


            rb.AddForce(shot.transform.forward * 750);
            rb1.AddForce(shot.transform.forward * 750);
            rb2.AddForce(shot.transform.forward * 750);
            rb3.AddForce(shot.transform.forward * 750);
            rb4.AddForce(shot.transform.forward * 750);
            rb5.AddForce(shot.transform.forward * 750);
            rb6.AddForce(shot.transform.forward * 750);
            rb7.AddForce(shot.transform.forward * 750);
            rb8.AddForce(shot.transform.forward * 750);


            Destroy(shotClone, secondi_durata_colpi_gittata_corta);
            Destroy(shotClone1, secondi_durata_colpi_gittata_corta);
            Destroy(shotClone2, secondi_durata_colpi_gittata_corta);
            Destroy(shotClone3, secondi_durata_colpi_gittata_corta);
            Destroy(shotClone4, secondi_durata_colpi_gittata_corta);
            Destroy(shotClone5, secondi_durata_colpi_gittata_corta);
            Destroy(shotClone6, secondi_durata_colpi_gittata_corta);
            Destroy(shotClone7, secondi_durata_colpi_gittata_corta);
            Destroy(shotClone8, secondi_durata_colpi_gittata_corta);

            // The muzzle particle effect is optional and is removed after 2 seconds.
            if (particleGrande != null)
            {
                particleClone = (GameObject)Instantiate(particleGrande, shot.transform.position, new Quaternion());
                Destroy(particleClone, 2F);
            }
        }
    }
}
