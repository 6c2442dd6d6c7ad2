// The scenes of the build, made in code from the game's classes with the fields each scene sets:
// texts, panels, buttons wired to controller methods, audio clips as named placeholders, prefabs
// as inactive templates. Levels lie along +z on a ground 20 wide (x -10..10) from z -5 to 65.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Characters.ThirdPerson;

public static class Scenes
{
    public static void Register()
    {
        Engine.AddScene("splash", Splash);
        Engine.AddScene("menu", Menu);
        Engine.AddScene("levels", LevelsScreen);
        Engine.AddScene("loading", Loading);
        for (int n = 1; n <= 6; n++) { int level = n; Engine.AddScene("" + n, () => Level(level)); }
        Engine.AddScene("7", () =>
        {
            var final = Obj("FinalLevelController").AddComponent<FinalLevelController>();
            PlayOrCredits("The end", final.loadlevel1, final.loadCredits);
        });
        Engine.AddScene("help", () => Pages(Obj("HelpController").AddComponent<HelpController>()));
        Engine.AddScene("helptoplay", () => Pages(Obj("HelptoplayController").AddComponent<HelptoplayController>()));
        Engine.AddScene("intro", () =>
        {
            var intro = Obj("IntroController").AddComponent<IntroController>();
            PlayOrCredits("The story begins", intro.loadlevel1, intro.loadCredits);
        });
        Engine.AddScene("credits", Credits);
        Engine.AddScene("settings", Settings);
        Engine.AddScene("shop", Shop);
        Engine.AddScene("survival", Survival);
    }

    // ---- building blocks ----

    static GameObject Obj(string name, Vector3 position = default, GameObject parent = null, bool active = true)
    {
        var go = new GameObject(name);
        go.transform.position = position;
        if (parent != null) go.transform.SetParent(parent.transform);
        go.SetActive(active);
        return go;
    }

    /// <summary>An inactive template standing for a prefab.</summary>
    static GameObject Template(string name) => Obj(name, active: false);

    static Text Txt(string name, GameObject parent = null, string text = "")
    {
        var t = Obj(name, default, parent).AddComponent<Text>();
        t.text = text;
        return t;
    }

    static Button Btn(string name, GameObject parent, Action onClick)
    {
        var b = Obj(name, default, parent).AddComponent<Button>();
        b.onClick.AddListener(onClick);
        return b;
    }

    static BoxCollider Box(GameObject go, Vector3 size, Vector3 center = default, bool trigger = false)
    {
        var c = go.AddComponent<BoxCollider>();
        c.size = size; c.center = center; c.isTrigger = trigger;
        return c;
    }

    static SphereCollider Ball(GameObject go, float radius, bool trigger = false)
    {
        var c = go.AddComponent<SphereCollider>();
        c.radius = radius; c.isTrigger = trigger;
        return c;
    }

    static Vector3 V(float x, float y, float z) => new Vector3(x, y, z);

    /// <summary>Gives every empty AudioClip field of the component a clip named after the field.</summary>
    static T Clips<T>(T component) where T : Component
    {
        foreach (var f in typeof(T).GetFields().Where(f => f.FieldType == typeof(AudioClip) && f.GetValue(component) == null))
            f.SetValue(component, new AudioClip(f.Name.Replace("audio_", "")));
        return component;
    }

    static GameObject MainCamera(Vector3 position = default)
    {
        var cam = Obj("Main Camera", position);
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        cam.AddComponent<AudioSource>();
        return cam;
    }

    // ---- screens ----

    static void Splash()
    {
        MainCamera();
        var splash = Obj("SplashScreenDelay").AddComponent<SplashScreenDelay>();
        splash.canvas = Obj("canvas");
        splash.canvas2 = Obj("canvas2");
        Txt("title", splash.canvas, "a steam-powered adventure");
    }

    static void Menu()
    {
        MainCamera();
        var menu = Obj("MenuController").AddComponent<MenuController>();
        var canvas = Obj("canvas");
        Btn("levels", canvas, menu.loadlevels);
        Btn("help", canvas, menu.loadHelp);
        Btn("survival", canvas, menu.loadSurvival);
        Btn("shop", canvas, menu.loadShop);
        Btn("settings", canvas, menu.loadSettings);
        Btn("unlock", canvas, menu.unlockLevels);
        Btn("reset", canvas, menu.resetCoins);
        Btn("addcoins", canvas, menu.addCoins);
    }

