/*
 * Carries the player around an outside corner, spinning this gear 270 degrees and switching the
 * player's gravity between the two directions in possibleGravityCaresAbout. OnTriggerEnter2D picks
 * the start and goal directions from the player's current gravity and calls
 * PlayerMove.GravityRotate. It then switches off the player's gravity and this collider and sets
 * manualGearRotationOverride. Update then runs RotateAllThingsToNewState each frame until
 * percentageDone reaches 0.9, which snaps the rotations, nudges the player and restores gravity,
 * the collider and player control.
 */
using UnityEngine;

public class OutsideCornerGear : MonoBehaviour {

    //this too must be set in the unity controller. 
    //For global reference purposes: 
    //  UP = 0
    //  RIGHT = 1
    //  DOWN = 2
    //  LEFT = 3
    public enum possibleGravityOptions {UP, RIGHT, DOWN, LEFT}
    /// <summary>
    /// Only indices 0 and 1 are read, so this needs at least two entries: the pair of directions
    /// this corner joins.
    /// </summary>
    public possibleGravityOptions[] possibleGravityCaresAbout;


    //This too is not a global variable.
    private PlayerMove playerScript = null;

    //This too is not a global variable.
    public bool isRotatingToNewAngle = false; 

    //This is not a global variable.
    public possibleGravityOptions currentGravity;
    //This is not a global variable.
    public possibleGravityOptions goalGravity;

    //this is not a global variable.
    public float rotationSpeed = 1f;

    /// <summary>
    /// Set to 0 on trigger and raised by deltaTime / rotationSpeed each frame, so the turn ends
    /// after about 0.9 × rotationSpeed seconds.
    /// </summary>
    public float percentageDone;

    // Start is called before the first frame update
    void Start() {
        
    }

    // Update is called once per frame
    void Update() {
        if (isRotatingToNewAngle) {
            RotateAllThingsToNewState();
        }
        else {
           if (playerScript != null) {
               playerScript.gameObject.GetComponent<Rigidbody2D>().gravityScale = 1;
           }
        }
    }

