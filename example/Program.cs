/*
 * Builds every scene of the game by hand and plays one run through it from the console. The
 * factory methods create GameObjects, add the game's components and fill in their fields. Main
 * calls them in scene order, each time after the scene has changed, because a scene load drops the
 * live objects of the previous scene. Play steers the player through a level by writing the stub
 * Input fields each frame and prints the HUD whenever it changes. Main keeps calling Play on fresh
 * levels while scene 1 is active. The static hud field links Hud, which sets it, to Play, which
 * reads it.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// The engine's part: makes each scene's objects as the scripts need them, runs frames and gives input.
public static class Program
{
    /// <summary>
    /// The new GameObject registers itself with Engine.objects and is active, so a behaviour added
    /// here gets its Start on the next Engine.Frame.
    /// </summary>
    public static T Add<T>(string name) where T : Component, new()
    {
        return new GameObject(name).AddComponent<T>();
    }

    public static MainMenu Menu()
    {
        var menu = Add<MainMenu>("MainMenu");
        menu.platform = new GameObject("Platform");
        return menu;
    }

    public static ChooseWeapon Choice(int number)
    {
        // The Canvas sits on the ChooseWeapon's own object, while both texts and the gun are
        // separate objects, so moving or hiding one leaves the others alone.
        var choice = Add<ChooseWeapon>("ChooseWeapon");
        choice.NUMBER = number;
        choice.thisCanvas = choice.gameObject.AddComponent<Canvas>();
        choice.text = Add<Text>("Money");
        choice.bougthText = Add<Text>("Bought");
        choice.gun = new GameObject("Gun");
        return choice;
    }

    /// <summary>
    /// Templates are switched off. Engine.Live, the tag searches and InScene all skip inactive
    /// objects, so a prefab is never started, updated, collided or counted as an Enemy or Finish. A
    /// scene load, which removes only active objects, keeps it. Copies made with Instantiate come
    /// out active.
    /// </summary>
    public static GameObject Prefab(string name, string tag)
    {
        var prefab = new GameObject(name) { tag = tag };
        prefab.SetActive(false);
        return prefab;
    }

    /// <summary>
    /// With the default scale of 1 the shot's collider has radius 0.5, and the Rigidbody makes
    /// Engine.Frame move it by its velocity every frame.
    /// </summary>
    public static GameObject Shot()
    {
        var shot = Prefab("Shot", "Untagged");
        shot.AddComponent<Rigidbody>();
        shot.AddComponent<Collider>();
        shot.AddComponent<moveShot>();
        return shot;
    }

    /// <summary>
    /// Scale 2 gives the turret a collider radius of 1. The health Slider and Image are on the
    /// turret itself and turretBase points at it, so Object.Copy rewires all three to each clone's
    /// own parts, and every spawned turret has its own health. The shell is a separate inactive
    /// Shot that all copies share.
    /// </summary>
    public static GameObject Turret()
    {
        var turret = Prefab("Turret", "Enemy");
        turret.transform.localScale = new Vector3(2, 2, 2);
        turret.AddComponent<Collider>();
        var stats = turret.AddComponent<enemyStats>();
        stats.maxHP = 10;
        stats.moneyPerKill = 5;
        stats.manaPerKill = 20;
        stats.healthBar = turret.AddComponent<Slider>();
        stats.img = turret.AddComponent<Image>();
        var move = turret.AddComponent<EnemyMove>();
        move.shell = Shot();
        move.turretBase = turret;
        move.bulletCount = 1;
        move.minShotTime = 3;
        move.bulletSpeed = 10;
        return turret;
    }

    /// <summary>
    /// The player object is live at once, unlike the prefabs. Camera, platform, level text, music
    /// and the two bars are separate objects, not children, so nothing moves them with the player
    /// unless a script does. The shot and the fire sound are inactive templates.
    /// </summary>
    public static PlayerMove Player(bool cameraMove)
    {
        var player = new GameObject("Player") { tag = "Player" };
        player.AddComponent<Collider>();
        var move = player.AddComponent<PlayerMove>();
        move.rb = player.AddComponent<Rigidbody>();
        move.cameraMove = cameraMove;
        move.playerSpeed = 10;
        move.rotSpeed = 2;
        move.pointsToWin = 3;
        move.camera_ = new GameObject("Camera");
        move.camera_.AddComponent<Camera>();
        move.shot = Shot();
        move.platform = new GameObject("Platform");
        move.fireSound = Prefab("FireSound", "Untagged");
        move.fireSound.AddComponent<AudioSource>();
        move.levelText = Add<Text>("Level");
        move.music = Add<AudioSource>("Music");
        var stats = player.AddComponent<PlayerStats>();
        stats.maxHealth = 10;
        stats.maxMana = 200;
        stats.minHitTime = 1;
        stats.manaRecoverTime = 0.5f;
        stats.healthBar = Add<Slider>("Health");
        stats.manaBar = Add<Slider>("Mana");
        var shooter = player.AddComponent<Shooter>();
        shooter.aimImage = Add<Image>("Crosshair");
        shooter.normalColor = new Color(1, 1, 1, 1);
        shooter.fireColor = new Color(1, 1, 0, 1);
        shooter.hitColor = new Color(1, 0, 0, 1);
        return move;
    }

    /// <summary>
    /// Each call replaces the static hud, so Play reads the HUD built by the latest Level.
    /// </summary>
    public static Money Hud()
    {
        hud = Add<Money>("Money");
        hud.text1 = Add<Text>("Coins");
        hud.text2 = Add<Text>("Points");
        return hud;
    }

    /// <summary>
    /// Builds seven room templates: 0 to 3 plain, 4 tagged Finish, and 5 and 6 turrets from Turret,
    /// which names them Turret rather than RoomN. The generator gets them in that order along with
    /// the player built here.
    /// </summary>
    public static DungeonGenerator Level()
    {
        // For i = 4 this gives an inactive Room4 tagged Finish; for i = 5 or 6 it gives a turret
        // tagged Enemy.
        var rooms = Enumerable.Range(0, 7).Select(i => i >= 5 ? Turret() : Prefab("Room" + i, i == 4 ? "Finish" : "Untagged")).ToArray();
        rooms[4].AddComponent<Collider>();
        // Scale 4 gives the Finish room a collider radius of 2, so the player's 0.5 collider
        // touches it from within 2.5 units of its centre.
        rooms[4].transform.localScale = new Vector3(4, 4, 4);
        var player = Player(true);
        Hud();
        var generator = Add<DungeonGenerator>("DungeonGenerator");
        generator.roomPrefabs = rooms;
        generator.player = player.gameObject;
        return generator;
    }

    public static Text[] End()
    {
        // The cause and the score are separate Text objects, each with its script on its own
        // object. The array returns them in that order for Main to print.
        var cause = Add<Text>("Cause");
        cause.gameObject.AddComponent<CauseOfEnd>();
        var score = Add<Text>("Score");
        var scorer = score.gameObject.AddComponent<Scorer>();
        scorer.onePointTime = 0.1f;
        scorer.scoreFactor = 2;
        return new[] { cause, score };
    }

    static Money hud;

    /// <summary>
    /// Drives one level. Two frames run first, so objects made during the first frame's Start get
    /// their own Start on the second. Then it runs up to 6000 frames of 0.05 s, which is 300 s of
    /// game time, and stops early once no active Player remains, as after a scene load. Each frame
    /// it drops turrets whose health reads 0 and picks the nearest remaining turret, or else the
    /// Finish. It then either walks toward the target or, within 8 units of a turret, stands still
    /// and holds the left button.
    /// </summary>
    static void Play(PlayerMove player)
    {
        var stats = player.GetComponent<PlayerStats>();
        Engine.Frame(0.05f);
        Engine.Frame(0.05f);
        // Taken after those frames, this list holds only live Enemy-tagged turrets, because the
        // tag search skips the inactive templates.
        var turrets = GameObject.FindGameObjectsWithTag("Enemy").Select(t => t.GetComponent<enemyStats>()).ToList();
        // Distances are measured in the XZ plane, and this nearest Finish stays the goal for the
        // whole level.
        var finish = GameObject.FindGameObjectsWithTag("Finish").OrderBy(f => Distance(f.transform, player.transform)).First();
        Console.WriteLine("Level " + PlayerMove.level + ", stage " + PlayerMove.stage + ": the map made " + turrets.Count + " turrets");
        string shown = "";
        for (int frame = 0; frame < 6000 && GameObject.FindWithTag("Player") != null; frame++)
        {
            // ToList copies the matches, so removing from turrets inside the loop does not break
            // the enumeration.
            foreach (var beaten in turrets.Where(t => t.healthBar.value == 0).ToList())
            {
                turrets.Remove(beaten);
                Console.WriteLine("  beat the turret at " + beaten.transform.position.x + ", " + beaten.transform.position.z);
            }
            var target = turrets.Count > 0 ? turrets.OrderBy(t => Distance(t.transform, player.transform)).First().transform : finish.transform;
            var d = target.position - player.transform.position;
            float far = Distance(target, player.transform);
            // Only a turret within 8 units makes the player stop and fire; a Finish never does.
            bool aim = turrets.Count > 0 && far < 8;
            // The axes get the unit direction to the target: a target 6 along x and 8 along z is
            // 10 away and gives Horizontal 0.6 and Vertical 0.8.
            Input.axes["Horizontal"] = aim ? 0 : d.x / far;
            Input.axes["Vertical"] = aim ? 0 : d.z / far;
            // The cursor is offset from the screen centre by the target's x and z offset, one
            // pixel per unit. On the 800 by 600 screen that example puts it at (406, 308).
            Input.mousePosition = new Vector3(Screen.width / 2 + d.x, Screen.height / 2 + d.z, 0);
            Input.mouseButtons[0] = aim;
            string state = "  " + hud.text1.text + ", " + hud.text2.text + ", health " + stats.healthBar.value + ", mana " + stats.manaBar.value;
            // Printing only on change keeps the console to one line for each change of the HUD
            // texts, health or mana.
            if (state != shown)
            {
                Console.WriteLine(state);
                shown = state;
            }
            Engine.Frame(0.05f);
        }
        // Releases the button, so the next level or the end screen does not start with it held.
        Input.mouseButtons[0] = false;
    }

    /// <summary>
    /// Horizontal distance only, ignoring y: points (0,5,0) and (3,0,4) are 5 apart.
    /// </summary>
    static float Distance(Transform a, Transform b)
    {
        var d = a.position - b.position;
        return MathF.Sqrt(d.x * d.x + d.z * d.z);
    }

    public static void Main()
    {
        var menu = Menu();
        // One frame lets the menu's Start run, so the printout shows Money.currency and the owned
        // weapons as they stand after it.
        Engine.Frame(0.05f);
        Console.WriteLine("Menu: " + Money.currency + " saved coins, weapons owned: " + string.Join(", ", ChooseWeapon.bougth));
        if (SceneManager.GetActiveScene().buildIndex == 5)
        {
            Console.WriteLine("The menu loaded scene 5, the easter egg");
        }
        // Scene 3 is loaded before the weapon choice is built because the load removes every
        // active object, so anything made earlier would be gone.
        menu._ChangeScene(3);
        var choice = Choice(0);
        Engine.Frame(0.05f);
        Console.WriteLine("Weapon choice: " + choice.text.text + ", the pistol " + choice.bougthText.text);
        choice.Choose(0);
        Console.WriteLine("Chose the " + ChooseWeapon.weaponName);
        // Each pass builds a fresh level with its own player. The loop continues only while scene
        // 1 stays active and is capped at 50 levels.
        for (int level = 0; level < 50 && SceneManager.GetActiveScene().buildIndex == 1; level++)
        {
            Play(Level().player.GetComponent<PlayerMove>());
        }
        // Anything other than scene 4 here is reported, and the run stops without an end screen.
        if (SceneManager.GetActiveScene().buildIndex != 4)
        {
            Console.WriteLine("The run did not end");
            return;
        }
        var texts = End();
        // 400 frames of 0.05 s give the end screen 20 s of game time.
        for (int frame = 0; frame < 400; frame++)
        {
            Engine.Frame(0.05f);
        }
        Console.WriteLine("End: " + texts[0].text + " " + texts[1].text + ", saved coins " + Money.currency);
        // The static ChangeScene drops the end screen's objects, so the menu has to be built again
        // and given a frame before the coins are printed.
        MainMenu.ChangeScene(0);
        Menu();
        Engine.Frame(0.05f);
        Console.WriteLine("Menu again: " + Money.currency + " saved coins");
    }
}
