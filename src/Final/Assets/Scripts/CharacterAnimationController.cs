/*
 * Sets the Animator's IsFalling, IsStuckToGear, IsMoving and IsIdle bools each frame from the
 * linked PlayerMove state and the movement keys. It then plays the AudioSource while IsMoving is
 * on and stops it otherwise.
 */
using UnityEngine;

public class CharacterAnimationController : MonoBehaviour
{
    private Animator anim;

    public PlayerMove playerMoveScript;

    // Start is called before the first frame update
    void Start()
    {
        anim = GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        // While a corner gear is carrying the player, only the falling state is shown. The early
        // return leaves the sound as it was for that frame.
        if (playerMoveScript.manualGearRotationOverride) {
            anim.SetBool("IsStuckToGear", false);
            anim.SetBool("IsMoving", false);
            anim.SetBool("IsIdle", false);
            anim.SetBool("IsFalling", true);
            return;
        }

        if (playerMoveScript.RayCastDownInRange()) {
            
            anim.SetBool("IsFalling", false);
            anim.SetBool("IsStuckToGear", false);
            // Moving or idle is re-evaluated only when Space is held or HasEnoughRoom reports
            // false; otherwise the previous IsMoving and IsIdle values stay.
            if (Input.GetKey(KeyCode.Space) || !playerMoveScript.HasEnoughRoom()) {
                if (Input.GetKey(KeyCode.D) || Input.GetKey(KeyCode.RightArrow))
                {
                    anim.SetBool("IsMoving", true);
                    anim.SetBool("IsIdle", false);
                    // Moving right sets flipX on and moving left sets it off.
                    GetComponent<SpriteRenderer>().flipX = true;
                    
                }
                else if (Input.GetKey(KeyCode.A) || Input.GetKey(KeyCode.LeftArrow))
                {
                    anim.SetBool("IsMoving", true);
                    anim.SetBool("IsIdle", false);
                    GetComponent<SpriteRenderer>().flipX = false;
                    
                }
                else
                {
                    anim.SetBool("IsMoving", false);
                    anim.SetBool("IsIdle", true);
                }
            }

        } else {
            anim.SetBool("IsMoving", false);
            anim.SetBool("IsIdle", false);
            anim.SetBool("IsFalling", true);
        }

        // Reads back the bool just set, so the sound starts once when movement begins instead of
        // restarting every frame, and stops as soon as movement ends.
        if (anim.GetBool("IsMoving")) {
            
            if (!GetComponent<AudioSource>().isPlaying)
            {
                GetComponent<AudioSource>().Play();
            }
        } else
        {
            GetComponent<AudioSource>().Stop();
        }

    } // update end
}