    static void LevelsScreen()
    {
        MainCamera();
        var levels = Obj("Levels").AddComponent<Levels>();
        var canvas = Obj("canvas");
        Action[] load = { levels.loadlevel1, levels.loadlevel2, levels.loadlevel3, levels.loadlevel4, levels.loadlevel5, levels.loadlevel6 };
        levels.levels = load.Select((a, i) => Btn("level" + (i + 1), canvas, a)).ToArray();
        Btn("helptoplay", canvas, levels.loadHelptoplay);
        Btn("intro", canvas, levels.loadIntro);
        Btn("menu", canvas, levels.loadlevelMenu);
    }

    static void Loading()
    {
        MainCamera();
        var loading = Obj("LoadingController").AddComponent<LoadingController>();
        loading.attori = new[] { "inventor", "robot", "pilot" }.Select(n => Obj(n)).ToArray();
        foreach (var a in loading.attori) Txt("name", a, a.name);
        loading.tips = Txt("tips");
    }

    /// <summary>Help and help-to-play: three pages, a sound each page.</summary>
    static void Pages(MonoBehaviour controller)
    {
        MainCamera();
        var pages = Enumerable.Range(1, 3).Select(i => Obj("pagina" + i)).ToArray();
        foreach (var page in pages) Txt("page", page, controller.GetType().Name.Replace("Controller", "") + " page " + page.name.Last());
        var clip = new AudioClip("page");
        if (controller is HelpController help) { help.pagine = pages; help.audioclip = clip; }
        else { var h = (HelptoplayController)controller; h.pagine = pages; h.audioclip = clip; }
    }

    /// <summary>Intro and final screen: a text, then play level 1 or see the credits.</summary>
    static void PlayOrCredits(string text, Action play, Action credits)
    {
        MainCamera();
        var canvas = Obj("canvas");
        Txt("story", canvas, text);
        Btn("play", canvas, play);
        Btn("credits", canvas, credits);
    }

    static void Credits()
    {
        MainCamera();
        var credits = Obj("CreditsController").AddComponent<CreditsController>();
        credits.attori = new[] { Obj("actor1"), Obj("actor2") };
        Txt("credits", null, "Made by the team");
    }

    static void Settings()
    {
        MainCamera();
        var settings = Obj("SettingsController").AddComponent<SettingsController>();
        var canvas = Obj("canvas");
        Btn("credits", canvas, settings.loadCredits);
        Btn("menu", canvas, settings.loadMenu);
        Btn("help", canvas, settings.loadHelp);
        Btn("share", canvas, settings.shareText);
    }

    static void Shop()
    {
        MainCamera();
        var shop = Clips(Obj("ShopController").AddComponent<ShopController>());
        shop.interfaccia_gioco = Obj("interfaccia_gioco");
        shop.interfaccia_help = Obj("interfaccia_help");
        Txt("intro", shop.interfaccia_help, "Welcome to the armoury");
        Btn("ok", shop.interfaccia_help, shop.showShop);
        var g = shop.interfaccia_gioco;
        shop.crediti = Txt("crediti", g);
        shop.quantitascudi = Txt("quantitascudi", g);
        shop.quantitapistola2 = Txt("quantitapistola2", g);
        shop.quantitafucile = Txt("quantitafucile", g);
        shop.quantitamitragliatrice = Txt("quantitamitragliatrice", g);
        Btn("cappello", g, shop.buyCappello);
        Btn("scudo", g, shop.buyScudo);
        Btn("pistola", g, shop.buyPistola);
        Btn("pistola2", g, shop.buyPistola2);
        Btn("fucile", g, shop.buyFucile);
        Btn("mitragliatrice", g, shop.buyMitragliatrice);
        Btn("menu", g, shop.loadMenu);
        Obj("Marquee").AddComponent<Marquee>();
    }

    // ---- play ----

