using UnityEngine;

public class LoadInAudioInBeginning : MonoBehaviour
{
    private static bool AudioBegin = false;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    void Awake() {
        AudioSource audioSource = GetComponent<AudioSource>();
        // The static flag lets only the first instance play and persist across scene loads. Later
        // copies stay silent.
        if (!AudioBegin) {
            audioSource.Play();
            DontDestroyOnLoad(gameObject);
            AudioBegin = true;
        }
    }
    // Update is called once per frame
    void Update()
    {
        if (AudioBegin && Application.loadedLevelName == "NOTEVER")
        {
            AudioBegin = false;
        }
    }
}
