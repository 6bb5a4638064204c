/*
 * Drives a 2D character that stands on one surface and, when released, falls to the opposite
 * surface while spinning to land feet first. Each frame Update casts a ray toward the player's
 * local down. On ground it flips the global Physics2D gravity once per landing, times the next
 * spin from the ceiling distance, and either pins the player so it can walk or lets gravity carry
 * it away. Off ground it turns off the collider and turns the player until the spin is 90% done.
 * The flags canRaycastUpLogic and canSwapGravity set the order of these phases.
 */
using UnityEngine;

public class PlayerMove : MonoBehaviour
{
    public float movementSpeed = 1f;
    /// <summary>
    /// Kept in step with Physics2D.gravity by GravitySwap and GravityRotate, which change both
    /// together.
    /// </summary>
    public GlobalGravityDirection currentGravity;
    public LayerMask thingsCanHit;
    /// <summary>
    /// Free-fall time to the ceiling, set by UpdateRotationSpeed; the spin lasts this long.
    /// </summary>
    public float secondsToSpin;
    /// <summary>
    /// Lerp factor from 0 to 1 for the current spin; it is reset to 0 on every grounded frame that
    /// finds a ceiling.
    /// </summary>
    public float percentageSpun;
    public float startingRotation;
    public float goalRotation;
    /// <summary>
    /// False while spinning, which makes every ground check return false so the player cannot land
    /// before the spin is 90% done.
    /// </summary>
    public bool canRaycastUpLogic = true;
    /// <summary>
    /// Set while airborne and cleared by GravitySwap, so gravity flips once per landing rather than
    /// every grounded frame.
    /// </summary>
    public bool canSwapGravity = true;
    /// <summary>
    /// When true, Update does nothing.
    /// </summary>
    public bool manualGearRotationOverride = false;
    /// <summary>
    /// Static, so other scripts read one value shared by all instances.
    /// </summary>
    public static bool playerIsMoving = false;
    /// <summary>
    /// Distance per frame below which the player counts as standing still.
    /// </summary>
    public float marginOfError = 0.1f;

    public Vector3 previousTransformPos;
    private float colliderWidth;
    private float colliderHeight;
    private bool hasPoppedSound = false;

    
    // Start is called before the first frame update
    void Start()
    {
        previousTransformPos = transform.position;
        currentGravity = GlobalGravityDirection.DOWN; // default gravity is down

        startingRotation = transform.eulerAngles.z; // intitalizes the starting rotation normally to 0 pointing up
        colliderWidth = GetComponent<BoxCollider2D>().size.x;
        colliderHeight = GetComponent<BoxCollider2D>().size.y;
    }

    // Update is called once per frame
    void Update()
    {
        if (manualGearRotationOverride) { return; }
        if (!RayCastDownInRange())
        {
            if (!hasPoppedSound)
            {
                hasPoppedSound = true;
                this.GetComponent<AudioSource>().Play();
            }
            // Restores full gravity, which the pinned state below sets to zero.
            GetComponent<Rigidbody2D>().gravityScale = 1f;
            GetComponent<BoxCollider2D>().enabled = false; // this is to make collision not weird while spinning
            canSwapGravity = true;
            canRaycastUpLogic = false;
            // If no ceiling was hit while grounded, the spin values from the previous spin remain,
            // and the spin ends on the first airborne frame when they already passed 0.9.
            RotateToNewDirection();
        }
        else
        {
            // GravitySwap runs before UpdateRotationSpeed, so the spin time and angles use the new
            // gravity.
            GravitySwap();
            UpdateRotationSpeed();
            GetComponent<Rigidbody2D>().gravityScale = 1f;
            // Holding Space, or having no flat ceiling above, keeps the player on the floor;
            // otherwise the flipped gravity pulls it away toward the ceiling.
            if (Input.GetKey(KeyCode.Space) || !HasEnoughRoom())
            {
                GetComponent<Rigidbody2D>().gravityScale = 0f;
                // Gravity now points away from the floor just landed on, so moving at 2 units per
                // second against it presses the player onto that floor.
                GetComponent<Rigidbody2D>().velocity = -2f * Physics2D.gravity.normalized;
                // A step toward a side is allowed only while that edge of the collider is still
                // above ground, which keeps the player from walking off a ledge.
                if (LeftSideRayCastDownInRange())
                {
                    if (Input.GetKey(KeyCode.A) || Input.GetKey(KeyCode.LeftArrow))
                    {
                        // Space.Self makes left and right follow the player's rotation, not the
                        // world axes.
                        transform.Translate(movementSpeed * new Vector2(-1f, 0f), Space.Self);
                    }
                }
                if (RightSideRayCastDownInRange())
                {
                    if (Input.GetKey(KeyCode.D) || Input.GetKey(KeyCode.RightArrow))
                    {
                        transform.Translate(movementSpeed * new Vector2(1f, 0f), Space.Self);
                    }
                }

            }
        }

        // A spin in progress counts as moving even if the position barely changes.
        if (Vector3.Distance(transform.position, previousTransformPos) > marginOfError || !canRaycastUpLogic)
        {
            previousTransformPos = transform.position;
            playerIsMoving = true;
            CameraMove.toZoomCounter = 0f;
        }
        else
        {
            previousTransformPos = transform.position;
            playerIsMoving = false;
            CameraMove.toZoomCounter += Time.deltaTime;
        }
    }