    /// <summary>The player as in every level: a walking character with the shot point in front
    /// and the "Shoot" clip's events (ShootEffect, then NoWeapon).</summary>
    static GameObject PlayerObject(out Animator animator, out Transform shot)
    {
        var player = Obj("ThirdPersonController");
        player.tag = "ThirdPersonController";
        player.AddComponent<ThirdPersonUserControl>();
        animator = player.AddComponent<Animator>();
        animator.AddEvent("Shoot", 0.1f, "ShootEffect");
        animator.AddEvent("Shoot", 0.5f, "NoWeapon");
        Box(player, V(0.6f, 1.8f, 0.6f), V(0, 0.9f, 0));
        player.AddComponent<Renderer>();
        shot = Obj("shot", V(0, 1.2f, 0.6f), player).transform;
        return player;
    }

    static MyThirdPersonCamera FollowCamera(GameObject player)
    {
        var cam = MainCamera(V(0, 2.22f, -2.97f));
        var follow = cam.AddComponent<MyThirdPersonCamera>();
        follow.target = player;
        return follow;
    }

    static GameObject Ground(Vector3 center, Vector3 size)
    {
        var ground = Obj("ground", center);
        Box(ground, size);
        return ground;
    }

    static GameObject Bullet(string name)
    {
        var bullet = Template(name);
        bullet.AddComponent<Rigidbody>().useGravity = false;
        Ball(bullet, 0.1f);
        bullet.AddComponent<BulletController>().particle = Template("spark");
        return bullet;
    }

    static GameObject Enemy(string name, Vector3 position, float speed, bool template = false)
    {
        var enemy = template ? Template(name) : Obj(name, position);
        enemy.tag = "Enemy";
        enemy.AddComponent<NavMeshAgent>().speed = speed;
        Box(enemy, V(1, 1.8f, 1), V(0, 0.9f, 0));
        enemy.AddComponent<Renderer>();
        return enemy;
    }

    /// <summary>A fire-breathing enemy's parts: its hatch, its sight and its flame (off).</summary>
    static (Renderer hatch, GameObject fire) Flames(GameObject enemy, Func<GameObject, Component> burns)
    {
        var hatch = Obj("portellone", enemy.transform.TransformPoint(V(0, 1.5f, 0.5f)), enemy).AddComponent<Renderer>();
        Ball(enemy, 6, true);
        var fire = Obj("fire", enemy.transform.TransformPoint(V(0, 0.9f, 2)), enemy, false);
        Box(fire, V(2, 1.8f, 3), trigger: true);
        burns(fire);
        return (hatch, fire);
    }

    static Transform[] Points(params Vector3[] points) => points.Select((p, i) => Obj("waypoint" + i, p).transform).ToArray();

    static GameObject Pickup<T>(string name, Vector3 position) where T : Component
    {
        var go = Obj(name, position);
        Ball(go, 0.5f, true);
        Clips(go.AddComponent<T>());
        return go;
    }

