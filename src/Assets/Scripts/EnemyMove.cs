/*
 * Aims this turret at the object tagged Player each frame. While turretBase's health slider is
 * above zero, it fires a spread through PlayerMove.Fire, tagged "Shot", at most once per
 * minShotTime seconds.
 */
using UnityEngine;

public class EnemyMove : MonoBehaviour
{
    public GameObject shell, turretBase;
    public int bulletCount;
    public float minShotTime, scatter, randomness, bulletSpeed;

    GameObject player;
    float lastShotTime;

    // Start is called before the first frame update
    void Start()
    {
        player = GameObject.FindWithTag("Player");
    }

    // Update is called once per frame
    void Update()
    {
        if (turretBase.GetComponent<enemyStats>().healthBar.value > 0)
        {
            transform.LookAt(player.transform.position);
            if(Time.time - lastShotTime > minShotTime)
            {
                PlayerMove.Fire(shell, bulletCount, scatter, randomness, bulletSpeed, gameObject, "Shot");
                lastShotTime = Time.time;
            }
        }
    }
}
