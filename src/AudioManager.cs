/*
 * Keeps one persistent music player across scenes: it gives every Sound entry its own AudioSource,
 * starts one of two menu tracks, and remembers the last source it played. Once that source stops,
 * a random gameplay track follows. Other scripts switch the music through StartMainMenuSound and
 * StartGameplaySound.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    public Sound[] sounds;
    public static AudioManager instance;
    AudioSource audioSource;

    void Awake()
    {
        // A second copy, such as one in a reloaded scene, destroys itself and returns before it
        // adds any sources.
        if(instance == null)
            instance = this;
        else
        {
            Destroy(gameObject);
            return;
        }

        DontDestroyOnLoad(gameObject);

        foreach (Sound music in sounds)
        {
            music.source = gameObject.AddComponent<AudioSource>();
            music.source.clip = music.clip;
            music.source.volume = music.volume;
            music.source.pitch = music.pitch;
            music.source.loop = music.loop;
        }
    }
    void Start()
    {
        if(Random.value > 0.5f){
            Play("Princess Quest");
        }else{
            Play("Princess Quest (No Boing)");
        }
    }
    void Update ()
    {
        if (!audioSource.isPlaying)
        {
            StartGameplaySound();
        }
    }

    public void StartGameplaySound()
    {
        audioSource.Stop();
        // Random.Range with ints excludes the upper bound, so this picks one of the first four
        // entries.
        Play(sounds[Random.Range(0, 4)].name);
    }

    public void StartMainMenuSound(){
        audioSource.Stop();
        if(Random.value > 0.5f){
            Play("Princess Quest");
        }else{
            Play("Princess Quest (No Boing)");
        }
    }

    public void Play (string name)
    {
        Sound s = System.Array.Find(sounds, sound => sound.name == name);

        if (s == null)
        {
            Debug.LogWarning(name + " audio clip not found!");
            return;
        }

        s.source.Play();
        this.audioSource = s.source;
    }
}
