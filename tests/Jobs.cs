/*
 * Checks the game's scripts against the stub engine, one scene at a time. Each test builds objects
 * with Program's factories, sets static fields, input and save files by hand, runs Engine.Frame
 * through Frames, and asserts on sliders, texts, transforms, tags and the scene index. All engine
 * and game state is static and shared, so parallel runs are turned off and the constructor clears
 * the previous test's objects, money, input and save files. State it does not reset, such as
 * Time.time, PlayerMove.level and the ChooseWeapon fields, carries over from one test to the next.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class Jobs
{
    /// <summary>
    /// xUnit builds a new instance for each test, so this reset runs before every one.
    /// </summary>
    public Jobs()
    {
        // Loading scene 0 removes every active object left by the last test. Inactive templates
        // stay in Engine.objects, but nothing runs them or finds them.
        SceneManager.LoadScene(0);
        // A 10-second frame makes any pending delayed Destroy with a deadline within that time
        // fall due, and clears it from the queue.
        Engine.Frame(10);
        Money.money = Money.enemiesBeaten = 0;
        Input.mouseButtons[0] = false;
        Input.axes.Clear();
        // The save files live in C:/money; deleting them means each test starts without save files
        // unless it writes its own.
        Directory.CreateDirectory("C:/money");
        File.Delete("C:/money/money");
        File.Delete("C:/money/weapons");
    }

    static int Scene => SceneManager.GetActiveScene().buildIndex;

    static GameObject[] Tagged(string tag) => GameObject.FindGameObjectsWithTag(tag);

    static void Frames(int count, float deltaTime = 0.1f)
    {
        for (int i = 0; i < count; i++)
        {
            Engine.Frame(deltaTime);
        }
    }

    static GameObject Spawn(GameObject prefab, float x, float z)
    {
        return GameObject.Instantiate(prefab, new Vector3(x, 0, z), prefab.transform.rotation);
    }

    /// <summary>
    /// Gives the heading of the local z axis in the XZ plane, in degrees rounded to 3 places: 0
    /// faces +z, 90 faces +x, and ±180 faces −z.
    /// </summary>
    static float Yaw(Transform t)
    {
        var f = t.TransformVector(0, 0, 1);
        return System.MathF.Round(System.MathF.Atan2(f.x, f.z) * 180 / System.MathF.PI, 3);
    }

    /// <summary>
    /// Sets up one bullet, randomness 0 and 0.5 shots per second, so at most one shot every 2 s. It
    /// places the cursor 10 pixels above the centre and runs one frame so the player's scripts
    /// start, and only then holds the button.
    /// </summary>
    static PlayerMove Armed(bool cameraMove, int manaUsed)
    {
        ChooseWeapon.bulletCount = 1;
        ChooseWeapon.randomness = 0;
        ChooseWeapon.manaUsed = manaUsed;
        ChooseWeapon.shotsPerSecond = 0.5f;
        var player = Program.Player(cameraMove);
        Input.mousePosition = new Vector3(Screen.width / 2, Screen.height / 2 + 10, 0);
        Frames(1);
        Input.mouseButtons[0] = true;
        return player;
    }

    [Fact]
    public void MenuReadsSavedProgress()
    {
        File.WriteAllBytes("C:/money/money", new byte[] { 255, 45 });
        File.WriteAllBytes("C:/money/weapons", new byte[] { 1, 2, 1, 2 });
        // The menu's platform must copy Options.platformRotation, here a 30° yaw.
        var platform = new GameObject("Platform");
        platform.transform.Rotate(0, 30, 0);
        Options.platformRotation = platform.transform.rotation;
        var menu = Program.Menu();
        Frames(1);
        Assert.Equal(300, Money.currency);
        Assert.Equal(new[] { true, false, true, false }, ChooseWeapon.bougth);
        Assert.Equal(Options.platformRotation, menu.platform.transform.rotation);
        // A three-byte weapons file must still give four entries, with only the first owned.
        File.WriteAllBytes("C:/money/weapons", new byte[] { 1, 1, 1 });
        Program.Menu();
        Frames(1);
        Assert.Equal(new[] { true, false, false, false }, ChooseWeapon.bougth);
    }

    [Fact]
    public void SceneChangeSavesCoinsAndWeapons()
    {
        Money.currency = 300;
        Money.money = 7;
        ChooseWeapon.bougth = new[] { true, false, false, true };
        // The static ChangeScene leaves Money.money at 7, while the menu's _ChangeScene below
        // zeroes it and writes both save files.
        MainMenu.ChangeScene(1);
        Assert.Equal((7, 1), (Money.money, Scene));
        Program.Menu()._ChangeScene(3);
        Assert.Equal((0, 3), (Money.money, Scene));
        Assert.Equal(new byte[] { 255, 45 }, File.ReadAllBytes("C:/money/money"));
        Assert.Equal(new byte[] { 1, 2, 2, 1 }, File.ReadAllBytes("C:/money/weapons"));
        bool quit = false;
        // Application.quitting is static, so this handler stays subscribed in later tests.
        Application.quitting += () => quit = true;
        Program.Menu().Quit();
        Assert.True(quit);
    }

    [Fact]
    public void EasterEggJittersTheMeshAlongItsNormals()
    {
        File.WriteAllBytes("C:/money/money", new byte[] { 255, 255, 1 });
        Money.easterEgg = false;
        // With this money file the menu's Start loads scene 5.
        Program.Menu();
        Frames(1);
        Assert.Equal(5, Scene);
        var egg = Program.Add<MeshFilter>("Egg");
        egg.mesh = new Mesh { vertices = new Vector3[2], normals = new[] { Vector3.up, Vector3.up } };
        var script = egg.gameObject.AddComponent<EasterEgg>();
        script.speed = 2;
        script.randomness = 1;
        // Both zero vertices with upward normals must move along y only, by a nonzero amount of at
        // most 1, and the egg must have turned. A second frame must leave the vertices unchanged,
        // so the jitter happens once.
        Frames(1);
        Assert.True(Money.easterEgg);
        var vertices = egg.mesh.vertices;
        Assert.All(vertices, v => Assert.True(v.x == 0 && v.z == 0 && v.y != 0 && System.MathF.Abs(v.y) <= 1));
        Assert.NotEqual(0, Yaw(egg.transform));
        Frames(1);
        Assert.Equal(vertices, egg.mesh.vertices);
    }

    [Fact]
    public void OptionsKeepMusicTimeVolumeAndPlatform()
    {
        var menu = Program.Menu();
        menu.platform.transform.Rotate(0, 45, 0);
        var music = Program.Add<AudioSource>("music");
        music.time = 12;
        // The 12 s is recorded before the music is rewound to 0. The controller frame below must
        // restore that time and the slider's 0.8 volume, while the SFX source gets 0.25.
        menu.saveMusicTime(music);
        Options.musicVolume = 0.3f;
        var options = Program.Add<Options>("Options");
        options.musicSlider = Program.Add<Slider>("Volume");
        options.music = music;
        options.platform = new GameObject("Platform");
        // Options' Start must apply the stored 0.3 volume to the slider and the music, and copy
        // the menu platform's 45° turn.
        Frames(1);
        Assert.Equal((0.3f, 0.3f), (options.musicSlider.value, music.volume));
        Assert.Equal(menu.platform.transform.rotation, options.platform.transform.rotation);
        options.musicSlider.value = 0.8f;
        options.OnVolumeChanged();
        Assert.Equal(0.8f, music.volume);
        music.gameObject.AddComponent<AudioController>();
        var sfx = Program.Add<AudioSource>("SFX");
        sfx.gameObject.AddComponent<AudioController>().type = "SFX";
        music.time = 0;
        Frames(1);
        Assert.Equal((12f, 0.8f, 0.25f), (music.time, music.volume, sfx.volume));
    }

    [Fact]
    public void ChooseWeaponBuysAndChoosesAWeapon()
    {
        Money.currency = 20;
        ChooseWeapon.bougth = new[] { true, false, false, false };
        var pistol = Program.Choice(0);
        var choice = Program.Choice(1);
        var stand = Program.Add<GunRotate>("Stand");
        stand.speed = 90;
        // One frame of a full second lets GunRotate at speed 90 turn the stand 90°.
        Frames(1, 1);
        Assert.Equal(("Money: 20", "BOUGHT", ""), (choice.text.text, pistol.bougthText.text, choice.bougthText.text));
        Assert.Equal(90, Yaw(stand.transform));
        // ChangeCanvas turns the caller's canvas off and the given one on.
        choice.ChangeCanvas(pistol.thisCanvas);
        Assert.Equal((false, true), (choice.thisCanvas.enabled, pistol.thisCanvas.enabled));
        choice.ChangeGun(pistol.gun);
        Assert.Equal((-100f, 176.1f), (choice.gun.transform.position.y, pistol.gun.transform.position.x));
        // Choose(1) costs 10 of the 20 coins, names the Gatling gun, loads scene 1 and saves the
        // ownership.
        choice.Choose(1);
        Assert.Equal((10, "Gatling gun", 1), (Money.currency, ChooseWeapon.weaponName, Scene));
        Assert.Equal(new byte[] { 1, 1, 2, 2 }, File.ReadAllBytes("C:/money/weapons"));
        // With only 5 coins, weapon 3 stays unbought and the coins stay untouched.
        Money.currency = 5;
        Program.Choice(3).Choose(3);
        Assert.Equal((5, false, 1), (Money.currency, ChooseWeapon.bougth[3], Scene));
    }

    [Fact]
    public void DungeonPlacesRoomsAroundThePlayer()
    {
        PlayerMove.level = 6;
        int stage = PlayerMove.stage;
        var player = Program.Level().player;
        // After the level's first frame, level 6 must come back as 1 with the stage one higher.
        Frames(1);
        Assert.Equal((1, stage + 1), (PlayerMove.level, PlayerMove.stage));
        // The player lands on the centre cell (2,2) at 50 units per cell. Every cell with id 5 or
        // more holds a turret at (i·50, 0, j·50), in the same row-major order.
        Assert.Equal(new Vector3(100, 0, 100), player.transform.position);
        var cells = from i in Enumerable.Range(0, 5) from j in Enumerable.Range(0, 5) where maps.map0001[i, j] >= 5 select new Vector3(i * 50, 0, j * 50);
        Assert.Equal(cells, Tagged("Enemy").Select(t => t.transform.position));
    }

    [Fact]
    public void DungeonTurretsHaveTheirOwnHealth()
    {
        // A one-row map of ids 5 and 6 adds two turrets to those of the level's own map. Lowering
        // the first turret's health must leave every other one at its maxHP of 10, because each
        // clone has its own Slider.
        Program.Level().CreateDungeon(new[,] { { 5, 6 } });
        Frames(2);
        var turrets = Tagged("Enemy").Select(t => t.GetComponent<enemyStats>().healthBar).ToList();
        turrets[0].value -= 3;
        Assert.All(turrets.Skip(1), t => Assert.Equal(10, t.value));
    }

    [Fact]
    public void RandomMapHasRoom4InTheCentreAndAnEnemy()
    {
        // A hundred random maps must each have id 4 at the centre, at least one id of 5 or more,
        // and only ids 0 to 6, the indices of Level's seven room templates.
        for (int n = 0; n < 100; n++)
        {
            maps.RandomMap0001();
            var ids = maps.map0001.Cast<int>();
            Assert.Equal(4, maps.map0001[2, 2]);
            Assert.Contains(ids, id => id >= 5);
            Assert.All(ids, id => Assert.InRange(id, 0, 6));
        }
    }

    [Fact]
    public void TopDownMovesWithTheAxesAndFacesTheMouse()
    {
        PlayerMove.level = 2;
        var player = Program.Player(true);
        Input.axes["Horizontal"] = 1;
        Input.mousePosition = new Vector3(Screen.width / 2 + 10, Screen.height / 2, 0);
        // Horizontal 1 at playerSpeed 10 gives velocity (10,0,0). In top-down mode the camera sits
        // 15 up and 15 behind, and a cursor 10 pixels right of centre turns the player to yaw 90.
        Frames(1);
        Assert.Equal(new Vector3(10, 0, 0), player.rb.velocity);
        Assert.Equal(new Vector3(0, 15, -15), player.camera_.transform.position);
        Assert.Equal((90f, "Level: 2"), (Yaw(player.transform), player.levelText.text));
    }

    [Fact]
    public void FirstPersonMovesAlongItsOwnAxes()
    {
        var player = Program.Player(false);
        Spawn(Program.Turret(), 0, 100);
        Input.axes["Vertical"] = 1;
        Input.axes["Mouse X"] = 22.5f;
        Input.axes["Mouse Y"] = 10;
        // In first-person mode the cursor is locked and hidden. 7.071 is 10·sin 45°, 0.643 is sin
        // 40° for a camera looking 40° above level, and the level text shows Time.time instead of
        // the level.
        Frames(2);
        Assert.Equal((CursorLockMode.Locked, false), (Cursor.lockState, Cursor.visible));
        Assert.Equal(90, Yaw(player.transform));
        Assert.Equal(7.071f, player.rb.velocity.x, 3);
        Assert.Equal(0.643f, player.camera_.transform.TransformVector(0, 0, 1).y, 3);
        Assert.Equal("  " + Time.time + "s", player.levelText.text);
    }

    [Fact]
    public void TopDownShootingSpendsManaAtMostShotsPerSecond()
    {
        var player = Armed(true, 5);
        // Two 0.1 s frames with the button held fall inside one 2 s interval, so exactly one
        // bullet is fired and 5 of the 200 mana is spent. With the cursor above centre, the bullet
        // flies along +z at bulletSpeed.
        Frames(2);
        var bullet = Assert.Single(Tagged("playerShot"));
        Assert.Equal(195, player.GetComponent<PlayerStats>().manaBar.value);
        Assert.Equal(ChooseWeapon.bulletSpeed, bullet.GetComponent<Rigidbody>().velocity.z, 3);
    }

    [Theory]
    [InlineData(2, new[] { -5f, 5f })]
    [InlineData(3, new[] { -10f, 0f, 10f })]
    public void FireSpreadsBulletsByScatter(int bulletCount, float[] angles)
    {
        // Bullets are fanned 10° apart and centred on the gun's heading: two at ±5°, or three at
        // −10°, 0° and 10°, in the order they were made.
        PlayerMove.Fire(Program.Shot(), bulletCount, 10, 0, 20, new GameObject("Gun"), "playerShot");
        Assert.Equal(angles, Tagged("playerShot").Select(b => Yaw(b.transform)));
    }

    [Fact]
    public void NoShotWithTooLittleManaOrNoHealth()
    {
        var stats = Armed(true, 5).GetComponent<PlayerStats>();
        // Mana 4 is below the 5 a shot costs, and then health 0 with full mana follows, so neither
        // frame may add a bullet.
        stats.manaBar.value = 4;
        Frames(1);
        stats.manaBar.value = 200;
        stats.healthBar.value = 0;
        Frames(1);
        Assert.Empty(Tagged("playerShot"));
    }

    [Fact]
    public void FirstPersonShotDestroysTheEnemyInSight()
    {
        var shooter = Armed(false, 0).GetComponent<Shooter>();
        Spawn(Program.Turret(), 0, 10);
        // The first frame's shot destroys the turret 10 units ahead and turns the crosshair to
        // hitColor. Then 1.9 s since that shot is under the 2 s interval, so the crosshair returns
        // to normal; another 0.2 s makes 2.1 s, a new shot and fireColor.
        Frames(1);
        Assert.Empty(Tagged("Enemy"));
        Assert.Equal(shooter.hitColor, shooter.aimImage.color);
        Frames(1, 1.9f);
        Assert.Equal(shooter.normalColor, shooter.aimImage.color);
        Frames(1, 0.2f);
        Assert.Equal(shooter.fireColor, shooter.aimImage.color);
    }

    [Fact]
    public void FinishWithEveryEnemyBeatenLoadsTheNextLevel()
    {
        PlayerMove.level = 1;
        var player = Program.Player(true);
        new GameObject("Finish") { tag = "Finish" }.AddComponent<Collider>();
        var turret = Spawn(Program.Turret(), 0, 100).GetComponent<enemyStats>();
        // The player and the Finish both sit at the origin and touch, but the live turret 100 away
        // keeps the level at 1.
        Frames(3);
        Assert.Equal(1, PlayerMove.level);
        player.GetComponent<PlayerStats>().healthBar.value = 7;
        player.music.time = 4;
        turret.healthBar.value = 0;
        // With the turret's health at 0 this frame must advance to level 2, reload scene 1 and
        // store the music's 4 s. The next player then starts with the 7 health carried over.
        Frames(1);
        Assert.Equal((2, 1, 4f), (PlayerMove.level, Scene, Options.musicTime));
        var next = Program.Player(true).GetComponent<PlayerStats>();
        Frames(1);
        Assert.Equal(7, next.healthBar.value);
    }

    [Fact]
    public void RunEndsOnDeathOrOnPoints()
    {
        var player = Program.Player(true);
        Frames(1);
        player.GetComponent<PlayerStats>().healthBar.value = 0;
        // Health 0 ends the run as a death in scene 4. On a new player, 3 enemies beaten, the
        // pointsToWin that Player sets, ends it as a win.
        Frames(1);
        Assert.Equal(("You died!", 4), (CauseOfEnd.cause, Scene));
        Program.Player(true);
        Money.enemiesBeaten = 3;
        Frames(1);
        Assert.Equal("You won!", CauseOfEnd.cause);
    }

    [Fact]
    public void PlayerRecoversManaAndSpikesHurt()
    {
        var stats = Program.Player(true).GetComponent<PlayerStats>();
        Frames(1);
        // Both bars take their maximums from PlayerStats in Start.
        Assert.Equal((10f, 200f), (stats.healthBar.maxValue, stats.manaBar.maxValue));
        stats.healthBar.value = 5;
        stats.manaBar.value = 100;
        new GameObject("Spikes").AddComponent<Collider>();
        // The spikes sit on the player at the origin. Over 10 frames of 0.3 s, 3 s in all, health
        // must fall from 5 to 2 and mana rise from 100 to 105.
        Frames(10, 0.3f);
        Assert.Equal((2f, 105f), (stats.healthBar.value, stats.manaBar.value));
    }

    [Fact]
    public void TurretFacesThePlayerAndFiresWhileItHasHealth()
    {
        var player = Program.Player(true);
        var turret = Spawn(Program.Turret(), 0, 20);
        // The turret 20 units up z must face the player at the origin, at yaw ±180, and fire one
        // Shot within 0.2 s. At zero health it must keep that heading even after the player moves
        // and 5 s pass.
        Frames(2);
        Assert.Equal(180, System.MathF.Abs(Yaw(turret.transform)));
        Assert.Single(Tagged("Shot"));
        turret.GetComponent<enemyStats>().healthBar.value = 0;
        player.transform.position = new Vector3(20, 0, 20);
        Frames(1, 5);
        Assert.Equal(180, System.MathF.Abs(Yaw(turret.transform)));
    }

    [Fact]
    public void BeatingAnEnemyPaysOnceEvenBelowZero()
    {
        var stats = Program.Player(true).GetComponent<PlayerStats>();
        var hud = Program.Hud();
        var turret = Spawn(Program.Turret(), 0, 50).GetComponent<enemyStats>();
        Frames(1);
        stats.manaBar.value = 100;
        // Taking 15 from 10 health clamps the Slider at 0. The kill must pay once over two frames:
        // 5 coins, one point, and 20 mana on top of 100.
        turret.healthBar.value -= 15;
        Frames(2);
        Assert.Equal((5, 1, 120f), (Money.money, Money.enemiesBeaten, stats.manaBar.value));
        Assert.Equal(0.25f, turret.img.transform.localScale.x);
        Assert.Equal(("Coins: 5", "Points: 1"), (hud.text1.text, hud.text2.text));
    }

    [Fact]
    public void BulletsHurtWhatTheyTouch()
    {
        ChooseWeapon.dmg = 4;
        var prefab = Program.Turret();
        // The huge minShotTime keeps the turret from firing.
        prefab.GetComponent<EnemyMove>().minShotTime = 1e9f;
        var enemy = Spawn(prefab, 0, 3).GetComponent<enemyStats>();
        var stats = Program.Player(true).GetComponent<PlayerStats>();
        stats.transform.position = new Vector3(10, 0, 3);
        Spawn(Program.Prefab("Finish", "Finish"), 20, 3).AddComponent<Collider>();
        var shot = Program.Shot();
        shot.tag = "Shot";
        shot.GetComponent<moveShot>().speed = 10;
        // Shots of speed 10 start at x 0, 10 and 20, in line with the turret, the player and the
        // Finish room at z 3. Over two frames the turret must lose dmg 4, the player must lose 1,
        // and only the shot at x 20 may remain.
        foreach (var x in new[] { 0, 10, 20 })
        {
            Spawn(shot, x, 0);
        }
        Frames(1);
        float health = stats.healthBar.value;
        Frames(2);
        Assert.Equal((6f, health - 1), (enemy.healthBar.value, stats.healthBar.value));
        Assert.Equal(20, Assert.Single(Tagged("Shot")).transform.position.x);
    }

    [Fact]
    public void ShopSellsHealthAndManaForCoins()
    {
        var stats = Program.Player(true).GetComponent<PlayerStats>();
        var shop = Program.Add<Shop>("Shop");
        shop.player = stats.gameObject;
        shop.healthPrice = 5;
        shop.manaPrice = 8;
        Frames(1);
        stats.healthBar.value = 5;
        stats.manaBar.value = 100;
        Money.money = 10;
        // Buy(0) spends 5 of the 10 coins for 2 health. The 5 coins left are short of the 8 mana
        // price, so mana stays at 100. With exactly 8 coins, the purchase adds 50 mana and leaves
        // 0.
        shop.Buy(0);
        shop.Buy(1);
        Assert.Equal((7f, 100f), (stats.healthBar.value, stats.manaBar.value));
        Money.money = 8;
        shop.Buy(1);
        Assert.Equal((150f, 0), (stats.manaBar.value, Money.money));
    }

    [Fact]
    public void EndScreenCountsTheScoreAndAddsItOnce()
    {
        CauseOfEnd.cause = "You won!";
        Money.money = 7;
        Money.enemiesBeaten = 3;
        Money.currency = 100;
        var texts = Program.End();
        // The score starts at 0. After 10 s of 0.2 s frames it reads 5, and the currency has risen
        // by exactly 5 over all 50 frames.
        Frames(1);
        Assert.Equal("Score: 0", texts[1].text);
        Frames(50, 0.2f);
        Assert.Equal(("You won!", "Score: 5", 105), (texts[0].text, texts[1].text, Money.currency));
    }
}
