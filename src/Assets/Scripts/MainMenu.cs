using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using System.IO;

public class MainMenu : MonoBehaviour
{
    public GameObject platform;

    public static byte[] GenerateArray(int count)
    {
        int temp = 1, count2 = count;
        while (count2 > 255)
        {
            count2 -= 255;
            temp++;
        }
        byte[] result = new byte[temp];
        for (int i=0;i<temp;i++)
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
        byte[] temp;
        if (File.Exists(path))
        {
            temp = File.ReadAllBytes(path);
        }
        else
        {
            temp = new byte[1];
        }

        foreach(var a in temp)
        {
            Money.currency += a;
        }

        path = "C:/money/weapons";
        if (File.Exists(path))
        {
            temp = File.ReadAllBytes(path);
            if (temp.Length != 4)
            {
                temp = new byte[4] { 1, 2, 2, 2 };
            }
        }
        else
        {
            temp = new byte[4] { 1, 2, 2, 2 };
        }

        for(int i =0;i<temp.Length;i++)
        {
            if (temp[i] == 1)
            {
                ChooseWeapon.bougth[i] = true;
            }
            else
            {
                ChooseWeapon.bougth[i] = false;
            }
        }

        if(Money.currency == 511 && !Money.easterEgg)
        {
            SceneManager.LoadScene(5);
        }

        platform.transform.rotation = Options.platformRotation;
    }
}
