/*
 * Moves a shell forward along its local Z at speed every frame and resolves hits. An Enemy loses
 * PlayerMove.dmg and a Player loses one health. The shell is destroyed on anything not tagged
 * Shot, Finish, Spikes or playerShot.
 */
using UnityEngine;

public class moveShot : MonoBehaviour
{
    public float speed;

    void Update()
    {
        GetComponent<Rigidbody>().velocity = transform.TransformVector(0, 0, speed);
    }

    private void OnTriggerEnter(Collider other)
    {
        if(other.gameObject.tag == "Enemy")
        {
            other.gameObject.GetComponent<enemyStats>().healthBar.value-=PlayerMove.dmg;
        }

        if (other.gameObject.tag == "Player")
        {
            other.gameObject.GetComponent<PlayerStats>().healthBar.value--;
        }

        if (other.gameObject.tag != "Shot" && other.gameObject.tag != "Finish" && other.gameObject.tag != "Spikes" && other.gameObject.tag != "playerShot")
        {
            Destroy(gameObject);
        }
    }
}
