/*
 * Keeps an orthographic camera following and turning with the object named "Triangle", and eases
 * its size between a zoomed-in and a zoomed-out value. Each frame it copies the triangle's z
 * rotation, then uses PlayerMove.playerIsMoving and toZoomCounter to decide whether to zoom out or
 * in. It then steps the size, and finally follows the triangle's x and y separately, each only
 * while it lies between minCameraLoc and maxCameraLoc.
 */
using UnityEngine;

public class CameraMove : MonoBehaviour {

    public GameObject minCameraLoc;
    public GameObject maxCameraLoc;
    /// <summary>
    /// Static, so one count is shared by every instance. A value of 3 or more while the player
    /// stands still starts a zoom out, and a finished zoom resets it to 0.
    /// </summary>
    public static float toZoomCounter = 0;
    public Camera m_OrthographicCamera;
    private float startingSize;
    private float endSize;
    private float t = 0;
    public bool needToZoomOut = false;
    public bool needToZoomIn = false;

    public float angle = 30;

    // Start is called before the first frame update
    void Start()
    {
        m_OrthographicCamera.enabled = true;
        m_OrthographicCamera.orthographic = true;
        // endSize starts at the scene's size, so the zoom-in trigger below fires only when endSize
        // is exactly 16, for example after a zoom out has doubled 8 to 16.
        endSize = m_OrthographicCamera.orthographicSize;
    }

    void Update()
    {
        var triangle = GameObject.Find("Triangle");

        PlayerMove playerScript = triangle.GetComponent<PlayerMove>();

        transform.rotation = Quaternion.AngleAxis(triangle.transform.localEulerAngles.z, Vector3.forward);

        if (!PlayerMove.playerIsMoving && toZoomCounter >= 3) {
            print("pls zoom");
            needToZoomOut = true;
            needToZoomIn = false;
        }

        else if (PlayerMove.playerIsMoving && endSize == 16) {
            print("yeahtime to zoom in");
            needToZoomIn = true;
            needToZoomOut = false;
        }

        if (Input.GetKeyDown(KeyCode.Tab)) {
            needToZoomIn = true;
        }

        if (needToZoomOut || needToZoomIn) {
            // startingSize is re-read every frame, so SmoothStep eases from the current size
            // rather than the original one. t grows by a quarter per second, so it reaches 1 after
            // about 4 seconds, at which point the size equals endSize.
            startingSize = m_OrthographicCamera.orthographicSize;

            // Only sizes of 8 or less double and only sizes of 16 or more halve, e.g. 8 -> 16 and
            // 16 -> 8. Sizes in between keep the previous endSize.
            if (needToZoomOut && startingSize <= 8) {
                endSize = startingSize * 2;
                print("ready tozoom out");
            }

            else if (needToZoomIn && startingSize >= 16) {
                print("ready tozoom in");
                endSize = startingSize / 2;
            }

            else {
                print("actually plz dont zoom");
            }

            t += (Time.deltaTime / 4f);
            m_OrthographicCamera.orthographicSize = Mathf.SmoothStep(startingSize, endSize, t);

            // The zoom ends, and t and the shared counter reset, only once the size has reached
            // endSize while the player is standing still.
            if (startingSize == endSize && !PlayerMove.playerIsMoving) {
                print("broke");
                needToZoomOut = false;
                needToZoomIn = false;
                t = 0;
                toZoomCounter = 0;
            }
        }

        // Each axis is bounded on its own: while the triangle is outside the bounds on an axis,
        // the camera keeps its last value on that axis.
        if (triangle.transform.position.x >= minCameraLoc.transform.position.x) {
            if (triangle.transform.position.x <= maxCameraLoc.transform.position.x) {
                transform.position = new Vector3(triangle.transform.position.x, transform.position.y, transform.position.z);   
            }
            
        }
        if (triangle.transform.position.y >= minCameraLoc.transform.position.y) {
            if (triangle.transform.position.y <= maxCameraLoc.transform.position.y) {
                transform.position = new Vector3(transform.position.x, triangle.transform.position.y, transform.position.z);   
            }
        }    
    }
}
