/*
 * Handles menu scene changes and persistence. Before every scene load it saves currency and weapon
 * ownership as byte files under a fixed folder, and on start it reads them back into Money and
 * ChooseWeapon. It also restores the shared platform rotation and may divert to a special scene.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using System.IO;

public class MainMenu : MonoBehaviour
{
    public GameObject platform;

    /// <summary>
    /// Splits count into 255-byte chunks plus a remainder, so the bytes sum back to count. For
    /// example, 600 gives [255,255,90], 510 gives [255,255] and 0 gives [0]. A negative count makes
    /// Convert.ToByte throw.
    /// </summary>
    public static byte[] GenerateArray(int count)
    {
        int length = 1, rest = count;
        while (rest > 255)
        {
            rest -= 255;
            length++;
        }
        byte[] result = new byte[length];
        for (int i=0;i<length;i++)
        {
            if (count > 255)
            {
                result[i] = 255;
                count -= 255;
            }
            else
            {
                result[i] = Convert.ToByte(count);
            }
        }
        return result;
    }

    /// <summary>
    /// Encodes true as 1 and false as 2. Start treats only 1 as owned.
    /// </summary>
    public static byte[] GenerateArray(bool[] initial)
    {
        byte[] result = new byte[initial.Length];
        for (int i=0;i<initial.Length;i++)
        {
            if(initial[i])
            {
                result[i] = 1;
            }
            else
            {
                result[i] = 2;
            }
        }
        return result;
    }

    public static void ChangeScene(int scene)
    {
        // Scene 3 resets the run's coins and points.
        if (scene == 3)
        {
            Money.money = 0;
            Money.enemiesBeaten = 0;
        }
        Directory.CreateDirectory("C:/money");
        File.WriteAllBytes("C:/money/money", GenerateArray(Money.currency));
        File.WriteAllBytes("C:/money/weapons", GenerateArray(ChooseWeapon.bougth));
        SceneManager.LoadScene(scene);
    }

    /// <summary>
    /// Same steps as ChangeScene, as an instance method.
    /// </summary>
    public void _ChangeScene(int scene)
    {
        if (scene == 3)
        {
            Money.money = 0;
            Money.enemiesBeaten = 0;
        }
        Directory.CreateDirectory("C:/money");
        File.WriteAllBytes("C:/money/money", GenerateArray(Money.currency));
        File.WriteAllBytes("C:/money/weapons", GenerateArray(ChooseWeapon.bougth));
        SceneManager.LoadScene(scene);
    }

    public void Quit()
    {
        Application.Quit();
    }

    public void saveMusicTime(AudioSource music)
    {
        Options.musicTime = music.time;
        Options.platformRotation = platform.transform.rotation;
    }

    void Start()
    {
        Money.currency = 0;
        string path = "C:/money/money";
        byte[] bytes;
        if (File.Exists(path))
        {
            bytes = File.ReadAllBytes(path);
        }
        else
        {
            // A missing file gives one zero byte, so currency becomes 0.
            bytes = new byte[1];
        }

        foreach(var a in bytes)
        {
            Money.currency += a;
        }

        path = "C:/money/weapons";
        if (File.Exists(path))
        {
            bytes = File.ReadAllBytes(path);
            // A weapons file of any length other than four falls back to only the pistol being
            // owned.
            if (bytes.Length != 4)
            {
                bytes = new byte[4] { 1, 2, 2, 2 };
            }
        }
        else
        {
            bytes = new byte[4] { 1, 2, 2, 2 };
        }

        for(int i =0;i<bytes.Length;i++)
        {
            if (bytes[i] == 1)
            {
                ChooseWeapon.bougth[i] = true;
            }
            else
            {
                ChooseWeapon.bougth[i] = false;
            }
        }

        // A summed currency of exactly 511 loads scene 5, but only while Money.easterEgg is still
        // false.
        if(Money.currency == 511 && !Money.easterEgg)
        {
            SceneManager.LoadScene(5);
        }

        // Restores the rotation saved by saveMusicTime or PlayerMove.NewLevel, so the platform
        // continues across scenes.
        platform.transform.rotation = Options.platformRotation;
    }
}
