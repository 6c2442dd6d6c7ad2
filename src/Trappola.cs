/*
 * Acts as a trap: when the object named ThirdPersonController collides with it while armed, it
 * blinks for 2 seconds. It then hides its renderer and box collider for 10 seconds, restores its
 * original color and re-arms.
 */
using UnityEngine;
using System.Collections;

public class Trappola : MonoBehaviour
{
    /// <summary>
    /// 0 is armed, 1 is blinking and 2 is hidden; collisions count only in state 0.
    /// </summary>
    private int stato;
    private Renderer trappola;
    private Color oldcolor;


    // Use this for initialization
    void Start()
    {
        trappola = GetComponent<Renderer>();
        oldcolor = trappola.material.color;
    }

    void OnCollisionEnter(Collision collision)
    {
        // The state check keeps repeated contacts from restarting the blink.
        if (collision.collider.gameObject.name.Equals("ThirdPersonController") && stato == 0)
        {
            stato = 1;
            StartCoroutine(blinkTrappola(2));
        }
    }

    public IEnumerator blinkTrappola(float waitTime)
    {
        float endTime = Time.time + waitTime;

        while (Time.time < endTime)
        {
            trappola.material.color = Color.white;
            yield return new WaitForSeconds(.1f);
            trappola.material.color = Color.red;
            yield return new WaitForSeconds(.05f);
        }
        stato = 2;
        StartCoroutine(hideshowTrappola(10));
    }

    public IEnumerator hideshowTrappola(float waitTime)
    {
        trappola.enabled = false;
        BoxCollider box = gameObject.GetComponent<BoxCollider>();
        box.enabled = false;
        yield return new WaitForSeconds(waitTime);
        trappola.enabled = true;
        trappola.material.color = oldcolor;
        box.enabled = true;
        stato = 0;
    }
}
