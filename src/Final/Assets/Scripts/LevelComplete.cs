/*
 * Ends a level when the player enters this flag's trigger with a gravity direction equal to
 * globalFlagDirection. It disables the player's PlayerMove, plays the success sound, spawns
 * blackScreen at the flag and fades it to black over the clip's length. Once the AudioSource
 * stops, it raises LevelLoader.screenNumber and has the LevelLoader load the matching scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LevelComplete : MonoBehaviour
{

    public enum flagOrientation {UP, RIGHT, DOWN, LEFT}
    public LevelLoader levelLoaderScript;

    public flagOrientation globalFlagDirection;

    public AudioClip success;

    public bool hasPlayed = false;
    public GameObject blackScreen;
    private GameObject spawnedGameObject;


    // Start is called before the first frame update
    void Start()
    {
        // The loader is found by the object name "LevelLoaderGO", so the scene must contain an
        // object of that name with a LevelLoader on it.
        GameObject myLev = GameObject.Find("LevelLoaderGO");
        levelLoaderScript = myLev.GetComponent(typeof(LevelLoader)) as LevelLoader;
    }

    // Update is called once per frame
    void Update()
    {
        if (hasPlayed && !gameObject.GetComponent<AudioSource>().isPlaying) {
            
        }
    }

    void OnTriggerEnter2D(Collider2D other) {
        if (other.tag == "Player") {
            PlayerMove playerScript = other.gameObject.GetComponent<PlayerMove>();

            // Both enums list UP, RIGHT, DOWN, LEFT in that order and are compared as integers.
            if ((int) playerScript.currentGravity == (int) globalFlagDirection) {
                print("onflag!");
                other.GetComponent<PlayerMove>().enabled = false;
                gameObject.GetComponent<AudioSource>().Play();
               StartCoroutine(SoundAndWait());
               // FadeToBlack yields for a fixed update before it touches spawnedGameObject, so
               // this Instantiate, which runs after StartCoroutine returns, has already assigned
               // it.
               spawnedGameObject = Instantiate(blackScreen, new Vector3(transform.position.x, transform.position.y, -9f), Quaternion.identity);
            }
        }
    }

    IEnumerator SoundAndWait()
    {
       
            GetComponent<AudioSource>().Play();
            StartCoroutine(FadeToBlack());
            // The level switches only after the clip finishes. screenNumber is raised first
            // because UpdateLevel reads it.
            yield return new WaitWhile( () => GetComponent<AudioSource>().isPlaying);
            LevelLoader.screenNumber += 1;
            print("scren" + LevelLoader.screenNumber);
            levelLoaderScript.UpdateLevel();
        
    }

    IEnumerator FadeToBlack()
    {
        yield return new WaitForFixedUpdate();


        float timePassed = 0;
        float goalTime = success.length;
        Debug.Log(goalTime);
        float goalTransparency = 1;
        float timePercentage = 0;

        while (timePassed < goalTime) {
            // Alpha rises linearly from 0 towards 1 over success.length seconds, e.g. 0.5 at half
            // the clip.
            timePercentage = Mathf.Lerp(0, goalTransparency, timePassed/goalTime);
            spawnedGameObject.GetComponent<SpriteRenderer>().color = new Color(0, 0, 0, timePercentage);
            yield return new WaitForSeconds(Time.deltaTime);
            timePassed += Time.deltaTime;
        }
    }
}
