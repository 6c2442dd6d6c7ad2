using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;


using UnityEngine;

public class Runner : MonoBehaviour
{

	public void footstep()
	{
	}	
}
