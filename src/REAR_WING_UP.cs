/*
 * Each physics step outside the MENU scene, reads the active player vehicle's speed from the RCC
 * scene manager and sets the Animator's two rear-wing bools: wing up at 60 or more, down below 60.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class REAR_WING_UP : MonoBehaviour
{
    public Animator REAR_WING_ANIM;
    private RCC_SceneManager SCENE_MANAG_SCRIPT;
    internal float KMH;

    // Start is called before the first frame update
    void Start()
    {
        SCENE_MANAG_SCRIPT = GetComponent<RCC_SceneManager>();
        // Any Animator assigned in the inspector is replaced by the one on this GameObject.
        REAR_WING_ANIM = GetComponent<Animator>();
    }

    private void FixedUpdate()
    {
        if (SceneManager.GetActiveScene().name != "MENU")
        {
            // With no active player vehicle nothing is set, so the wing keeps its last state.
            if (RCC_SceneManager.Instance.activePlayerVehicle != null)
            {
                KMH = RCC_SceneManager.Instance.activePlayerVehicle.speed;
                
                // The two bools are always set as opposites, so only one is true after each step;
                // exactly 60 counts as up.
                if (KMH >= 60f)
                {
                    REAR_WING_ANIM.SetBool("REAR_WING_UP", true);
                    REAR_WING_ANIM.SetBool("REAR_WING_DOWN", false);
                }

                if (KMH < 60f)
                {
                    REAR_WING_ANIM.SetBool("REAR_WING_DOWN", true);
                    REAR_WING_ANIM.SetBool("REAR_WING_UP", false);
                }              
            }
        }
    }

}
