/*
 * Has an empty public footstep method and no other behavior.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;


public class Runner : MonoBehaviour
{

	public void footstep()
	{
	}	
}
