using UnityEngine;
using UnityEngine.SceneManagement;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

// Runs the game as the example does: its scene filling, frames through the stand-in's frame.
static class Play
{
    static Play() => SceneManager.sceneLoaded += Game.Fill;

    // a fresh load and its first frame, Space held so that the triangle stays on the floor
    public static void Load(string scene)
    {
        SceneManager.LoadScene(scene, LoadSceneMode.Single);
        Frames(1, KeyCode.Space);
    }

    public static void Frames(int count, params KeyCode[] keys)
    {
        for (int i = 0; i < count; i++) Host.RunFrame(keys);
    }

    public static string Scene => SceneManager.GetActiveScene().name;
    public static GameObject Triangle => GameObject.Find("Triangle");
    public static PlayerMove Move => Triangle.GetComponent<PlayerMove>();
    public static Vector3 Position => Triangle.transform.position;

    public static float Angle(string name) => GameObject.Find(name).transform.eulerAngles.z;
}
