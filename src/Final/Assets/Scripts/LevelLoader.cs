/*
 * Spins the background gears every frame and turns the static screenNumber into a scene load.
 * Gears are found by tag each frame, so gears present in whichever scene is loaded are picked up.
 * UpdateLevel expects screenNumber to have been raised already, as LevelComplete and the Tab+Q
 * shortcut both do.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelLoader : MonoBehaviour
{
    public GameObject[] BGCWGears;
    public GameObject[] BGCCWGears;

    public float BGSpeed;

    /// <summary>
    /// Static, so the value survives scene loads. It resets to 0 whenever FirstLevel starts.
    /// </summary>
    public static int screenNumber = 0;

    // Start is called before the first frame update
    void Start()
    {
        if (SceneManager.GetActiveScene().name.Equals("FirstLevel")) {
            screenNumber = 0;
        }
    }

    // Update is called once per frame
    void Update()
    {
        BGCWGears = GameObject.FindGameObjectsWithTag("SpinClockwise");
        foreach(GameObject gear in BGCWGears) {
            // Turns each gear 30 degrees per second about -z. The counter-clockwise tag uses -30
            // for the opposite direction.
            gear.transform.Rotate(Vector3.back * 30 * Time.deltaTime);
        }

        BGCCWGears = GameObject.FindGameObjectsWithTag("SpinCounterClockwise");
        foreach(GameObject gear in BGCCWGears) {
            gear.transform.Rotate(Vector3.back * -30 * Time.deltaTime);
        }

        //Shortcut for going between levels
        if (Input.GetKeyDown(KeyCode.Tab) && Input.GetKeyDown(KeyCode.Q)) {
            screenNumber++;
            UpdateLevel();
        }
    }

    public void UpdateLevel()
    {
        print("updatingLevel");
        // Values 1 to 6 load the next levels and the end scene. 7 returns to FirstLevel, whose
        // Start resets the counter. Any other value only prints a message.
        switch (screenNumber) {
            case 0: //should never be case 0 as the screen number is increased before this function is called.
                break;
            case 1:
                SceneManager.LoadScene("SecondLevel", LoadSceneMode.Single);
                break;
            case 2:
             SceneManager.LoadScene("ThirdLevel", LoadSceneMode.Single);
                break;
            case 3:
                SceneManager.LoadScene("FourthLevel", LoadSceneMode.Single);
                break;
            case 4:
                SceneManager.LoadScene("FifthLevel", LoadSceneMode.Single);
                break;
            case 5:
                SceneManager.LoadScene("ComplexLevel", LoadSceneMode.Single);
                break;
            case 6:
                SceneManager.LoadScene("ENDGAME", LoadSceneMode.Single);
                break;
            case 7:
                SceneManager.LoadScene("FirstLevel", LoadSceneMode.Single);
                break;
            default:
                print("Incorrect intelligence level.");
                break;
        }
    }
}