    static void Level(int n)
    {
        var lc = Clips(Obj("LevelController").AddComponent<LevelController>());
        lc.nextlevel = n + 1;
        Ground(V(0, -0.5f, 30), V(20, 1, 70));
        var plane = Obj("PianoMorte", V(0, -20, 30));
        Box(plane, V(300, 1, 300));
        plane.AddComponent<PianoMorte>();

        var player = PlayerObject(out lc.m_Animator, out lc.shot);
        player.GetComponent<ThirdPersonUserControl>().levelcontroller = lc;
        lc.player = player;
        lc.playerRender = player.GetComponent<Renderer>();
        lc.shot.gameObject.AddComponent<AimController>().shot = lc.shot.gameObject;
        lc.arma1 = Obj("arma_pistola", V(0.3f, 1, 0.3f), player);
        lc.arma2 = Obj("arma_fucile", V(0.3f, 1, 0.3f), player);
        lc.arma3 = Obj("arma_pistola2", V(0.3f, 1, 0.3f), player);
        lc.arma4 = Obj("arma_mitragliatrice", V(0.3f, 1, 0.3f), player);
        lc.myThirdPersonCamera = FollowCamera(player);
        lc.cameraWin = Obj("WinCamera", V(0, 3, 56), null, false);
        lc.cameraWin.AddComponent<Camera>();
        lc.cameraWin.AddComponent<AudioSource>();
        lc.cameraWin.AddComponent<Wincamera>();

        // panels
        lc.joystick = Obj("joystick");
        lc.message = Txt("message");
        lc.messageRed = Txt("messageRed");
        var g = lc.interfaccia_gioco = Obj("interfaccia_gioco");
        lc.secondi = Txt("secondi", g);
        lc.quantita_colpi = Txt("quantita_colpi", g);
        lc.buttons = new[] { "pistola", "fucile", "pistola2", "mitragliatrice" }.Select(w => Obj("weapon_" + w, default, g)).ToArray();
        foreach (var b in lc.buttons) b.AddComponent<Image>().sprite = new Sprite(b.name);
        Btn("next", g, lc.nextButton);
        Btn("prev", g, lc.prevButton);
        Btn("pause", g, lc.pauseOn);
        Btn("shield", g, lc.ShieldEffect);
        Btn("rabbit", g, lc.RabbitEffect);
        var pause = lc.interfaccia_pausa = Obj("interfaccia_pausa", active: false);
        Btn("resume", pause, lc.pauseOff);
        var win = lc.interfaccia_vittoria = Obj("interfaccia_vittoria", active: false);
        lc.wincoins = Txt("wincoins", win);
        lc.button_menu = Obj("button_menu", default, win);
        Btn("next", lc.button_menu, lc.loadNextLevel);
        var lost = lc.interfaccia_sconfitta = Obj("interfaccia_sconfitta", active: false);
        Txt("lost", lost, "Time is up");
        foreach (var panel in new[] { pause, lc.button_menu, lost })
        {
            Btn("retry", panel, lc.retry);
            Btn("menu", panel, lc.loadMenu);
            Btn("levels", panel, lc.loadLevels);
        }
        Btn("quit", pause, lc.quit);
        Obj("MessageController").AddComponent<MessageController>();
        Obj("FPSDisplay").AddComponent<FPSDisplay>();

        // templates
        lc.particle = Template("particle");
        lc.particleGrande = Template("particleGrande");
        lc.bulletPistolaPiccola = Bullet("bulletPistolaPiccola");
        lc.bulletPistolaGrande = Bullet("bulletPistolaGrande");
        lc.rabbit = Template("rabbit");
        lc.rabbit.AddComponent<RabbitAI>();
        lc.rabbit.GetComponent<NavMeshAgent>().speed = 5;
        var nemico = Enemy("nemico", default, 1.5f, true);
        Clips(nemico.AddComponent<EnemyAITarget>()).rend = nemico.GetComponent<Renderer>();

        // pickups on the way, one of each group shown
        lc.randomMontete = new[] { 4, 6, 8 }.Select((z, i) => Pickup<Coin>("coin" + (i + 1), V(0, 0.5f, z))).ToArray();
        lc.randomOrologi = new[] { 10, 12 }.Select((z, i) => Pickup<PowerUp>("clock" + (i + 1), V(0, 0.5f, z))).ToArray();
        lc.randomCappelli = new[] { 14, 16 }.Select((z, i) => Pickup<Hat>("hat" + (i + 1), V(0, 0.5f, z))).ToArray();

        // hazards beside the way (x = -4) and the trap beyond the right edge
        var fire = Obj("fire", V(-4, 0.5f, 20));
        Box(fire, V(1, 1, 1), trigger: true);
        fire.AddComponent<FireCollision>();
        var barrier = Obj("barriera", V(-4, 1, 24));
        Box(barrier, V(2, 2, 0.5f));
        barrier.AddComponent<BarrieraController>();
        var bolla = Obj("bolla", V(-4, 1, 28));
        Ball(bolla, 0.5f);
        bolla.AddComponent<BollaController>().particle = lc.particle;
        var bollaNemico = Obj("bollanemico", V(-4, 1, 32));
        Ball(bollaNemico, 0.5f);
        var burst = bollaNemico.AddComponent<BollaNemicoController>();
        burst.nemico = nemico;
        burst.particle = lc.particle;
        var trap = Obj("trappola", V(11, -0.5f, 21));
        Box(trap, V(2, 1, 2));
        trap.AddComponent<Renderer>();
        trap.AddComponent<Trappola>();

        // enemies beside the way
        lc.randomNemici = new[] { 5, 7 }.Select((x, i) =>
        {
            var e = Enemy("enemy" + (i + 1), V(x, 0, 36), 2);
            var ai = Clips(e.AddComponent<EnemyAI>());
            ai.patrolWayPoints = Points(V(x, 0, 36), V(x, 0, 40));
            ai.rend = e.GetComponent<Renderer>();
            ai.particle = lc.particle;
            return e;
        }).ToArray();
        var special = Enemy("special", V(5, 0, 44), 1);
        var specialAI = Clips(special.AddComponent<EnemyAI>());
        specialAI.isSpecial = true;
        specialAI.patrolWayPoints = Points(V(5, 0, 44), V(9, 0, 44));
        specialAI.rend = special.GetComponent<Renderer>();
        lc.randomNemiciSpeciali = new[] { special };

        var flamer = Enemy("flamer", V(-5, 0, 40), 2);
        flamer.transform.rotation = Quaternion.LookRotation(Vector3.right);
        var flamerAI = Clips(flamer.AddComponent<Enemy2AI>());
        flamerAI.patrolWayPoints = new Transform[0];
        flamerAI.rend = flamer.GetComponent<Renderer>();
        (flamerAI.rendPortellone, flamerAI.fire) = Flames(flamer, f => f.AddComponent<FireCollision>());

        var chaser = Enemy("chaser", V(8, 0, 62), 0.3f);
        var chaserAI = Clips(chaser.AddComponent<Enemy2AITarget>());
        chaserAI.player = player;
        chaserAI.rend = chaser.GetComponent<Renderer>();
        (chaserAI.rendPortellone, chaserAI.fire) = Flames(chaser, f => f.AddComponent<FireCollision>());

        var flyer = Obj("flyer", V(0, 4, 46));
        flyer.AddComponent<NavMeshAgent>().speed = 2;
        flyer.AddComponent<FlyEnemy>().patrolWayPoints = Points(V(0, 4, 46), V(0, 4, 50));

        var walker = Obj("aicharacter", V(-8, 0, 5));
        walker.AddComponent<AICharacterControl>().target = Points(V(-8, 0, 50))[0];
        walker.GetComponent<Rigidbody>().isKinematic = true;
        walker.GetComponent<NavMeshAgent>().speed = 1;

        if (n >= 4) Boss(n, lc, player, nemico);

        var exit = Obj("Destinazione", V(0, 1, 60));
        Box(exit, V(4, 2, 1), trigger: true);
        exit.AddComponent<Destinazione>().particlewin = Obj("fireworks", V(0, 3, 60), exit, false);
    }

