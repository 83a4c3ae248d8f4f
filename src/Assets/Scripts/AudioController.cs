/*
 * Copies the shared Options volume onto this object's AudioSource at startup; type "music" also
 * resumes from the saved play time, and any other type changes nothing.
 */
using UnityEngine;

public class AudioController : MonoBehaviour
{
    public string type="music";
    void Start()
    {
        switch (type)
        {
            case "music":
                GetComponent<AudioSource>().time = Options.musicTime;
                GetComponent<AudioSource>().volume = Options.musicVolume;
                break;
            case "SFX":
                GetComponent<AudioSource>().volume = Options.SFXVolume;
                break;
        }
    }
}
