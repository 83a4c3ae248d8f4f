/*
 * Controls the player in two modes chosen by cameraMove: a top-down mode that faces the mouse and
 * fires projectile spreads, and a first-person mode with mouse-look and hitscan shots. Update
 * handles movement, the shared fire cooldown and mana cost, and the death and win checks; both
 * checks pass a message through CauseOfEnd to end scene 4. Standing in a Finish trigger with no
 * living enemies saves stats and reloads scene 1. The static level, stage and dmg outlive scene
 * loads and are read by DungeonGenerator and moveShot.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PlayerMove : MonoBehaviour
{
    public static int level = 1, stage = 0;
    /// <summary>
    /// Copied from the weapon in Start. moveShot subtracts it from any Enemy that a shell touches.
    /// </summary>
    public static int dmg;
    public GameObject camera_;
    public GameObject shot, platform, fireSound;
    public Rigidbody rb;
    public float playerSpeed, rotSpeed;
    public int pointsToWin;
    public Text levelText;
    public AudioSource music;
    public bool cameraMove;

    Vector3 positionsDifference;
    float lastShotTime, shotTime;
    GameObject[] enemies;
    bool levelClear;

    /// <summary>
    /// Saves the music position and platform rotation first, so the next scene's Options and
    /// AudioController can resume them.
    /// </summary>
    void NewLevel(int scene)
    {
        Options.musicTime = music.time;
        Options.platformRotation = platform.transform.rotation;
        SceneManager.LoadScene(scene);
    }

    /// <summary>
    /// An enemy counts as alive only when its health is strictly between 0 and 100000. Enemies at
    /// or above 100000 never block clearing.
    /// </summary>
    public bool checkClear()
    {
        enemies = GameObject.FindGameObjectsWithTag("Enemy");
        foreach (var enemy in enemies)
        {
            if (enemy.GetComponent<enemyStats>().healthBar.value > 0 && enemy.GetComponent<enemyStats>().healthBar.value < 100000f)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Spawns the shell 2 units ahead along obj's local forward, turned by angle degrees of yaw,
    /// and destroys it after 5 s.
    /// </summary>
    public static void CreateBullet(float angle, GameObject shell, GameObject obj, float _bulletSpeed, string tag)
    {
        GameObject bullet = Instantiate(shell, obj.transform.position + (obj.transform.TransformVector(0, 0, 2)), obj.transform.rotation);
        bullet.tag = tag;
        bullet.transform.Rotate(0, angle, 0);
        bullet.GetComponent<moveShot>().speed = _bulletSpeed;
        Destroy(bullet, 5f);
    }

    public static void Fire(GameObject shell, int bulletCount, float scatter, float randomness, float bulletSpeed, GameObject obj, string tag)
    {
        // Spreads the shots evenly around straight ahead. For 4 bullets, i runs -2..1, giving
        // angles of -1.5, -0.5, 0.5 and 1.5 times scatter. For 3 bullets, i runs -2..0, giving -1,
        // 0 and 1 times scatter. For 1 bullet the angle is 0, and 0 bullets fire nothing.
        for (int i = -(bulletCount + bulletCount % 2) / 2; i < (bulletCount - bulletCount % 2) / 2; i++)
        {
            float randomnessToAdd = Random.Range(-1f, 1f) * randomness;
            CreateBullet(scatter * (i + 0.5f + 0.5f * (bulletCount % 2)) + randomnessToAdd, shell, obj, bulletSpeed, tag);
        }
    }

    /// <summary>
    /// Hitscan from the screen centre. An Enemy hit is destroyed outright rather than damaged, and
    /// the reticle turns the hit colour; anything else gives the fire colour.
    /// </summary>
    void Fire1()
    {
        Destroy(Instantiate(fireSound, transform), 2f);
        Vector3 screenCentre = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
        RaycastHit hit;
        if (Physics.Raycast(camera_.GetComponent<Camera>().ScreenPointToRay(screenCentre), out hit))
        {
            if (hit.collider.tag == "Enemy")
            {
                Destroy(hit.collider.gameObject);
                GetComponent<Shooter>().ChangeColor(2);
            }
            else
            {
                GetComponent<Shooter>().ChangeColor(1);
            }

        }
        else
        {
            GetComponent<Shooter>().ChangeColor(1);
        }
    }

    void Start()
    {
        // Cooldown between shots. For example, 1.25 shots per second gives 0.8 s.
        shotTime = 1/ChooseWeapon.shotsPerSecond;
        dmg = ChooseWeapon.dmg;
        positionsDifference = new Vector3(0, 15, -15);
        rb = GetComponent<Rigidbody>();
        levelClear = false;
    }

    void Update()
    {
        float moveHorizontal = Input.GetAxis("Horizontal") * playerSpeed;
        float moveVertical = Input.GetAxis("Vertical") * playerSpeed;
        Vector3 movement = new Vector3(moveHorizontal, 0f, moveVertical);
        if(cameraMove)
        {
            levelText.text = "Level: " + level;
            Cursor.lockState = CursorLockMode.None;
            Cursor.visible = true;
            // Top-down mode: velocity is in world axes, and the body faces the mouse's offset from
            // the screen centre, mapped onto X and Z.
            rb.velocity = movement;
            camera_.transform.position = transform.position + positionsDifference;
            transform.LookAt(transform.position + new Vector3(Input.mousePosition.x - Screen.width / 2, 0f, Input.mousePosition.y - Screen.height / 2));
        }
        else
        {
            Cursor.lockState = CursorLockMode.Locked;
            Cursor.visible = false;
            // First-person mode: movement follows the facing direction, mouse X yaws the body and
            // mouse Y pitches only the camera.
            rb.velocity = transform.TransformVector(movement);
            transform.Rotate(0f, Input.GetAxis("Mouse X") * rotSpeed, 0f);
            camera_.transform.Rotate(-Input.GetAxis("Mouse Y") * rotSpeed, 0f, 0f);
            // Once the level is cleared the text stops updating, which freezes the last elapsed
            // time shown.
            if(checkClear())
            {
                levelText.text = levelText.text;
            }
            else
            {
                levelText.text = "  "+ Time.time.ToString() + "s";
            }
        }

        // Firing needs the button held, the cooldown elapsed, health above 0 and enough mana. Mana
        // is spent in both modes.
        if (Input.GetMouseButton(0) && (Time.time - lastShotTime) > shotTime && (GetComponent<PlayerStats>().healthBar.value > 0) && (GetComponent<PlayerStats>().manaBar.value >= ChooseWeapon.manaUsed))
        {
            if(cameraMove)
            { 
                Fire(shot, ChooseWeapon.bulletCount, ChooseWeapon.scatter, ChooseWeapon.randomness, ChooseWeapon.bulletSpeed, gameObject, "playerShot");
            }
            else
            {
                Fire1();
            }
            GetComponent<PlayerStats>().manaBar.value -= ChooseWeapon.manaUsed;
            lastShotTime = Time.time;
        }
        else if (GetComponent<PlayerStats>().healthBar.value == 0)
        {
            CauseOfEnd.cause = "You died!";
            NewLevel(4);
        }

        // Reaching pointsToWin ends the run as a win.
        if(Money.enemiesBeaten >= pointsToWin)
        {
            CauseOfEnd.cause = "You won!";
            NewLevel(4);
        }
    }

    private void OnTriggerStay(Collider other)
    {
        if (checkClear() && other.gameObject.tag == "Finish" && !levelClear)
        {
            level++;
            levelClear = true;
            GetComponent<PlayerStats>().SaveStats();
            NewLevel(1);
        }
    }
}
