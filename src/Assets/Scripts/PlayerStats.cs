/*
 * Carries player health and mana between scenes in private statics. SaveStats copies the sliders
 * out before a level change, and Start loads them back. Mana regains one point every
 * manaRecoverTime seconds, and standing in an object named Spikes costs one health at most once
 * per minHitTime.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerStats : MonoBehaviour
{
    private static float health = 10, mana = 200;
    public int maxHealth, maxMana;
    public float minHitTime, manaRecoverTime;
    float lastHitTime, lastManaTime;
    public Slider healthBar, manaBar;

    public void SaveStats()
    {
        health = healthBar.value;
        mana = manaBar.value;
    }

    private void LoadStats()
    {
        healthBar.value = health;
        manaBar.value = mana;
    }

    void Start()
    {
        // The maxima are set before LoadStats so that the stored values are checked against this
        // scene's limits.
        healthBar.maxValue = maxHealth;
        manaBar.maxValue = maxMana;
        LoadStats();
    }

    void Update()
    {
        if(Time.time - lastManaTime > manaRecoverTime)
        {
            manaBar.value++;
            lastManaTime = Time.time;
        }
    }

    private void OnTriggerStay(Collider other)
    {
        if(other.gameObject.name == "Spikes" && (Time.time - lastHitTime)>minHitTime)
        {
            lastHitTime = Time.time;
            healthBar.value--;
        }
    }
}