    public void RotateAllThingsToNewState() {
        int numDegreesToRotate = 270;
        int goalMinusCurrent = ((int) goalGravity) - ((int) currentGravity);

        // The turn is -270 for differences 1, 2 and -3 (e.g. UP to RIGHT) and +270 for 3 and -1
        // (e.g. UP to LEFT).
        if ((goalMinusCurrent > 0 && goalMinusCurrent != 3) || goalMinusCurrent == -3 ) {
            numDegreesToRotate *= -1;
        }

        // The snap at the end adds the turn to 0, so the gear always ends at exactly ±270 degrees,
        // whatever its angle was before.
        float oldDegreeVal = 0;

        // The gear spins incrementally at 270 degrees per rotationSpeed seconds, so it has covered
        // about 243 degrees by the 0.9 finish before the snap.
        transform.Rotate(new Vector3(0, 0, numDegreesToRotate*Time.deltaTime/rotationSpeed));


        float numDegreesToOrbitPlayer = 270;
        if ((goalMinusCurrent > 0 && goalMinusCurrent != 3) || goalMinusCurrent == -3 ) {
            numDegreesToOrbitPlayer *= -1;
        }   
        // The orbit uses the same 270 degrees and sign as the gear and is never snapped, so the
        // player ends about 243 degrees around the gear before the nudge below.
        playerScript.gameObject.transform.RotateAround (gameObject.transform.position, 
                                                    Vector3.forward, 
                                                    numDegreesToOrbitPlayer * Time.deltaTime/rotationSpeed);

        int numDegreesToRotatePlayer = 90;

        // The player's own turn is a quarter turn, negative for differences 1 and -3. It starts
        // from UP 0, RIGHT 270, DOWN 180 or LEFT 90.
        if (((int)goalGravity) - ((int)currentGravity) == -3 || ((int)goalGravity) - ((int)currentGravity) == 1) {
            numDegreesToRotatePlayer *= -1;
        }

        float oldDegreeValPlayer = 90 * (((4 - ((int)currentGravity)) %4));

        playerScript.gameObject.transform.rotation = Quaternion.Lerp(Quaternion.Euler(0, 0, oldDegreeValPlayer), Quaternion.Euler(0, 0, oldDegreeValPlayer + numDegreesToRotatePlayer), percentageDone);


        // Raised after this frame's Lerp, so each Lerp uses the previous frame's progress.
        percentageDone += Time.deltaTime / rotationSpeed;


        // The lerps stop at 0.9, so the last tenth of the player's turn is a jump straight to the
        // exact end angle.
        if (percentageDone >= 0.9f) {
            isRotatingToNewAngle = false;
            playerScript.manualGearRotationOverride = false;

            transform.rotation = Quaternion.Euler(0, 0, oldDegreeVal + numDegreesToRotate);
            playerScript.gameObject.transform.rotation = Quaternion.Euler(0, 0, oldDegreeValPlayer + numDegreesToRotatePlayer);

            Vector3 moveVal = new Vector3(0, 0, 0);

            // Shifts the player 0.4 units against the direction named by currentGravity: UP moves
            // -y, RIGHT -x, DOWN +y and LEFT +x.
            switch (currentGravity) {
                case possibleGravityOptions.UP:
                    moveVal = new Vector3(0, -.4f, 0);
                break;
                case possibleGravityOptions.RIGHT:
                    moveVal = new Vector3(-.4f, 0, 0);
                break;
                case possibleGravityOptions.DOWN:
                    moveVal = new Vector3(0, .4f, 0);
                break;
                case possibleGravityOptions.LEFT:
                    moveVal = new Vector3(.4f, 0, 0);
                break;
                default:
                    Debug.Log("Things are horribly broken in fixing player location");
                break;
            }

            playerScript.gameObject.transform.position += moveVal;



            // Re-arms the trigger and gravity, and clearing playerScript leaves Update's else
            // branch with nothing to touch.
            gameObject.GetComponent<CircleCollider2D>().enabled = true;
            playerScript.gameObject.GetComponent<Rigidbody2D>().gravityScale = 1;
            playerScript = null;
        }
    }
    


    //These triggers determine whether the player's direction affects the rotation
    void OnTriggerEnter2D(Collider2D other) {
        if (other.tag == "Player") {

            playerScript = other.gameObject.GetComponent<PlayerMove>();

            // Players with canRaycastUpLogic off pass through without a turn.
            if (!playerScript.canRaycastUpLogic) {
                playerScript = null;
                return;
            }

            // Whichever listed direction matches the player's gravity becomes the start, and the
            // other one becomes the goal. A player matching neither is ignored.
            if ((int)possibleGravityCaresAbout[0] == ((int)playerScript.currentGravity)) {

                currentGravity = possibleGravityCaresAbout[0];
                goalGravity = possibleGravityCaresAbout[1];


            } 
            else if ((int)possibleGravityCaresAbout[1] == ((int)playerScript.currentGravity)) {

                currentGravity = possibleGravityCaresAbout[1];
                goalGravity = possibleGravityCaresAbout[0];
                
            }
            else {
                playerScript = null;
                return;
                
            }


            // A difference of 3 is sent to GravityRotate as -1; every other difference is passed
            // as it is.
            if (((int)goalGravity - (int)currentGravity) == 3) {
                playerScript.GravityRotate(-1);  
            }
            else {
                playerScript.GravityRotate( ((int)goalGravity - (int)currentGravity));
            }

            //deactivate gravity + make sure player doesnt rotate
            other.gameObject.GetComponent<Rigidbody2D>().gravityScale = 0;
            // Disabling this collider stops further trigger events while the turn is running.
            gameObject.GetComponent<CircleCollider2D>().enabled = false;
            playerScript.manualGearRotationOverride = true;

            percentageDone = 0;
            isRotatingToNewAngle = true;
        }
    }
}
