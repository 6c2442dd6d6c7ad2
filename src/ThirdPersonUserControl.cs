using System;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Characters.ThirdPerson;
using UnityStandardAssets.CrossPlatformInput;

/// <summary>
/// Guarantees a ThirdPersonCharacter is present, so m_Character in Start is never null.
/// </summary>
[RequireComponent(typeof (ThirdPersonCharacter))]
public class ThirdPersonUserControl : MonoBehaviour
{
    public LevelController levelcontroller;

    private ThirdPersonCharacter m_Character;
    private Transform m_Cam;
    private Vector3 m_CamForward;
    private Vector3 m_Move;
    private bool m_Jump;
    private GameObject aimed;
    private Vector3 targetDir;
    private bool isAim = false;

    void Start()
    {
        // get the transform of the main camera
        if (Camera.main != null)
        {
            m_Cam = Camera.main.transform;
        }
        else
        {
            Debug.LogWarning(
                "Warning: no main camera found. Third person character needs a Camera tagged \"MainCamera\", for camera-relative controls.");
            // we use self-relative controls in this case, which probably isn't what the user wants, but hey, we warned them!
        }

        // get the third person character ( this should never be null due to require component )
        m_Character = GetComponent<ThirdPersonCharacter>();
    }


    void Update()
    {
        // The jump press is latched here until FixedUpdate hands it on and clears it, so a press
        // between physics steps is not lost.
        if (!m_Jump)
        {
            m_Jump = CrossPlatformInputManager.GetButtonDown("Jump");
        }

        // A tap on an Enemy-tagged object locks aim on it. A tap on anything else drops the aim. A
        // tap that hits nothing keeps the current target.
        if (Input.GetButtonDown("Fire1") && Camera.main != null)
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit = new RaycastHit();

            if (Physics.Raycast(ray, out hit))
            {
                if (hit.transform.tag.Equals("Enemy"))
                {
                    isAim = true;
                    aimed = hit.transform.gameObject;


                    if (levelcontroller != null)
                    {
                        levelcontroller.showLine(true);
                        levelcontroller.ActionShootAim();
                    }
                }
                else
                {
                    isAim = false;
                    if (levelcontroller != null)
                    {
                        levelcontroller.showLine(false);
                    }
                    aimed = null;
                }
            }
        }

        if (isAim)
        {
            if (aimed != null)
            {
                // Flattened onto the ground plane, so the character turns only around the vertical
                // axis. If the target is destroyed, the last direction is kept.
                targetDir = Vector3.ProjectOnPlane(aimed.transform.position - gameObject.transform.position, Vector3.up);
            }
        }
    }

    /// <summary>
    /// Tints every child renderer. Reading .material gives each renderer its own material copy.
    /// </summary>
    private void highlight(GameObject gameObject, bool flag)
    {
        Renderer[] renders = gameObject.GetComponentsInChildren<Renderer>();

        for (int i = 0; i < renders.Length; i++)
        {
            if (flag)
            {
                renders[i].material.color = Color.red;
            }
            else
            {
                renders[i].material.color = Color.white;
            }
        }
    }

    public void ShootEffect()
    {
        //se devo far vedere l'effetto da terzi
        if (levelcontroller != null)
        {
            levelcontroller.ShootEffect();
        }
    }

    public void NoWeapon()
    {
        if (levelcontroller != null)
        {
            levelcontroller.NoWeapon();
        }
    }

    private void FixedUpdate()
    {
        // read inputs
        float h = CrossPlatformInputManager.GetAxis("Horizontal");
        float v = CrossPlatformInputManager.GetAxis("Vertical");

        //se mi move smetto di sparare in Aim
        if (h != 0 || v != 0)
        {
            if (isAim)
            {
                isAim = false;

                if (aimed != null)
                {
                    if (levelcontroller != null)
                    {
                        levelcontroller.showLine(false);
                    }
                }
            }
        }


        // calculate move direction to pass to character
        if (m_Cam != null)
        {
            // calculate camera relative direction to move:
            m_CamForward = Vector3.Scale(m_Cam.forward, new Vector3(1, 0, 1)).normalized;
            m_Move = v*m_CamForward + h*m_Cam.right;

            if (isAim)
            {
                // A 360-radian step turns to the target in one physics step, so it snaps rather
                // than easing.
                Vector3 newDir = Vector3.RotateTowards(transform.forward, targetDir, 360, 0.0f);

                transform.rotation = Quaternion.LookRotation(newDir);
            }

        }
        else
        {
            // we use world-relative directions in the case of no main camera
            m_Move = v*Vector3.forward + h*Vector3.right;
        }

        // pass all parameters to the character control script
        m_Character.Move(m_Move, false, m_Jump);
        m_Jump = false;
    }
}
