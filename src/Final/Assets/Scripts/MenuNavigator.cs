using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Public methods with no arguments, usable as UI button handlers. Each loads a scene in Single
/// mode, which replaces the current scene.
/// </summary>
public class MenuNavigator : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        Scene myScene = SceneManager.GetActiveScene();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void goToCreditsScene() {
        SceneManager.LoadScene("Credits", LoadSceneMode.Single);
    }

    public void goToFirstLevel() {
        SceneManager.LoadScene("FirstLevel", LoadSceneMode.Single);
    }

    public void goToMainMenu() {
        SceneManager.LoadScene("TitleScreen", LoadSceneMode.Single);
    }

    public void ExitGame() {
        Application.Quit();
    }
}
