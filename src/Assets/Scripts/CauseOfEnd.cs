/*
 * Shows the static cause, which PlayerMove sets before loading scene 4.
 */
using UnityEngine;
using UnityEngine.UI;

public class CauseOfEnd : MonoBehaviour
{
    public static string cause;
    void Start()
    {
        GetComponent<Text>().text = cause;
    }
}
