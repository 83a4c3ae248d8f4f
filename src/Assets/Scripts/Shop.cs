/*
 * Spends run coins on refills. Id 0 adds 2 health and id 1 adds 50 mana to the player's sliders,
 * but only when Money.money covers the price. Other ids do nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Shop : MonoBehaviour
{
    public int healthPrice, manaPrice;
    public GameObject player;

    public void Buy(int id)
    {
        switch(id)
        {
            case 0:
                if(Money.money >= healthPrice)
                {
                    Money.money -= healthPrice;
                    player.GetComponent<PlayerStats>().healthBar.value += 2;
                }
                break;
            case 1:
                if(Money.money >= manaPrice)
                {
                    Money.money -= manaPrice;
                    player.GetComponent<PlayerStats>().manaBar.value += 50;
                }
                break;
        }
    }
}
