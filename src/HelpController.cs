/*
 * Paged help screen: Start shows page 0, each Fire1 press advances one page, and Escape or passing
 * the last page returns to the menu scene.
 */
using UnityEngine;

public class HelpController : MonoBehaviour {

	public GameObject[] pagine;
	public AudioClip audioclip;
	
	private int pagina;
	
	private AudioSource audiosource;
	
	// Use this for initialization
	void Start () {
		audiosource = Camera.main.transform.GetComponent<AudioSource>();
		updatePagina();
	}
	
	void updatePagina()
	{
		// Index 3 ends the sequence, so only pagine[0..2] are shown; the third Fire1 press (pagina
		// 2→3) loads menu.
		if(pagina == 3)
			Application.LoadLevel("menu");
		else
		{
			// Hide every page first so only the current one stays visible.
			for(int i = 0; i < pagine.Length; i++)
			{
				pagine[i].SetActive(false);
			}
		
			pagine[pagina].SetActive(true);
			
			// The page sound also plays from Start, for page 0.
			if(audiosource.isActiveAndEnabled)
				audiosource.PlayOneShot(audioclip);
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(Input.GetButtonDown("Fire1"))
		{
			pagina++;
			updatePagina();
		}
		
		if(Input.GetKeyDown(KeyCode.Escape)){
			Application.LoadLevel("menu");	
		}
	}
}
