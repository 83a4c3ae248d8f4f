/*
 * Drives the weapon-select screen. Choose buys a weapon with saved currency when it is affordable,
 * copies an owned weapon's fixed stats into static fields that PlayerMove and Shooter read, and
 * then starts the game scene. When each instance starts, it shows the currency and a BOUGHT label
 * for weapon NUMBER.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ChooseWeapon : MonoBehaviour
{
    /// <summary>
    /// Ownership per weapon id 0–3. MainMenu.ChangeScene saves it to disk, and MainMenu.Start
    /// writes four entries back into it.
    /// </summary>
    public static bool[] bougth = new bool[4] { true, false, false, false };
    public static int[] price = new int[4] { 0, 10, 15, 25 };
    /// <summary>
    /// Stats of the equipped weapon. These defaults hold only until Choose runs.
    /// </summary>
    public static int bulletSpeed=60;
    public static int manaUsed=0;
    public static int dmg=5;
    public static int bulletCount = 5;
    public static float shotsPerSecond = 5f;
    public static float scatter = 5;
    public static float randomness = 0;
    public static string weaponName = "None";

    /// <summary>
    /// Weapon id whose ownership this instance's label reports.
    /// </summary>
    public int NUMBER;
    public Canvas thisCanvas;
    public Text text;
    public Text bougthText;
    public GameObject gun;

    /// <summary>
    /// Buys, then equips. A purchase happens only when the weapon is unowned and affordable: with
    /// currency 12, id 2 at price 15 is refused, nothing changes and the scene stays. An owned id
    /// equips without any charge. Ids outside 0–3 throw on the arrays.
    /// </summary>
    public void Choose(int id)
    {
        if (!bougth[id] && price[id]<=Money.currency)
        {
            Money.currency -= price[id];
            bougth[id] = true;
        }
        if (bougth[id])
        {
            switch (id)
            {
                case 0:
                    //Pistol
                    bulletSpeed = 20;
                    shotsPerSecond = 1.25f;
                    manaUsed = 0;
                    dmg = 3;
                    bulletCount = 1;
                    scatter = 0;
                    randomness = 5f;
                    weaponName = "Bad pistol";
                    break;
                case 1:
                    //Gatling
                    bulletSpeed = 25;
                    shotsPerSecond = 12.5f;
                    manaUsed = 2;
                    dmg = 2;
                    bulletCount = 1;
                    scatter = 0;
                    randomness = 10f;
                    weaponName = "Gatling gun";
                    break;
                case 2:
                    //Shotgun
                    bulletSpeed = 15;
                    shotsPerSecond = 1f;
                    manaUsed = 10;
                    dmg = 3;
                    bulletCount = 4;
                    scatter = 12.5f;
                    randomness = 2.5f;
                    weaponName = "Shotgun";
                    break;
                case 3:
                    //Sniper
                    bulletSpeed = 50;
                    shotsPerSecond = 0.75f;
                    manaUsed = 15;
                    dmg = 15;
                    bulletCount = 1;
                    scatter = 0;
                    randomness = 0;
                    weaponName = "Sniper rifle";
                    break;
            }
            // ChangeScene writes the reduced currency and the ownership flags to disk before
            // loading scene 1.
            MainMenu.ChangeScene(1);
        }
    }

    public void ChangeCanvas(Canvas newCanvas)
    {
        thisCanvas.enabled = false;
        newCanvas.enabled = true;
    }

    public void ChangeGun(GameObject newGun)
    {
        // Hides the model held in gun by moving it below the stage, and puts newGun at the display
        // spot. The gun field keeps its value, so later calls hide the same object.
        gun.transform.position = new Vector3(0f, -100f, 0f);
        newGun.transform.position = new Vector3(176.1f, 63.96609f, 186.6292f);
    }

    void Start()
    {
        text.text = "Money: " + Money.currency.ToString();
        if (bougth[NUMBER])
        {
            bougthText.text = "BOUGHT";
        }
        else
        {
            bougthText.text = "";
        }
    }
}
