/*
 * Runs the shop screen, which spends a shared credit balance on power-ups counted in
 * GlobalData.quantita, indexed by the POWERUP_ constants. Start fills the labels, finds the main
 * camera's AudioSource and picks between the help panel and the shop panel. Each buy method checks
 * the credits against costo, deducts the price, adds stock and redraws the labels through refresh.
 * Purchases stay only in GlobalData until loadMenu writes them to PlayerPrefs and switches to the
 * menu scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopController : MonoBehaviour
{
	public Text quantitascudi;

	public Text quantitapistola2;

	public Text quantitafucile;

	public Text quantitamitragliatrice;

	public Text crediti;

	public GameObject interfaccia_gioco;

	public GameObject interfaccia_help;

	private AudioSource audiosource;

	public AudioClip audio_coin;

	public AudioClip audio_buzzer;

	private void Start()
	{
		refresh();
		// GetComponent gives null when the camera has no AudioSource, and every buy method checks
		// for that, so purchases then happen silently.
		audiosource = Camera.main.transform.GetComponent<AudioSource>();
		showShop();
	}

	/// <summary>
	/// Shows only four power-up counts and the credits, so buyPistola and buyCappello change counts
	/// that no label on this screen displays.
	/// </summary>
	public void refresh()
	{
		quantitascudi.text = "" + GlobalData.quantita[GlobalData.POWERUP_SCUDO];
		quantitapistola2.text = "" + GlobalData.quantita[GlobalData.POWERUP_PISTOLA2];
		quantitafucile.text = "" + GlobalData.quantita[GlobalData.POWERUP_FUCILE];
		quantitamitragliatrice.text = "" + GlobalData.quantita[GlobalData.POWERUP_MITRAGLIATRICE];
		crediti.text = "Credits " + GlobalData.CREDITI;
	}

	/// <summary>
	/// Writes the credits and six power-up counts, including pistola and cappello, under the
	/// GlobalData SAVE_ keys; seen_shop_intro is not among them.
	/// </summary>
	private void savePrefs()
	{
		PlayerPrefs.SetInt(GlobalData.SAVE_CREDITI, GlobalData.CREDITI);
		PlayerPrefs.SetInt(GlobalData.SAVE_PISTOLA, GlobalData.quantita[GlobalData.POWERUP_PISTOLA]);
		PlayerPrefs.SetInt(GlobalData.SAVE_FUCILE, GlobalData.quantita[GlobalData.POWERUP_FUCILE]);
		PlayerPrefs.SetInt(GlobalData.SAVE_PISTOLA2, GlobalData.quantita[GlobalData.POWERUP_PISTOLA2]);
		PlayerPrefs.SetInt(GlobalData.SAVE_MITRAGLIATRICE, GlobalData.quantita[GlobalData.POWERUP_MITRAGLIATRICE]);
		PlayerPrefs.SetInt(GlobalData.SAVE_SCUDI, GlobalData.quantita[GlobalData.POWERUP_SCUDO]);
		PlayerPrefs.SetInt(GlobalData.SAVE_CAPPELLI, GlobalData.quantita[GlobalData.POWERUP_CAPPELLO]);
	}

	public void loadMenu()
	{
		// Saving comes before the scene load so the stored credits and counts match what was spent
		// here.
		savePrefs();
		Application.LoadLevel("menu");
	}

	public void buyCappello()
	{
		// Having exactly the cost is enough because the test is >=: with 100 credits and a cost of
		// 100, the purchase leaves 0.
		if (GlobalData.CREDITI >= GlobalData.costo[GlobalData.POWERUP_CAPPELLO])
		{
			if (audiosource != null && audio_coin != null)
			{
				audiosource.PlayOneShot(audio_coin);
			}
			GlobalData.CREDITI -= GlobalData.costo[GlobalData.POWERUP_CAPPELLO];
			// A hat adds one unit per purchase, whereas the weapon purchases below add 30.
			GlobalData.quantita[GlobalData.POWERUP_CAPPELLO]++;
			refresh();
		}
		else if (audiosource != null && audio_buzzer != null)
		{
			audiosource.PlayOneShot(audio_buzzer);
		}
	}

	public void buyScudo()
	{
		if (GlobalData.CREDITI >= GlobalData.costo[GlobalData.POWERUP_SCUDO])
		{
			if (audiosource != null && audio_coin != null)
			{
				audiosource.PlayOneShot(audio_coin);
			}
			GlobalData.CREDITI -= GlobalData.costo[GlobalData.POWERUP_SCUDO];
			GlobalData.quantita[GlobalData.POWERUP_SCUDO]++;
			refresh();
		}
		else if (audiosource != null && audio_buzzer != null)
		{
			audiosource.PlayOneShot(audio_buzzer);
		}
	}

	public void buyPistola()
	{
		if (GlobalData.CREDITI >= GlobalData.costo[GlobalData.POWERUP_PISTOLA])
		{
			if (audiosource != null && audio_coin != null)
			{
				audiosource.PlayOneShot(audio_coin);
			}
			GlobalData.CREDITI -= GlobalData.costo[GlobalData.POWERUP_PISTOLA];
			// Each weapon purchase adds 30, so a count of 12 becomes 42.
			GlobalData.quantita[GlobalData.POWERUP_PISTOLA] += 30;
			refresh();
		}
		else if (audiosource != null && audio_buzzer != null)
		{
			audiosource.PlayOneShot(audio_buzzer);
		}
	}

	public void buyPistola2()
	{
		if (GlobalData.CREDITI >= GlobalData.costo[GlobalData.POWERUP_PISTOLA2])
		{
			if (audiosource != null && audio_coin != null)
			{
				audiosource.PlayOneShot(audio_coin);
			}
			GlobalData.CREDITI -= GlobalData.costo[GlobalData.POWERUP_PISTOLA2];
			GlobalData.quantita[GlobalData.POWERUP_PISTOLA2] += 30;
			refresh();
		}
		else if (audiosource != null && audio_buzzer != null)
		{
			audiosource.PlayOneShot(audio_buzzer);
		}
	}

	public void buyFucile()
	{
		if (GlobalData.CREDITI >= GlobalData.costo[GlobalData.POWERUP_FUCILE])
		{
			if (audiosource != null && audio_coin != null)
			{
				audiosource.PlayOneShot(audio_coin);
			}
			GlobalData.CREDITI -= GlobalData.costo[GlobalData.POWERUP_FUCILE];
			GlobalData.quantita[GlobalData.POWERUP_FUCILE] += 30;
			refresh();
		}
		else if (audiosource != null && audio_buzzer != null)
		{
			audiosource.PlayOneShot(audio_buzzer);
		}
	}

	public void buyMitragliatrice()
	{
		if (GlobalData.CREDITI >= GlobalData.costo[GlobalData.POWERUP_MITRAGLIATRICE])
		{
			if (audiosource != null && audio_coin != null)
			{
				audiosource.PlayOneShot(audio_coin);
			}
			GlobalData.CREDITI -= GlobalData.costo[GlobalData.POWERUP_MITRAGLIATRICE];
			GlobalData.quantita[GlobalData.POWERUP_MITRAGLIATRICE] += 30;
			refresh();
		}
		else if (audiosource != null && audio_buzzer != null)
		{
			audiosource.PlayOneShot(audio_buzzer);
		}
	}

	public void showShop()
	{
		// The flag is set on the first call, so the help panel shows once and later calls go
		// straight to the shop panel.
		if (GlobalData.seen_shop_intro)
		{
			interfaccia_help.SetActive(false);
			interfaccia_gioco.SetActive(true);
		}
		else
		{
			interfaccia_help.SetActive(true);
			interfaccia_gioco.SetActive(false);
			GlobalData.seen_shop_intro = true;
		}
	}
}