    // Rotates the player
    private void RotateToNewDirection()
    {
        if (startingRotation >= 360)
        {
            transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y, transform.eulerAngles.z % 360); // keeps it below 360
        }
        // Quaternion.Lerp clamps percentageSpun to 1, so overshoot past 1 does not turn the player
        // beyond goalRotation.
        transform.rotation = Quaternion.Lerp(Quaternion.Euler(0, 0, startingRotation), Quaternion.Euler(0, 0, goalRotation), percentageSpun);
        if (percentageSpun < 1 && startingRotation != goalRotation)
        {
            // If secondsToSpin is 0, this gives infinity, so the check below ends the spin on this
            // frame.
            percentageSpun += (Time.deltaTime / secondsToSpin);
        }
        // Snapping at 0.9 rather than 1 ends the spin early; the last tenth of the turn is covered
        // by the snap.
        if (percentageSpun >= 0.9)
        {
            // The modulo keeps the angle in range, for example goal 360 snaps to 0.
            transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y, goalRotation % 360);
            startingRotation = transform.eulerAngles.z;
            canRaycastUpLogic = true;
            GetComponent<BoxCollider2D>().enabled = true;
            Debug.Log("EndRotation");
            hasPoppedSound = false; // this is so the "pop" sound of fall can happen again
        }
    }

    /// <summary>
    /// Turns gravity to the opposite axis by adding 2 modulo 4: UP and DOWN swap, and RIGHT and
    /// LEFT swap. For example, DOWN(2)+2=4, which wraps to UP(0).
    /// </summary>
    public void GravitySwap()
    {
        // Sets the Physics2d Engine Gravity to be some four axis directions
        if (!canSwapGravity) { return; }
        canSwapGravity = false;

        Vector2 newGravity = new Vector2(0, 0);
        currentGravity = (GlobalGravityDirection)((int)currentGravity + 2);
        if (currentGravity > GlobalGravityDirection.LEFT)
        {
            currentGravity = (GlobalGravityDirection)((int)currentGravity - 4);
        }
        switch (currentGravity)
        {
            case GlobalGravityDirection.UP:
                newGravity = new Vector2(0f, 9.8f);
                break;
            case GlobalGravityDirection.RIGHT:
                newGravity = new Vector2(9.8f, 0f);
                break;
            case GlobalGravityDirection.LEFT:
                newGravity = new Vector2(-9.8f, 0f);
                break;
            case GlobalGravityDirection.DOWN:
                newGravity = new Vector2(0f, -9.8f);
                break;
            default:
                Debug.Log("Error in Gravity Direction");
                break;
        }
        Physics2D.gravity = newGravity;
    }

    /// <summary>
    /// Turns gravity by quarter steps; positive amounts go clockwise through UP, RIGHT, DOWN, LEFT.
    /// One wrap in each direction keeps the result in 0..3 for amounts from -4 to 4, for example
    /// LEFT(3)+1 wraps to UP and UP(0)-1 wraps to LEFT.
    /// </summary>
    public void GravityRotate(int amountThePlayerRotates) // public so that GearRotate.cs can access it
    {
        // Sets the Physics2d Engine Gravity to be some four axis directions
        Vector2 newGravity = new Vector2(0, 0);
        currentGravity = (GlobalGravityDirection)(((int)currentGravity + amountThePlayerRotates));
        // Enum comparison uses the underlying int values 0 to 3.
        if (currentGravity > GlobalGravityDirection.LEFT)
        {
            currentGravity = (GlobalGravityDirection)((int)currentGravity - 4);
        }
        if (currentGravity < GlobalGravityDirection.UP)
        {
            currentGravity = (GlobalGravityDirection)((int)currentGravity + 4);
        }

        switch (currentGravity)
        {
            case GlobalGravityDirection.UP:
                newGravity = new Vector2(0f, 9.8f);
                break;
            case GlobalGravityDirection.RIGHT:
                newGravity = new Vector2(9.8f, 0f);
                break;
            case GlobalGravityDirection.LEFT:
                newGravity = new Vector2(-9.8f, 0f);
                break;
            case GlobalGravityDirection.DOWN:
                newGravity = new Vector2(0f, -9.8f);
                break;
            default:
                Debug.Log("Error in Gravity Direction");
                break;
        }
        Physics2D.gravity = newGravity;
    }

    public enum GlobalGravityDirection // enum for the four gravity directions
    {
        UP, RIGHT, DOWN, LEFT
    }

    // shoots a raycast to the below the player
    // Debug Lines are made here
    private RaycastHit2D RayCastDown()
    {
        // The ray starts at the pivot and is one collider height long, along local down.
        Debug.DrawRay(transform.position, -1 * transform.up * colliderHeight, Color.green);
        return Physics2D.Raycast(transform.position, -1 * transform.up, colliderHeight, thingsCanHit);
    }

    public bool RayCastDownInRange()
    {
        if (!canRaycastUpLogic) { return false; }
        RaycastHit2D result = RayCastDown();
        if (result.collider != null)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Probes straight down from the right edge of the collider, offset along local right by half
    /// its width.
    /// </summary>
    public bool RightSideRayCastDownInRange()
    {
        if (!canRaycastUpLogic) { return false; }
        float shrink = (colliderWidth / 2);
        RaycastHit2D rightSideRayCast = Physics2D.Raycast(transform.position + shrink * transform.right, -1 * transform.up, colliderHeight, thingsCanHit);
        Debug.DrawRay(transform.position + shrink * transform.right, -1 * transform.up * colliderHeight, Color.yellow);
        if (rightSideRayCast.collider != null)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Probes from the left edge of the collider, the mirror of RightSideRayCastDownInRange.
    /// </summary>
    public bool LeftSideRayCastDownInRange()
    {
        if (!canRaycastUpLogic) { return false; }
        float shrink = (colliderWidth / 2);
        RaycastHit2D leftSideRayCast = Physics2D.Raycast(transform.position - shrink * transform.right, -1 * transform.up, colliderHeight, thingsCanHit);
        Debug.DrawRay(transform.position - shrink * transform.right, -1 * transform.up * colliderHeight, Color.blue);
        if (leftSideRayCast.collider != null)
        {
            return true;
        }
        return false;
    }

    public bool DoubleRayCastDownInRange()
    {
        if (!canRaycastUpLogic) { return false; }
        float shrink = (colliderWidth / 2);
        // The half-width offset is applied on the world x axis, while the direction follows
        // transform.up.
        RaycastHit2D leftSide = Physics2D.Raycast(new Vector2(transform.position.x - shrink, transform.position.y), -1 * transform.up, colliderHeight, thingsCanHit);
        RaycastHit2D rightSide = Physics2D.Raycast(new Vector2(transform.position.x + shrink, transform.position.y), -1 * transform.up, colliderHeight, thingsCanHit);
        Debug.DrawRay(new Vector2(transform.position.x - shrink, transform.position.y), -1 * transform.up * colliderHeight, Color.green);
        Debug.DrawRay(new Vector2(transform.position.x + shrink, transform.position.y), -1 * transform.up * colliderHeight, Color.green);


        if ((leftSide.collider != null) && (rightSide.collider != null))
        {
            return true;
        }
        return false;
    }

    // returns the distance of the raycast
    private float RayCastDownDistance()
    {
        RaycastHit2D result = RayCastDown();
        if (result.collider != null)
        {
            return result.distance;
        }
        // -1 stands for no hit, since a real hit distance is never negative.
        return -1f;
    }

    /// <summary>
    /// Clears canRaycastUpLogic when ground is found under the player.
    /// </summary>
    private void RayCastDownLogic()
    {
        RaycastHit2D result = RayCastDown();
        if (result.collider != null)
        {
            if (canRaycastUpLogic == true)
            {
                canRaycastUpLogic = false;
            }
        }
    }

    /// <summary>
    /// Requires a ceiling above both edges that is far enough away and level, measured with two
    /// upward rays of practically unlimited length.
    /// </summary>
    public bool HasEnoughRoom()
    {
        float shrink = (colliderWidth / 2);

        RaycastHit2D leftSide = Physics2D.Raycast(transform.position - shrink * transform.right, transform.up, 100000000, thingsCanHit);
        RaycastHit2D rightSide = Physics2D.Raycast(transform.position + shrink * transform.right, transform.up, 100000000, thingsCanHit);

        if ((leftSide.collider != null) && (rightSide.collider != null))
        {
            // Each distance has 2 collider heights subtracted, so the check below needs a raw
            // distance of more than 3 heights.
            float leftDist = leftSide.distance - (2 * colliderHeight);
            float rightDist = rightSide.distance - (2 * colliderHeight);
            // For example, with height 1 and hits at 4.5 and 4.55, the values 2.5 and 2.55 both
            // exceed 1 and differ by less than 0.1, so the result is true.
            if ((leftDist > colliderHeight) && (rightDist > colliderHeight) && // if the distance to the roof is great enough
                (leftDist - 0.1f < rightDist) && (leftDist + 0.1f > rightDist)) // less 0.1 and plus 0.1 to account for rounding errors
            {
                return true;
            }
        }
        return false;
    }

    // updates how fast the player spins along with how many seconds the spin takes
    private void UpdateRotationSpeed()
    {
        RaycastHit2D result = Physics2D.Raycast(transform.position, transform.up, 100000000, thingsCanHit);
        if (result.collider != null)
        {
            // The ceiling distance less 3.5 collider heights is the fall distance used for timing.
            float distance = result.distance - (3.5f * colliderHeight);
            if (distance < 0f) { distance = 0f; } // a roof this close: the spin ends at once
            percentageSpun = 0f;
            // This is the time to fall from rest through distance d under g, t = sqrt(2d/g): with
            // height 1 and a roof at 8.4, d = 4.9 and t = sqrt(9.8/9.8) = 1 second.
            secondsToSpin = Mathf.Sqrt((2 * distance) / Physics2D.gravity.magnitude);

            // Each case starts from the pose the player has when standing under the previous
            // gravity and ends 180 degrees later; for example, gravity RIGHT turns from -90 to 90.
            switch (currentGravity)
            {
                case GlobalGravityDirection.UP:
                    goalRotation = 180f;
                    startingRotation = 0f;
                    break;
                case GlobalGravityDirection.RIGHT:
                    goalRotation = 90f;
                    startingRotation = -90f;
                    break;
                case GlobalGravityDirection.LEFT:
                    goalRotation = 270f;
                    startingRotation = 90f;
                    break;
                case GlobalGravityDirection.DOWN:
                    goalRotation = 360f;
                    startingRotation = 180f;
                    break;
                default:
                    Debug.Log("Error in Rotation Logic");
                    break;
            }
            // This runs on each grounded frame, so the player stays aligned with the start pose
            // until the fall begins.
            transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y, startingRotation);
        }


    }
}
