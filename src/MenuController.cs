/*
 * Runs the main menu. On start it copies saved credits, powerup counts and level progress from
 * PlayerPrefs into GlobalData, and its button handlers load other scenes or change that state.
 * Each change writes both the GlobalData field and the matching PlayerPrefs key, so other scenes
 * see the same values and they persist. Escape quits the application.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;


public class MenuController : MonoBehaviour {

	// Use this for initialization
	void Start () {
		//CREDITI

		int coins = PlayerPrefs.GetInt(GlobalData.SAVE_CREDITI);
		// GetInt returns 0 for a missing key, so a first launch starts with no credits and no
		// powerups.
		GlobalData.CREDITI = coins;

		int pistola = PlayerPrefs.GetInt(GlobalData.SAVE_PISTOLA);
		int fucile = PlayerPrefs.GetInt(GlobalData.SAVE_FUCILE);
		int pistola2 = PlayerPrefs.GetInt(GlobalData.SAVE_PISTOLA2);
		int mitragliatrice = PlayerPrefs.GetInt(GlobalData.SAVE_MITRAGLIATRICE);
		int scudi = PlayerPrefs.GetInt(GlobalData.SAVE_SCUDI);
		int cappelli = PlayerPrefs.GetInt(GlobalData.SAVE_CAPPELLI);


		// Each saved count is stored in quantita at its powerup index, with save keys and index
		// constants paired one to one.
		GlobalData.quantita [GlobalData.POWERUP_PISTOLA] = pistola;
		GlobalData.quantita [GlobalData.POWERUP_FUCILE] = fucile;
		GlobalData.quantita [GlobalData.POWERUP_PISTOLA2] = pistola2;
		GlobalData.quantita [GlobalData.POWERUP_MITRAGLIATRICE] = mitragliatrice;
		GlobalData.quantita [GlobalData.POWERUP_SCUDO] = scudi;
		GlobalData.quantita [GlobalData.POWERUP_CAPPELLO] = cappelli;

		GlobalData.nextlevel = PlayerPrefs.GetInt(GlobalData.SAVE_NEXTLEVEL);
		// A stored 0 means no progress yet, so level 1 always stays playable.
		if(GlobalData.nextlevel == 0) GlobalData.nextlevel = 1;
	}

	void Update () {
		if(Input.GetKeyDown(KeyCode.Escape)) {
			Application.Quit();
		}
	}
	
	public void loadlevels () {
		// Restores normal time in case an earlier scene left the game paused with timeScale 0.
		if(Time.timeScale==0)
			Time.timeScale = 1;
		Application.LoadLevel("levels");
	}

	public void loadHelp(){
		Application.LoadLevel("help");
	}

	public void loadSurvival(){
		Application.LoadLevel("survival");
	}

	public void loadShop(){
		Application.LoadLevel("shop");
	}

	public void loadSettings(){
		Application.LoadLevel("settings");
	}

	public void unlockLevels(){
		// Levels enables button i when i < nextlevel, so 7 enables buttons 0 through 6.
		GlobalData.nextlevel = 7;
		PlayerPrefs.SetInt(GlobalData.SAVE_NEXTLEVEL, GlobalData.nextlevel);
	}

	public void resetCoins(){
		GlobalData.CREDITI = 0;
		PlayerPrefs.SetInt(GlobalData.SAVE_CREDITI, GlobalData.CREDITI);
		GlobalData.quantita[GlobalData.POWERUP_PISTOLA] = 0;
		GlobalData.quantita[GlobalData.POWERUP_FUCILE] = 0;
		GlobalData.quantita[GlobalData.POWERUP_PISTOLA2] = 0;
		GlobalData.quantita[GlobalData.POWERUP_MITRAGLIATRICE] = 0;
		GlobalData.quantita[GlobalData.POWERUP_SCUDO] = 0;
		GlobalData.quantita[GlobalData.POWERUP_CAPPELLO] = 0;
		PlayerPrefs.SetInt(GlobalData.SAVE_PISTOLA, GlobalData.quantita[GlobalData.POWERUP_PISTOLA]);
		PlayerPrefs.SetInt(GlobalData.SAVE_FUCILE, GlobalData.quantita[GlobalData.POWERUP_FUCILE]);
		PlayerPrefs.SetInt(GlobalData.SAVE_PISTOLA2, GlobalData.quantita[GlobalData.POWERUP_PISTOLA2]);
		PlayerPrefs.SetInt(GlobalData.SAVE_MITRAGLIATRICE, GlobalData.quantita[GlobalData.POWERUP_MITRAGLIATRICE]);
		PlayerPrefs.SetInt(GlobalData.SAVE_SCUDI, GlobalData.quantita[GlobalData.POWERUP_SCUDO]);
		PlayerPrefs.SetInt(GlobalData.SAVE_CAPPELLI, GlobalData.quantita[GlobalData.POWERUP_CAPPELLO]);
		// Progress is reset along with credits and powerups, so only level 1 stays open.
		GlobalData.nextlevel = 1;
		PlayerPrefs.SetInt(GlobalData.SAVE_NEXTLEVEL, GlobalData.nextlevel);
	}

	public void addCoins(){
		// Adds a fixed 100 credits and saves them at once.
		GlobalData.CREDITI += 100;
		PlayerPrefs.SetInt(GlobalData.SAVE_CREDITI, GlobalData.CREDITI);
	}

}
