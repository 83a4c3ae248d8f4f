/*
 * Colours the aim reticle. PlayerMove.Fire1 sets the fire or hit colour, and Update resets it to
 * normal.
 */
using UnityEngine;
using UnityEngine.UI;

public class Shooter : MonoBehaviour
{
    public Color  normalColor, fireColor, hitColor;
    public Image aimImage;
    float lastChange;

    public void ChangeColor(byte state)
    {
        Color toChange = normalColor;
        switch(state)
        {
            case 0:
                toChange = normalColor;
                break;
            case 1:
                toChange = fireColor;
                break;
            case 2:
                toChange = hitColor;
                break;
        }
        aimImage.color = toChange;
    }

    void Update()
    {
        // The reset waits for the longer of 0.1 s and a quarter of the shot interval; for 0.75
        // shots per second that is 0.33 s. lastChange moves only on resets, so it counts from the
        // last reset rather than from the shot.
        if((Time.time - lastChange) > 0.1f && (Time.time - lastChange) > 0.25f/ChooseWeapon.shotsPerSecond)
        {
            ChangeColor(0);
            lastChange = Time.time;
        }
    }
}
