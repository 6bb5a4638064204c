/*
 * Runs the scripts as a console program by standing in for Unity's scene files and player loop.
 * Main hooks Fill to SceneManager.sceneLoaded and asks for the title screen. It then turns each
 * input line into either a click sent to the Menu object or a run of frames with keys held, and
 * prints Describe's summary after each line that parses. Fill builds objects by scene name, and
 * every level gets the same layout from FillLevel and its Wall and Gear helpers. Describe finds
 * objects only by name and tag, so the names given in FillLevel must match the ones it searches
 * for.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

// The start: it does Unity's part for the scripts in src/. It fills each scene as its scene file would,
// runs frames with the keys typed on standard input and prints a line of what a player would see.
public static class Game
{
    /// <summary>
    /// Wall puts every wall on this layer. The triangle's thingsCanHit mask is 1 &lt;&lt; 8 = 256,
    /// and Physics2D.Raycast tests it against 1 &lt;&lt; layer, so only walls pass.
    /// </summary>
    const int WallLayer = 8;
    /// <summary>
    /// These scenes get FillLevel's shared layout; a name that is neither here nor a menu scene
    /// loads with no objects.
    /// </summary>
    static readonly string[] Levels = { "FirstLevel", "SecondLevel", "ThirdLevel", "FourthLevel", "FifthLevel", "ComplexLevel" };

    public static void Main()
    {
        // Subscribed before the first load so the title screen is filled too. LoadScene only
        // records the name; the RunFrame below makes the load, calls Fill and runs the new
        // scripts, all in that one frame.
        SceneManager.sceneLoaded += Fill;
        SceneManager.LoadScene("TitleScreen", LoadSceneMode.Single);
        Host.RunFrame();
        Console.WriteLine(Describe());
        string line;
        // Ends when a script calls Application.Quit, which sets Host.quit, or when ReadLine gives
        // null at the end of input.
        while (!Host.quit && (line = Console.ReadLine()) != null)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            // The null check makes a click do nothing in scenes without a Menu. The frame after it
            // carries out any scene load that the handler asked for.
            if (words.Length == 2 && words[0] == "click")
            {
                GameObject.Find("Menu")?.SendMessage(words[1]);
                Host.RunFrame();
            }
            else
            {
                // A trailing number is the frame count and any other number is dropped. So "d
                // space 30" holds D and Space for 30 frames, "5 d" holds D for one frame, "30"
                // runs 30 frames with no key, and an empty line runs one frame.
                int frames = words.Length > 0 && int.TryParse(words[^1], out int n) ? n : 1;
                KeyCode[] keys;
                try
                {
                    // Key names match KeyCode ignoring case. Any unknown word, such as a lone
                    // "click", throws, and the whole line is skipped without a frame or a printed
                    // state.
                    keys = words.Where(w => !int.TryParse(w, out _)).Select(w => Enum.Parse<KeyCode>(w, true)).ToArray();
                }
                catch (ArgumentException e)
                {
                    Console.WriteLine(e.Message);
                    continue;
                }
                for (int i = 0; i < frames && !Host.quit; i++) Host.RunFrame(keys);
            }
            Console.WriteLine(Describe());
        }
    }

    // what the scene file of each scene holds
    public static void Fill(Scene scene, LoadSceneMode mode)
    {
        if (scene.name == "TitleScreen" || scene.name == "Credits" || scene.name == "ENDGAME")
        {
            new GameObject("Menu").AddComponent<MenuNavigator>();
        }
        if (scene.name == "TitleScreen")
        {
            // Describe counts playing sources by the Music tag. The clip loops, and the host times
            // only non-looping sources, so it is never stopped.
            var music = new GameObject("Music") { tag = "Music" };
            AudioSource source = music.AddComponent<AudioSource>();
            source.clip = new AudioClip(120f);
            source.loop = true;
            music.AddComponent<LoadInAudioInBeginning>();
        }
        if (Levels.Contains(scene.name))
        {
            FillLevel();
        }
    }

    // One layout for every level: a floor from x -6 to 6 (its left end a plain edge) under a ceiling at
    // y 8, and a block whose left face rises from the floor's right end to a top at y 4, with the flag on it.
    static void FillLevel()
    {
        // Wall takes a centre and a full size. So the floor's top is -2 + 4/2 = 0, the ceiling's
        // underside is 8.5 - 1/2 = 8, and the block spans x 6 to 10 and y -1 to 4.
        Wall("Floor", 0f, -2f, 12f, 4f);
        Wall("Ceiling", 0f, 8.5f, 12f, 1f);
        Wall("Block", 8f, 1.5f, 4f, 5f);

        var triangle = new GameObject("Triangle") { tag = "Player" };
        // The 1 by 1 box centred at y 0.5 has its bottom at 0, exactly on the floor's top. The
        // host's overlap test treats touching as apart, so the triangle starts resting without
        // overlap.
        triangle.transform.position = new Vector3(0f, 0.5f, 0f);
        triangle.AddComponent<BoxCollider2D>().size = new Vector2(1f, 1f);
        triangle.AddComponent<Rigidbody2D>();
        triangle.AddComponent<AudioSource>().clip = new AudioClip(0.25f);
        triangle.AddComponent<Animator>();
        triangle.AddComponent<SpriteRenderer>();
        // before PlayerMove, so that it does not stop the "pop" in the frame that plays it
        CharacterAnimationController animation = triangle.AddComponent<CharacterAnimationController>();
        PlayerMove move = triangle.AddComponent<PlayerMove>();
        // 256 is the mask of WallLayer alone. The tests' x positions are multiples of this 0.25,
        // such as 19 times 0.25 = 4.75.
        move.thingsCanHit = 1 << WallLayer;
        move.movementSpeed = 0.25f;
        animation.playerMoveScript = move;

        // inside corner: floor and the block's left face; outside corner: that face and the block's top
        InsideCornerGear inside = Gear<InsideCornerGear>("InsideGear", 5.5f, 0.5f);
        inside.possibleGravityCaresAbout = new[] { InsideCornerGear.possibleGravityOptions.UP, InsideCornerGear.possibleGravityOptions.LEFT };
        OutsideCornerGear outside = Gear<OutsideCornerGear>("OutsideGear", 5.5f, 4.5f);
        outside.possibleGravityCaresAbout = new[] { OutsideCornerGear.possibleGravityOptions.LEFT, OutsideCornerGear.possibleGravityOptions.UP };

        // This object is only a template. Describe reports the alpha of an object named
        // BlackScreen(Clone), the name Object.Instantiate gives a copy, and prints "-" while no
        // copy exists.
        var blackScreen = new GameObject("BlackScreen");
        blackScreen.AddComponent<SpriteRenderer>();
        var flag = new GameObject("Flag");
        flag.transform.position = new Vector3(9f, 4.5f, 0f);
        flag.AddComponent<BoxCollider2D>().isTrigger = true;
        LevelComplete complete = flag.AddComponent<LevelComplete>();
        complete.success = new AudioClip(1.5f);
        // At the host's fixed deltaTime of 1/60, the 1.5 second clip lasts 90 frames before the
        // audio step stops it.
        flag.AddComponent<AudioSource>().clip = complete.success;
        complete.blackScreen = blackScreen;
        complete.globalFlagDirection = LevelComplete.flagOrientation.UP;

        new GameObject("LevelLoaderGO").AddComponent<LevelLoader>();
        new GameObject("BackgroundGearCW") { tag = "SpinClockwise" };
        new GameObject("BackgroundGearCCW") { tag = "SpinCounterClockwise" };

        var camera = new GameObject("Main Camera");
        camera.transform.position = new Vector3(0f, 0.5f, -10f);
        CameraMove cameraMove = camera.AddComponent<CameraMove>();
        cameraMove.m_OrthographicCamera = camera.AddComponent<Camera>();
        cameraMove.m_OrthographicCamera.orthographicSize = 8f;
        cameraMove.minCameraLoc = new GameObject("MinCameraLoc");
        cameraMove.minCameraLoc.transform.position = new Vector3(-4f, 0f, 0f);
        cameraMove.maxCameraLoc = new GameObject("MaxCameraLoc");
        cameraMove.maxCameraLoc.transform.position = new Vector3(8f, 6f, 0f);
    }

    public static void Wall(string name, float x, float y, float width, float height)
    {
        var wall = new GameObject(name) { layer = WallLayer };
        wall.transform.position = new Vector3(x, y, 0f);
        wall.AddComponent<BoxCollider2D>().size = new Vector2(width, height);
    }

    static T Gear<T>(string name, float x, float y) where T : MonoBehaviour, new()
    {
        var gear = new GameObject(name);
        gear.transform.position = new Vector3(x, y, 0f);
        CircleCollider2D trigger = gear.AddComponent<CircleCollider2D>();
        trigger.radius = 0.5f;
        trigger.isTrigger = true;
        return gear.AddComponent<T>();
    }

    public static string Describe()
    {
        // The scene name always comes first and the music count always comes last. The triangle
        // section appears only where a Triangle exists.
        string line = SceneManager.GetActiveScene().name;
        GameObject triangle = GameObject.Find("Triangle");
        if (triangle != null)
        {
            Animator animator = triangle.GetComponent<Animator>();
            // Lists the Animator bools that are true, joined by +, such as
            // "IsMoving+IsStuckToGear". A name never set reads false, so the state is empty when
            // none is set.
            string state = string.Join("+", new[] { "IsMoving", "IsIdle", "IsFalling", "IsStuckToGear" }.Where(animator.GetBool));
            GameObject black = GameObject.Find("BlackScreen(Clone)");
            GameObject camera = GameObject.Find("Main Camera");
            line += $" | triangle {At(triangle)} rot {Angle(triangle)} gravity {triangle.GetComponent<PlayerMove>().currentGravity}"
                + $" {state}{(triangle.GetComponent<SpriteRenderer>().flipX ? " flipX" : "")} sound {(triangle.GetComponent<AudioSource>().isPlaying ? "on" : "off")}"
                + $" | gears inside {Angle(GameObject.Find("InsideGear"))} outside {Angle(GameObject.Find("OutsideGear"))}"
                + $" | background {Angle(GameObject.Find("BackgroundGearCW"))} {Angle(GameObject.Find("BackgroundGearCCW"))}"
                + $" | black {(black == null ? "-" : black.GetComponent<SpriteRenderer>().color.a.ToString("0.00"))}"
                + $" | camera {At(camera)} size {camera.GetComponent<Camera>().orthographicSize:0.00}";
        }
        int music = GameObject.FindGameObjectsWithTag("Music").Count(o => o.GetComponent<AudioSource>().isPlaying);
        return line + $" | music playing {music}";
    }

    static string At(GameObject o) => $"({o.transform.position.x:0.00}, {o.transform.position.y:0.00})";

    /// <summary>
    /// Prints at most one decimal, so 90 prints as "90" and 12.34 as "12.3".
    /// </summary>
    static string Angle(GameObject o) => o.transform.eulerAngles.z.ToString("0.#");
}
