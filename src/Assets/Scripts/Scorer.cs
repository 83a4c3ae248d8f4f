/*
 * Counts a final score up on this Text, one point per onePointTime seconds, and then adds it once
 * to the persistent currency.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Scorer : MonoBehaviour
{
    float lastPointTime;
    int score, display;
    bool addedScore;

    public float onePointTime;
    public int scoreFactor;

    void Start()
    {
        // Uses integer division. For example, 30 coins, 12 points and a factor of 4 give 10. A
        // scoreFactor of 0 throws.
        score = (Money.money + Money.enemiesBeaten) / scoreFactor;
        display = 0;
        addedScore = false;
    }

    void Update()
    {
        if((Time.time - lastPointTime) > onePointTime && display <= score)
        {
            GetComponent<Text>().text = "Score: " + display.ToString();
            display++;
            lastPointTime = Time.time;
        }

        // addedScore makes sure the payout happens only once.
        if(display >= score && !addedScore)
        {
            Money.currency += score;
            addedScore = true;
        }
    }
}
