/*
 * Keeps music position, music volume, SFX volume and platform rotation in statics that survive
 * scene loads. On start the options screen applies them, and the slider writes the volume back.
 */
using UnityEngine;
using UnityEngine.UI;

public class Options : MonoBehaviour
{
    public static float musicTime, musicVolume = 0.5f, SFXVolume = 0.25f;
    public static Quaternion platformRotation;
    public Slider musicSlider;
    public AudioSource music;
    public GameObject platform;


    void Start()
    {
        musicSlider.value = musicVolume;
        music.volume = musicVolume;
        music.time = musicTime;
        platform.transform.rotation = platformRotation;
    }

    public void OnVolumeChanged()
    {
        musicVolume = musicSlider.value;
        music.volume = musicVolume;
    }
}
