using UnityEngine;

public class Wincamera : MonoBehaviour
{

// Use this for initialization
void Start () {

// Disable this script until it's time to use it
enabled = false;

}

// Update is called once per frame
void Update () {

}

}
