// The host's part: the scenes MainMenu and Game and their prefabs, built in code from src/'s classes
// as the Unity editor held them. Sprites are blank placeholders and clips are silent, with a length.
using System;
using System.Linq;
using Pathfinding;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Each scene is a function that builds its objects from scratch. Register hands them to
/// SceneManager under the names given to LoadScene, such as "MainMenu" in the host.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        SceneManager.AddScene("MainMenu", MainMenu);
        SceneManager.AddScene("Game", Game);
    }

    static void MainMenu()
    {
        Obj("Music", null, 0, 0, typeof(AudioSource)).GetComponent<AudioSource>().clip = Clip("menu_music", 60);
        IntroScreen intro = Obj("IntroScreen", null, 0, 0, typeof(IntroScreen)).GetComponent<IntroScreen>();
        intro.fadeTime = 1f;
        intro.aClip = Clip("start_game", 1);
        AudioController audio = Obj("AudioController", null, 0, 0, typeof(AudioController)).GetComponent<AudioController>();
        // sound_on comes first and sound_off second in iconList, and the AudioButton below starts
        // out showing sound_on.
        audio.iconList = new[] { Blank("sound_on"), Blank("sound_off") };
        GameObject canvas = Ui("Canvas", null, 0, 0, 1280, 720, typeof(Canvas));
        // ButtonOf returns the button object, so the label becomes its child at its origin. The
        // host's "click StartGame" then runs intro.StartGame.
        Label("StartGameText", ButtonOf("StartGame", canvas, 540, 300, "button", intro.StartGame), 0, 0);
        ButtonOf("AudioButton", canvas, 1200, 640, "sound_on", audio.MuteAudio);
        // Built last, so it is the canvas's final child: a full-screen black image with no sprite,
        // which Show leaves out once its alpha reaches 0.
        Picture("fade_img", canvas, 0, 0, 1280, 720, null).color = Color.black;
    }

    static void Game()
    {
        // One clip object serves as both GameManager.backgroundMusic and the clip of the manager's
        // AudioSource.
        AudioClip music = Clip("game_music", 60);
        GameObject hud = Ui("HUD", null, 0, 0, 1280, 720, typeof(Canvas));
        StatusBar healthBar = Bar("Health", hud, 20, 680, 200, 20, false);
        StatusBar energyBar = Bar("Energy", hud, 20, 650, 200, 20, false);
        StatusBar experienceBar = Bar("Experience", hud, 20, 620, 200, 20, true);
        GameObject cooldownBar = Ui("CooldownBar", hud, 1020, 150, 100, 10, typeof(Image), typeof(CooldownBar));
        // The script's bar field points at the Image on its own object.
        cooldownBar.GetComponent<CooldownBar>().bar = cooldownBar.GetComponent<Image>();
        // This is the pad the host finds for its touch and release commands.
        GameObject touchPad = Ui("TouchPad", hud, 40, 40, 200, 200, typeof(Image), typeof(TouchPad));
        GameObject attackButton = Ui("AttackButton", hud, 1140, 40, 100, 100, typeof(Image), typeof(AttackButton));
        // Both buttons carry the same AttackButton script and differ only by name, which is how
        // the host's attack and special commands tell them apart.
        GameObject specialButton = Ui("SpecialButton", hud, 1020, 40, 100, 100, typeof(Image), typeof(AttackButton));
        // A white image at alpha 0, so Show skips it until its alpha is raised.
        Picture("SpecialIcon", specialButton, 0, 0, 100, 100, null).color = new Color(1, 1, 1, 0);
        Label("txt_wave", hud, 1100, 680);
        Label("TextObjective", hud, 440, 600).gameObject.AddComponent<IntroText>().sound = Clip("type", 0.05f);

        AttributesMenu attributes = Obj("AttributesMenu", null, 0, 0, typeof(AttributesMenu)).GetComponent<AttributesMenu>();
        attributes.heroBtnSprite = Blank("hero_button");
        InGameMenu menu = Obj("InGameMenu", null, 0, 0, typeof(InGameMenu)).GetComponent<InGameMenu>();
        // GameManager, ItemManager, EnemyWave and the music AudioSource share this one object, so
        // each can reach the others through GetComponent.
        GameObject managerObject = Obj("GameManager", null, 0, 0, typeof(GameManager), typeof(ItemManager), typeof(EnemyWave), typeof(AudioSource));
        GameManager gameManager = managerObject.GetComponent<GameManager>();
        gameManager.soundStopTime = Clip("stop_time", 1.5f);
        gameManager.backgroundMusic = music;
        managerObject.GetComponent<AudioSource>().clip = music;
        Obj("SoundClickController", null, 0, 0, typeof(AudioSource));

        ButtonOf("HeroButton", hud, 20, 540, "hero_button", attributes.ShowAttributesMenu);
        // The blink image sits on the hero button's spot, at the same 60 by 60 size that ButtonOf
        // gives every button.
        Picture("HeroButtonBlink", hud, 20, 540, 60, 60, "hero_button_blink");
        GameObject attributesWindow = Ui("CanvasAttribute", hud, 390, 160, 500, 400);
        Label("txt_attributes", attributesWindow, 20, 360, "Attributes");
        Label("txt_level", attributesWindow, 20, 320);
        Label("txt_attack", attributesWindow, 20, 240);
        Label("txt_life", attributesWindow, 20, 180);
        Label("txt_energy", attributesWindow, 20, 120);
        Label("txt_points", attributesWindow, 20, 60);
        // The plus buttons sit at the same heights within the window as the attack, life and
        // energy labels: 240, 180 and 120.
        GameObject attributeButtons = Ui("Attribute Button", attributesWindow, 300, 0, 60, 300);
        ButtonOf("AddAttack", attributeButtons, 0, 240, "plus", attributes.AddAttack);
        ButtonOf("AddLife", attributeButtons, 0, 180, "plus", attributes.AddLife);
        ButtonOf("AddEnergy", attributeButtons, 0, 120, "plus", attributes.AddEnergy);
        ButtonOf("Close", attributesWindow, 440, 340, "close", gameManager.CloseWindow);
        GameObject popUp = Ui("PopUp", hud, 390, 260, 500, 200);
        Label("Description", popUp, 20, 80);
        Label("txt_popup", popUp, 20, 160, "Skill");
        // Both windows have a button named Close, so a search by name alone cannot pick a
        // particular one.
        ButtonOf("Close", popUp, 440, 140, "close", gameManager.CloseWindow);
        GameObject gameOver = Ui("GameOver", hud, 0, 0, 1280, 720);
        Label("DiedText", gameOver, 540, 560, "Game Over");
        Label("WaveText", gameOver, 540, 480);
        Label("KilledText", gameOver, 540, 440);
        Label("TimeText", gameOver, 540, 400);
        // The listeners run in the order added: the player respawns, then the game-over panel is
        // hidden.
        Label("AdText", ButtonOf("AdButton", gameOver, 540, 300, "button", gameManager.RespawnPlayer, () => gameOver.SetActive(false)), 0, 0, "Keep playing");
        Label("RetryText", ButtonOf("Retry", gameOver, 540, 220, "button", menu.RestartLevel), 0, 0, "New game");
        Label("MenuText", ButtonOf("Menu", gameOver, 540, 140, "button", menu.BackToMenu), 0, 0, "Menu");
        Picture("fade_img", hud, 0, 0, 1280, 720, null).color = Color.black;

        // Each tuple is name, centre x, centre y, width and height. Four walls of thickness 1 at
        // ±14 enclose the inner square from -13.5 to 13.5, and the pillar spans x -3 to 3 and y
        // 1.5 to 2.5.
        foreach (var (name, x, y, w, h) in new[] { ("Wall", 0f, 14f, 29f, 1f), ("Wall", 0f, -14f, 29f, 1f), ("Wall", -14f, 0f, 1f, 29f), ("Wall", 14f, 0f, 1f, 29f), ("Pillar", 0f, 2f, 6f, 1f) })
        {
            GameObject wall = Obj(name, null, x, y);
            wall.tag = "Wall";
            // The Obstacle layer is the one Seeker.StartPath treats as blocked, so enemy paths go
            // round these walls and the pillar. The door below is not given that layer.
            wall.layer = LayerMask.NameToLayer("Obstacle");
            Box(wall, w, h, false);
        }
        Draw(Obj("Pod", null, 0, -10), "pod");
        // Parented to the Pod just made, found by name. Local (0, -0.6) puts it at (0, -10.6) in
        // the world.
        Draw(Obj("PodDoor", GameObject.Find("Pod"), 0, -0.6f, typeof(PodDoor)), "pod_door");
        // A solid 2 by 1 box spanning y 12.7 to 13.7, overlapping the top wall's inner edge at
        // 13.5.
        GameObject door = Obj("Door", null, 0, 13.2f, typeof(AudioSource), typeof(ChangeLevel));
        Box(door, 2, 1, false);
        ChangeLevel changeLevel = door.GetComponent<ChangeLevel>();
        changeLevel.fadeTime = 1f;
        changeLevel.soundDoorClose = Clip("door_close", 1);
        // Each assignment stores the new child in ChangeLevel and passes it on to Draw. Both door
        // sprites start drawn at the door's origin.
        Draw(changeLevel.dungeonDoor = Obj("DoorClosed", door, 0, 0), "door_closed");
        Draw(changeLevel.dungeonDoorFade = Obj("DoorOpen", door, 0, 0), "door_open");
        GameObject dust = Obj("Dust", null, 0, 12.5f);
        Obj("DustLeft", dust, -1, 0, typeof(Animator));
        Obj("DustRight", dust, 1, 0, typeof(Animator));
        GameObject mainCamera = Obj("Main Camera", null, 0, 0, typeof(Camera), typeof(CameraFollow));
        mainCamera.tag = "MainCamera";
        // Show prints only the camera's x and y.
        mainCamera.transform.position = new Vector3(0, 0, -10);

        // The player starts at (0, -10), on the pod.
        GameObject player = Obj("Player", null, 0, -10, typeof(AudioSource), typeof(Animator), typeof(PlayerMovement), typeof(PlayerAttack), typeof(PlayerHealth), typeof(PlayerExperience));
        player.tag = "Player";
        player.layer = LayerMask.NameToLayer("Player");
        Draw(player, "player");
        Box(player, 0.8f, 0.8f, false);
        player.GetComponent<Animator>().AddEvent("attack", 0.3f, "OnAttackFinnish");
        GameObject attackTrigger = Obj("AttackTrigger", player, 0, 0, typeof(PlayerAttackTrigger));
        PlayerMovement movement = player.GetComponent<PlayerMovement>();
        movement.touchPad = touchPad.GetComponent<TouchPad>();
        movement.soundAttack = Clip("dash", 0.3f);
        PlayerAttack attack = player.GetComponent<PlayerAttack>();
        attack.energyBar = energyBar;
        attack.cooldownBar = cooldownBar;
        attack.soundAttack = Clip("swing", 0.3f);
        attack.attackButton = attackButton.GetComponent<AttackButton>();
        attack.specialAttackButton = specialButton.GetComponent<AttackButton>();
        // The trigger box is 2 by 2, on its own child centred on the player.
        attack.attackTrigger = Box(attackTrigger, 2, 2, true);
        attack.baseEnergy = 100;
        attack.baseEnergyRate = 5;
        PlayerHealth health = player.GetComponent<PlayerHealth>();
        health.healthBar = healthBar;
        health.forceField = Obj("ForceField", player, 0, 0);
        Draw(health.forceField, "force_field");
        health.soundHurt = Clip("hurt", 0.3f);
        PlayerExperience experience = player.GetComponent<PlayerExperience>();
        experience.experienceBar = experienceBar;
        experience.heroBtnSprite = Blank("hero_button_level_up");
        experience.levelUpSound = Clip("level_up", 1);

        GameObject afterQuake = Obj("AfterQuake", null, 0, 0);
        Draw(afterQuake, "after_quake");
        // Asset takes the object and its children out of the scene's life cycle, so the prefab
        // itself never runs. Resources then holds it under its name.
        Engine.Asset(afterQuake);
        Resources.Add("AfterQuake", afterQuake);
        Resources.Add("QuakeSound", Clip("quake", 1));
        Resources.Add("ForceFieldSound", Clip("force_field", 1));
        GameObject fireball = Projectile("Fireball", typeof(Fireball));
        fireball.GetComponent<Fireball>().speed = 4;
        GameObject missile = Projectile("Missile", typeof(Missile));
        missile.GetComponent<Missile>().speed = 2;
        GameObject arrow = Obj("Arrow", null, 0, 0);
        Draw(arrow, "arrow");
        Engine.Asset(arrow);
        // Order matters: it pairs with itemWeights in Enemy, 30 for each potion and 10 for each
        // power-up, 100 in all.
        GameObject[] loot =
        {
            Loot("HealthPotion", typeof(HealthPotion), "health_potion"), Loot("EnergyPotion", typeof(EnergyPotion), "energy_potion"),
            Loot("DashPowerUp", typeof(DashPowerUp), "dash"), Loot("FireBlastPowerUp", typeof(FireBlastPowerUp), "fire_blast"),
            Loot("ForceFieldPowerUp", typeof(ForceFieldPowerUp), "force_field_icon"), Loot("StopTimePowerUp", typeof(StopTimePowerUp), "stop_time")
        };
        EnemyWave wave = managerObject.GetComponent<EnemyWave>();
        // Melee enemies are passed the fireball too, but only the ranged branch of Enemy uses it,
        // so just FireballEnemy and MissileEnemy shoot.
        wave.enemy = new[]
        {
            Enemy("EnragedEnemy", typeof(EnragedMode), fireball, arrow, loot), Enemy("StealthEnemy", typeof(StealthMode), fireball, arrow, loot),
            Enemy("FireballEnemy", typeof(EightWayFireball), fireball, arrow, loot), Enemy("MissileEnemy", typeof(MissileSalvo), missile, arrow, loot)
        };
        wave.dungeonDoor = changeLevel.dungeonDoor;
        wave.dungeonDoorFade = changeLevel.dungeonDoorFade;
        // Spawn bounds sit inside the walls' inner edge at ±13.5 and below the door: x -11 to 11,
        // y -11 to 9.
        wave.minX = -11;
        wave.maxX = 11;
        wave.minY = -11;
        wave.maxY = 9;
    }

    /// <summary>Melee enemies hold EnragedMode or StealthMode, the others shoot.</summary>
    static GameObject Enemy(string name, Type special, GameObject projectile, GameObject arrow, GameObject[] loot)
    {
        // Any other special script makes a ranged enemy with EnemyRangedAttack.
        bool melee = special == typeof(EnragedMode) || special == typeof(StealthMode);
        GameObject enemy = Obj(name, null, 0, 0, typeof(AudioSource), typeof(Animator), typeof(Seeker), typeof(EnemyMovement), typeof(EnemyHealth),
            melee ? typeof(EnemyMeleeAttack) : typeof(EnemyRangedAttack), special, typeof(LootTable), typeof(OffScreenIndicator));
        enemy.tag = "Enemy";
        enemy.layer = LayerMask.NameToLayer("Enemy");
        // Sprite names are the lower-cased prefab names, such as "fireballenemy".
        Draw(enemy, name.ToLowerInvariant());
        Box(enemy, 0.8f, 0.8f, false);
        Animator animator = enemy.GetComponent<Animator>();
        animator.AddEvent("die", 0.8f, "Destroy");
        enemy.GetComponent<EnemyMovement>().speed = melee ? 1.5f : 1.2f;
        EnemyHealth health = enemy.GetComponent<EnemyHealth>();
        // The health canvas sits above and to the left of the enemy's centre. Its CanvasGroup
        // alpha feeds the alpha that Show prints for the bar.
        GameObject canvas = Obj("HealthCanvas", enemy, -0.5f, 0.6f, typeof(Canvas), typeof(CanvasGroup));
        health.healthBar = Bar("Health", canvas, 0, 0, 1, 0.1f, false);
        health.soundHurt = Clip("enemy_hurt", 0.3f);
        health.soundDeath = Clip("enemy_death", 0.8f);
        Box(Obj("AggroRadius", enemy, 0, 0, typeof(AggroRadius)), 5, 5, true);
        // The attack range box is 1.6 square for melee and 4 for ranged, against the 5 square
        // aggro box.
        Box(Obj("AttackRange", enemy, 0, 0, typeof(AttackRange)), melee ? 1.6f : 4, melee ? 1.6f : 4, true);
        if (melee)
        {
            animator.AddEvent("attack", 0.2f, "PlayAttackSound");
            // Within the attack clip the sound event fires at 0.2 s and the finish event at 0.5 s.
            animator.AddEvent("attack", 0.5f, "OnAttackFinish");
            EnemyMeleeAttack attack = enemy.GetComponent<EnemyMeleeAttack>();
            attack.attackTrigger = Box(Obj("AttackTrigger", enemy, 0, 0, typeof(EnemyAttackTrigger)), 1.8f, 1.8f, true);
            attack.attackPower = 10;
            attack.attackCooldown = 1;
            attack.soundAttack = Clip("enemy_swing", 0.3f);
        }
        else
        {
            EnemyRangedAttack attack = enemy.GetComponent<EnemyRangedAttack>();
            attack.projectile = projectile;
            attack.attackPower = 10;
            attack.attackCooldown = 2;
            attack.soundAttack = Clip("enemy_shot", 0.3f);
            // Type.GetField finds public fields only. Where the special script has a public
            // projectile field it gets the same prefab; otherwise nothing is set.
            special.GetField("projectile")?.SetValue(enemy.GetComponent(special), projectile);
        }
        LootTable lootTable = enemy.GetComponent<LootTable>();
        lootTable.enemyDropChance = 40;
        lootTable.items = loot;
        lootTable.itemWeights = new[] { 30, 30, 10, 10, 10, 10 };
        enemy.GetComponent<OffScreenIndicator>().arrow = arrow;
        // Called last, once every child exists. Asset walks the tree as it stands, so a child
        // added afterwards would stay in the scene.
        Engine.Asset(enemy);
        return enemy;
    }

    static GameObject Projectile(string name, Type script)
    {
        GameObject projectile = Obj(name, null, 0, 0, script);
        Draw(projectile, name.ToLowerInvariant());
        Box(projectile, 0.3f, 0.3f, true);
        Engine.Asset(projectile);
        return projectile;
    }

    /// <summary>Potions bob up and down; every item plays its clip as it is taken.</summary>
    static GameObject Loot(string name, Type script, string sprite)
    {
        GameObject item = Obj(name, null, 0, 0, typeof(AudioSource), script);
        // Only HealthPotion and EnergyPotion end in Potion, so only they get ItemTransition.
        if (name.EndsWith("Potion")) item.AddComponent<ItemTransition>();
        Draw(item, sprite);
        Box(item, 0.6f, 0.6f, true);
        // GetField has no null check here, so every loot script type must declare a public aClip
        // field.
        script.GetField("aClip").SetValue(item.GetComponent(script), Clip("pickup", 0.5f));
        Engine.Asset(item);
        return item;
    }

    /// <summary>A frame holding the bar, its value label and, for experience, the level label.</summary>
    static StatusBar Bar(string name, GameObject parent, float x, float y, float width, float height, bool level)
    {
        GameObject frame = Ui(name + "Frame", parent, x, y, width, height);
        StatusBar bar = Ui(name + "Bar", frame, 0, 0, width, height, typeof(Image), typeof(StatusBar)).GetComponent<StatusBar>();
        Label(name + "Text", frame, 0, 0);
        // The level label sits beside the frame at width + 10, which is x 210 for these 200-wide
        // bars.
        if (level) Label("LevelText", frame, width + 10, 0);
        return bar;
    }

    static GameObject Obj(string name, GameObject parent, float x, float y, params Type[] types)
    {
        GameObject g = new GameObject(name, types);
        // A null parent leaves the object at the root. Passing false keeps the local values that
        // the next line sets.
        g.transform.SetParent(parent?.transform, false);
        g.transform.localPosition = new Vector3(x, y);
        return g;
    }

    static GameObject Ui(string name, GameObject parent, float x, float y, float width, float height, params Type[] types)
    {
        // RectTransform is added first so it becomes the object's transform, which the cast on the
        // next line depends on.
        GameObject g = Obj(name, parent, x, y, types.Prepend(typeof(RectTransform)).ToArray());
        ((RectTransform)g.transform).rect = new Rect(0, 0, width, height);
        return g;
    }

    static Text Label(string name, GameObject parent, float x, float y, string text = "")
    {
        // Every label is 200 by 30, whatever its text.
        Text label = Ui(name, parent, x, y, 200, 30, typeof(Text)).GetComponent<Text>();
        label.text = text;
        return label;
    }

    static Image Picture(string name, GameObject parent, float x, float y, float width, float height, string sprite)
    {
        Image image = Ui(name, parent, x, y, width, height, typeof(Image)).GetComponent<Image>();
        image.sprite = sprite == null ? null : Blank(sprite);
        return image;
    }

    static GameObject ButtonOf(string name, GameObject parent, float x, float y, string sprite, params UnityAction[] onClick)
    {
        // Every button is a 60 by 60 Image with a Button added, and its listeners are added in the
        // order given.
        GameObject button = Picture(name, parent, x, y, 60, 60, sprite).gameObject;
        Button b = button.AddComponent<Button>();
        foreach (UnityAction call in onClick) b.onClick.AddListener(call);
        return button;
    }

    static BoxCollider2D Box(GameObject g, float width, float height, bool trigger)
    {
        BoxCollider2D box = g.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        box.isTrigger = trigger;
        return box;
    }

    static void Draw(GameObject g, string sprite) => g.AddComponent<SpriteRenderer>().sprite = Blank(sprite);

    static Sprite Blank(string name) => new Sprite { name = name };

    /// <summary>
    /// Mono at 44,100 Hz, so the sample count is seconds × 44,100: 1 s gives 44,100 samples and 0.5
    /// s gives 22,050.
    /// </summary>
    static AudioClip Clip(string name, float seconds) => AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);
}