    /// <summary>The last levels' bosses: an isBoss flamer (4), Boss2AI (5), EnemyFishAI (6).</summary>
    static void Boss(int n, LevelController lc, GameObject player, GameObject nemico)
    {
        var boss = Enemy("boss", V(4, 0, 52), 0.5f);
        boss.transform.rotation = Quaternion.LookRotation(-Vector3.forward);
        var rend = boss.GetComponent<Renderer>();
        if (n == 4)
        {
            var ai = Clips(boss.AddComponent<Enemy2AI>());
            ai.isBoss = true;
            ai.lifepoint = 20;
            ai.patrolWayPoints = new Transform[0];
            ai.rend = rend;
            ai.particle = lc.particle;
            (ai.rendPortellone, ai.fire) = Flames(boss, f => f.AddComponent<FireCollision>());
        }
        else if (n == 5)
        {
            var ai = Clips(boss.AddComponent<Boss2AI>());
            ai.player = player;
            ai.rend = rend;
            ai.particle = lc.particle;
            (ai.rendPortellone, ai.fire) = Flames(boss, f => f.AddComponent<FireCollision>());
        }
        else
        {
            var ai = Clips(boss.AddComponent<EnemyFishAI>());
            ai.player = player;
            ai.rend = rend;
            ai.particle = lc.particle;
            ai.barriera = Obj("barriera", V(4, 1, 52), boss);
            Transform Point(string name, float x) => Obj(name, boss.transform.TransformPoint(V(x, 1, 1.6f)), boss).transform;
            ai.shoot1 = Point("shoot1", 0);
            ai.shoot2 = Point("shoot2", -0.8f);
            ai.shoot3 = Point("shoot3", 0.8f);
            ai.shootnemico = ai.shoot1;
            ai.bolla = Template("bollaBoss");
            ai.bolla.AddComponent<Rigidbody>().useGravity = false;
            Ball(ai.bolla, 0.3f);
            ai.bolla.AddComponent<BollaController>();
            ai.bollanemico = Template("bollanemicoBoss");
            ai.bollanemico.AddComponent<Rigidbody>().useGravity = false;
            Ball(ai.bollanemico, 0.3f);
            var burst = ai.bollanemico.AddComponent<BollaNemicoController>();
            burst.nemico = nemico;
        }
    }

