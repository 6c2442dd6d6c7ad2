/*
 * Static, mutable state shared across scenes: the next level to load, shop stock and prices,
 * credits, weapon damage, and save key strings.
 */
using UnityEngine;

public static class GlobalData {
	
	//messaggio iniziale prima di chiudi alla palla nell'armeria
	public static bool seen_shop_intro = false;
	
	//livello da caricare
	public static string level_to_load = "1";
	
	public static int nextlevel = 1;
	
	//identificativo powerup
	public static int POWERUP_PISTOLA = 0 ;
	/// <summary>
	/// These ids index both quantita and costo, which have six slots to match ids 0 to 5.
	/// </summary>
	public static int POWERUP_FUCILE = 1 ;
	public static int POWERUP_PISTOLA2 = 2 ;
	public static int POWERUP_MITRAGLIATRICE = 3 ;
	public static int POWERUP_CAPPELLO = 4 ;
	public static int POWERUP_SCUDO = 5 ;
	
	//array bonus armeria
	public static int[] quantita = new int [6];
	/// <summary>
	/// costo[id] is the price of that powerup, so costo[POWERUP_SCUDO] is 100.
	/// </summary>
	public static int[] costo = {1, 130, 170, 250, 1, 100};
	
	//totale crediti accumulati
	public static int CREDITI = 0;
	
	//danno e autonomia proiettile di default
	public static int DANNO_PISTOLA_PICCOLA = 1;
	/// <summary>
	/// Enemies subtract these values from lifepoint on each hit; an enemy with 10 dies after three
	/// large-pistol hits (4 each) or ten small-pistol hits.
	/// </summary>
	public static int DANNO_FUCILE = 3;
	public static int DANNO_PISTOLA_GRANDE = 4;
	public static int DANNO_MITRAGLIATRICE = 10;
	
	//parametri di salvataggio
	public static string SAVE_CREDITI = "steampunk_free_crediti";
	/// <summary>
	/// All the save keys share one prefix, so their stored values stay grouped together.
	/// </summary>
	public static string SAVE_PISTOLA = "steampunk_free_colpi_pistola";
	public static string SAVE_FUCILE = "steampunk_free_colpi_fucile";
	public static string SAVE_PISTOLA2 = "steampunk_free_colpi_pistola2";
	public static string SAVE_MITRAGLIATRICE = "steampunk_free_colpi_mitra";
	public static string SAVE_CAPPELLI = "steampunk_free_cappelli";
	public static string SAVE_SCUDI = "steampunk_free_scudi";
	public static string SAVE_RECORD = "steampunk_free_record";
	public static string SAVE_NEXTLEVEL = "steampunk_free_nextlevel";
		
}
