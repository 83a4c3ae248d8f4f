/*
 * Holds the run's coins and points, the saved currency and the easter-egg flag as statics shared
 * across scenes. It shows coins and points every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class Money : MonoBehaviour
{
    public Text text1, text2;
    public static int money, enemiesBeaten, currency;
    public static bool easterEgg;

    void Update()
    {
        text1.text = "Coins: " + money.ToString();
        text2.text = "Points: " + enemiesBeaten.ToString();
    }
}