    static void Survival()
    {
        var player = PlayerObject(out var animator, out var shot);
        var sc = Clips(player.AddComponent<SurvivalController>());
        sc.m_Animator = animator;
        sc.shot = shot;
        sc.playerRender = player.GetComponent<Renderer>();
        player.transform.position = V(0, 0, -19);
        sc.arma = Obj("arma", V(0.3f, 1, -18.7f), player);
        sc.myThirdPersonCamera = FollowCamera(player);
        Ground(V(0, -0.5f, -19), V(40, 1, 34));
        var plane = Obj("PianoMorte", V(0, -20, -19));
        Box(plane, V(300, 1, 300));
        plane.AddComponent<PianoMorteSurvival>();
        var fire = Obj("fire", V(-10, 0.5f, -19));
        Box(fire, V(1, 1, 1), trigger: true);
        fire.AddComponent<FireCollisionSurvival>();

        sc.message = Txt("message");
        var g = sc.interfaccia_gioco = Obj("interfaccia_gioco");
        sc.secondi = Txt("secondi", g);
        sc.record = Txt("record", g);
        sc.cuore = new Sprite("cuore");
        sc.cuorevuoto = new Sprite("cuorevuoto");
        sc.vita1 = Obj("vita1", default, g).AddComponent<Image>();
        sc.vita2 = Obj("vita2", default, g).AddComponent<Image>();
        sc.vita3 = Obj("vita3", default, g).AddComponent<Image>();
        Btn("fire", g, sc.ActionShoot);
        Btn("pause", g, sc.pauseOn);
        var pause = sc.interfaccia_pausa = Obj("interfaccia_pausa");
        Btn("resume", pause, sc.pauseOff);
        var lost = sc.interfaccia_sconfitta = Obj("interfaccia_sconfitta");
        sc.score = Txt("score", lost);
        foreach (var panel in new[] { pause, lost })
        {
            Btn("retry", panel, sc.retry);
            Btn("menu", panel, sc.loadMenu);
        }

        sc.particleGrande = Template("particleGrande");
        sc.bulletPistolaPiccola = Bullet("bulletPistolaPiccola");
        var nemico1 = Enemy("nemico1", default, 1.5f, true);
        Clips(nemico1.AddComponent<EnemyAITargetSurvival>()).rend = nemico1.GetComponent<Renderer>();
        var nemico2 = Enemy("nemico2", default, 1.5f, true);
        var ai2 = Clips(nemico2.AddComponent<Enemy2AITargetSurvival>());
        ai2.rend = nemico2.GetComponent<Renderer>();
        (ai2.rendPortellone, ai2.fire) = Flames(nemico2, f => f.AddComponent<FireCollisionSurvival>());
        var bubble = sc.bollanemicosurvival = Template("bollanemicosurvival");
        bubble.AddComponent<Rigidbody>();
        Ball(bubble, 0.5f);
        var burst = bubble.AddComponent<BollaNemicoControllerSurvival>();
        burst.nemico1 = nemico1;
        burst.nemico2 = nemico2;
        burst.particle = Template("particle");
    }
}
