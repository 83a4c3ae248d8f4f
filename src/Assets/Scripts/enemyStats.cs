/*
 * Starts an enemy's health slider at maxHP. The first time it reads exactly 0, it rewards the kill
 * once: coins, one point, manaPerKill mana if the player has PlayerStats, and a shrunken image.
 */
using UnityEngine;
using UnityEngine.UI;

public class enemyStats : MonoBehaviour
{
    public int maxHP, moneyPerKill, manaPerKill;

    public Slider healthBar;
    public Image img;
    bool beaten;
    GameObject player;

    void Start()
    {
        healthBar.maxValue = maxHP;
        healthBar.value = maxHP;
        beaten = false;
        player = GameObject.FindWithTag("Player");
    }

    void Update()
    {
        if(healthBar.value == 0 && !beaten)
        {
            beaten = true;
            Money.money += moneyPerKill;
            Money.enemiesBeaten++;
            if (player.TryGetComponent<PlayerStats>(out var result))
            {
                result.manaBar.value += manaPerKill;
            }
            img.transform.localScale = new Vector3(0.25f, 0.25f, 0.25f);
        }
    }
}
