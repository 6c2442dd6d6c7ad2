/*
 * Plays level scenes through the GameTest helpers. Each test opens a level, or walks in from the
 * menu, then alternates command strings (waits, axes, taps, clicks, keys) with asserts on scene
 * objects, screen texts, GlobalData counters, sound names and saved PlayerPrefs. PlayerAt
 * positions and waits in seconds put the player at fixed spots, so the expected numbers depend on
 * the level layout and the character's walking speed. xUnit builds a new GameTest per test, so
 * Restart runs first and GlobalData set before Open lasts only for that test.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelTests : GameTest
{
    /// <summary>
    /// Reads the countdown from the secondi text; it throws if that object is not found, as while
    /// paused.
    /// </summary>
    static int Seconds => int.Parse(TextOf("secondi"));

    [Fact]
    public void A_level_counts_down_to_defeat_and_saves_progress()
    {
        Do("tap 1 1", "click levels", "click level1", "wait 1.1");
        Assert.Equal("1", Scene);
        Assert.Equal("Find the exit !!", TextOf("message"));
        Assert.Contains(GUI.Drawn, l => l.owner == "FPSDisplay" && l.text.EndsWith("fps)"));
        // 39 after a 1.1 s wait, then 34 after 5 more, so the clock loses one per second; the 36 s
        // that follow run it past zero, which brings the defeat panel.
        Assert.Equal(39, Seconds);
        Do("wait 5");
        Assert.Equal(34, Seconds);
        Do("wait 36");
        Assert.NotNull(Find("interfaccia_sconfitta"));
        Assert.Null(Find("interfaccia_gioco"));
        Assert.Equal(1, Saved(GlobalData.SAVE_NEXTLEVEL));
    }

    [Fact]
    public void Axes_walk_the_player_the_camera_follows_and_jump_lifts()
    {
        Open("1");
        var walker = Find("aicharacter").transform.position;
        // At the walking speed of 4 per second, one second forward moves z by about 4, and half a
        // second sideways moves x by about 2.
        Do("axis 0 1", "wait 1");
        var player = Find("ThirdPersonController").transform;
        Assert.InRange(player.position.z, 3.5f, 4.5f);
        Assert.InRange(Find("Main Camera").transform.position.z, player.position.z - 3.1f, player.position.z - 2.8f);
        Do("axis 1 0", "wait 0.5");
        Assert.InRange(player.position.x, 1.5f, 2.5f);
        // A jump starts at 5 upward under 9.81 gravity, so after 0.2 s the height is about 5*0.2 -
        // 0.5*9.81*0.04 ≈ 0.80, above the 0.5 checked; two seconds later the player is on the
        // ground again.
        Do("axis 0 0", "jump", "wait 0.2");
        Assert.True(player.position.y > 0.5f);
        Do("wait 2");
        Assert.InRange(player.position.y, -0.05f, 0.05f);
        // Over the 3.7 s of waiting the aicharacter must have moved more than 2 along z.
        Assert.True(Find("aicharacter").transform.position.z > walker.z + 2);
    }

    [Fact]
    public void Pickups_give_coins_a_hat_and_seconds()
    {
        Open("1");
        // Exactly one of the three coins and one of the two clocks is left in the scene.
        Assert.Equal(1, new[] { "coin1", "coin2", "coin3" }.Count(n => Find(n) != null));
        Assert.Equal(1, new[] { "clock1", "clock2" }.Count(n => Find(n) != null));
        // About 10 units of walking in 2.5 s collect a coin worth 5 credits, 0.6 s more a clock,
        // and 1.5 s more the hat, the order the sound check expects.
        Do("axis 0 1", "wait 2.5");
        Assert.Equal(5, GlobalData.CREDITI);
        Do("wait 0.6");
        Assert.Equal("+5 seconds !!!", TextOf("message"));
        // At least 40 means the 5 seconds were added to the roughly 37 left after about 3 s of
        // play.
        Assert.True(Seconds >= 40);
        Do("wait 1.5");
        Assert.Equal(1, GlobalData.quantita[GlobalData.POWERUP_CAPPELLO]);
        Assert.Equal(new[] { "coin", "clock", "hat" }, Sounds().Where(s => s != "select"));
    }

    [Fact]
    public void Hazards_take_seconds_once_per_blink()
    {
        Open("1");
        // The hazard at (-4, 20) takes 5 seconds at once: 39 becomes 34.
        PlayerAt(-4, 20);
        Do("wait 0.1");
        Assert.Equal("-5 seconds", TextOf("messageRed"));
        Assert.Equal(34, Seconds);
        // The hazard at z 24, reached within the same blink, costs nothing; after 3 s away it
        // costs 3.
        PlayerAt(-4, 24);
        Do("wait 0.1");
        Assert.Equal(34, Seconds);
        PlayerAt(0, 24);
        Do("wait 3");
        PlayerAt(-4, 24);
        Do("wait 0.1");
        Assert.Equal("-3 seconds", TextOf("messageRed"));
        Do("wait 3");
        // The bubbles at z 28 and z 32 are gone after a touch, and a nemico(Clone) exists after
        // the second.
        PlayerAt(-4, 28);
        Do("wait 0.1");
        Assert.Null(Find("bolla"));
        PlayerAt(-4, 32);
        Do("wait 0.1");
        Assert.Null(Find("bollanemico"));
        Assert.NotNull(Find("nemico(Clone)"));
    }

    [Fact]
    public void The_trap_opens_under_the_player_and_the_fall_fails_the_level()
    {
        Open("1");
        // At (10.6, 21) the trap's BoxCollider is enabled within 1.5 s; 3 s later the player
        // object is gone and the defeat panel shows.
        PlayerAt(10.6f, 21);
        Do("wait 1.5");
        Assert.True(Find("trappola").GetComponent<BoxCollider>().enabled);
        Do("wait 3");
        Assert.Null(Find("ThirdPersonController"));
        Assert.NotNull(Find("interfaccia_sconfitta"));
    }

    [Fact]
    public void Walking_off_the_edge_fails_the_level()
    {
        Open("1");
        // Five seconds sideways at about 4 per second carry the player some 20 units along x, off
        // the floor, until the player object is no longer found.
        Do("axis 1 0", "wait 5");
        Assert.Null(Find("ThirdPersonController"));
        Assert.NotNull(Find("interfaccia_sconfitta"));
    }

    [Fact]
    public void Weapon_buttons_cycle_both_ways_with_their_ammo()
    {
        GlobalData.quantita[GlobalData.POWERUP_MITRAGLIATRICE] = 7;
        Open("1");
        // The starting weapon shows ∞; prev wraps round to weapon_mitragliatrice with the 7 set
        // above, next comes back, and a second next reaches weapon_fucile with 0.
        Assert.Equal("∞", TextOf("quantita_colpi"));
        Do("click prev");
        Assert.NotNull(Find("weapon_mitragliatrice"));
        Assert.Equal("7", TextOf("quantita_colpi"));
        Do("click next");
        Assert.Equal("∞", TextOf("quantita_colpi"));
        Do("click next");
        Assert.NotNull(Find("weapon_fucile"));
        Assert.Equal("0", TextOf("quantita_colpi"));
    }

    [Fact]
    public void A_tap_on_an_enemy_aims_and_shoots_until_it_dies()
    {
        GlobalData.quantita[GlobalData.POWERUP_PISTOLA2] = 3;
        Open("1");
        var flamer = Find("flamer").GetComponent<Enemy2AI>();
        flamer.isSpecial = true;
        var line = Find("LevelController").GetComponent<LineRenderer>();
        PlayerAt(-3, 34);
        // The flamer starts at 10 lifepoints and the starting weapon takes 1 (10 to 9); after two
        // nexts each tap takes 4 and one of the 3 POWERUP_PISTOLA2 shots, so 9 to 5, 5 to 1, then
        // below zero.
        Do("wait 0.1", "tap flamer", "wait 1");
        Assert.True(line.enabled);
        Assert.Equal(9, flamer.lifepoint);
        Do("axis -1 0", "wait 0.1", "axis 0 0");
        Assert.False(line.enabled);
        Do("click next", "click next", "tap flamer", "wait 1");
        Assert.Equal(5, flamer.lifepoint);
        Assert.Equal(2, GlobalData.quantita[GlobalData.POWERUP_PISTOLA2]);
        Do("tap flamer", "wait 1", "tap flamer", "wait 1");
        Assert.Null(Find("flamer"));
        Assert.Equal(150, GlobalData.CREDITI);
        Do("tap ground");
        Assert.False(line.enabled);
    }

    [Fact]
    public void An_empty_weapon_buzzes_and_spends_nothing()
    {
        Open("1");
        PlayerAt(-3, 34);
        Do("click next", "wait 0.1");
        // The bare call empties the sound list, so the single select below comes from the tap on
        // the empty weapon.
        Sounds();
        Do("tap flamer", "wait 1");
        Assert.Equal(new[] { "select" }, Sounds());
        Assert.Equal(0, GlobalData.quantita[GlobalData.POWERUP_FUCILE]);
        Assert.Equal(10, Find("flamer").GetComponent<Enemy2AI>().lifepoint);
    }

    [Fact]
    public void Shield_stops_damage_and_the_rabbit_runs_to_the_exit()
    {
        GlobalData.quantita[GlobalData.POWERUP_SCUDO] = 1;
        GlobalData.quantita[GlobalData.POWERUP_CAPPELLO] = 1;
        Open("1");
        Do("click shield");
        Assert.Equal("Shield ON", TextOf("message"));
        Assert.Equal(0, GlobalData.quantita[GlobalData.POWERUP_SCUDO]);
        // With the shield on, the hazard that took 5 seconds elsewhere leaves the clock at 39.
        PlayerAt(-4, 20);
        Do("wait 0.5");
        Assert.Equal(39, Seconds);
        Do("click rabbit", "wait 1");
        Assert.Equal("Follow the rabbit !", TextOf("message"));
        Assert.True(Find("rabbit(Clone)").transform.position.z > 24);
        Assert.Equal(0, GlobalData.quantita[GlobalData.POWERUP_CAPPELLO]);
        // Shield OFF shows within 8.5 s of the click; a second click, with the count at 0, gives a
        // select sound.
        Do("wait 7");
        Assert.Equal("Shield OFF", TextOf("message"));
        Do("click shield");
        Assert.Contains("select", Sounds());
    }

    [Fact]
    public void Enemies_patrol_flame_and_hurt_on_touch()
    {
        Open("1");
        // Single fails the test unless exactly one of enemy1 and enemy2 exists.
        var patrol = new[] { "enemy1", "enemy2" }.Select(Find).Single(e => e != null).transform;
        Do("wait 1");
        Assert.InRange(patrol.position.z, 37.5f, 38.5f);
        Do("wait 2.5");
        Assert.InRange(patrol.position.z, 36.5f, 37.5f);
        PlayerAt(-2, 40);
        Do("wait 0.2");
        Assert.NotNull(Find("fire"));
        Assert.Equal("-5 seconds", TextOf("messageRed"));
        // The 3.5 s wait outlasts the blink after the flame's hit, so touching the patrol costs
        // another 3.
        Do("wait 3.5");
        PlayerAt(patrol.position.x, patrol.position.z);
        Do("wait 0.1");
        Assert.Equal("-3 seconds", TextOf("messageRed"));
    }

    [Fact]
    public void A_boss_shot_down_wins_the_level()
    {
        GlobalData.quantita[GlobalData.POWERUP_PISTOLA2] = 3;
        Open("5");
        Assert.Equal("Boss Fight !", TextOf("message"));
        PlayerAt(1, 46);
        Do("click next", "click next");
        // Three POWERUP_PISTOLA2 taps, 0.8 s apart, bring the boss down; the saved level becomes
        // 6, one past level 5.
        for (int i = 0; i < 3; i++) Do("tap boss", "wait 0.8");
        Assert.Null(Find("boss"));
        Assert.NotNull(Find("interfaccia_vittoria"));
        Do("wait 3");
        Assert.Equal(6, Saved(GlobalData.SAVE_NEXTLEVEL));
    }

    [Fact]
    public void Reaching_the_exit_wins_tallies_and_opens_the_next_level()
    {
        Open("1");
        // 15 s forward at about 4 per second cover some 60 units, to the exit near z 59.5; the
        // second tally line ends with the seconds left, which are added to 5 and 10 credits.
        Do("axis 0 1", "wait 15", "axis 0 0", "wait 3");
        Assert.NotNull(Find("WinCamera"));
        var tally = TextOf("wincoins").Split('\n');
        int seconds = int.Parse(tally[1].Split(' ').Last());
        Assert.Equal(5 + 10 + seconds, GlobalData.CREDITI);
        Assert.Equal(GlobalData.CREDITI, Saved(GlobalData.SAVE_CREDITI));
        Assert.Equal(2, Saved(GlobalData.SAVE_NEXTLEVEL));
        Do("click next", "wait 1.1");
        Assert.Equal("2", Scene);
    }

    [Fact]
    public void The_reached_level_only_rises_and_level_six_leads_to_the_final_screen()
    {
        // With nextlevel at 5, winning level 1 leaves the saved level at 5; winning level 6 saves
        // 7, and next loads scene 7.
        GlobalData.nextlevel = 5;
        Open("1");
        PlayerAt(0, 59.5f);
        Do("wait 3");
        Assert.Equal(5, Saved(GlobalData.SAVE_NEXTLEVEL));
        Open("6");
        PlayerAt(0, 59.5f);
        Do("wait 3", "click next", "wait 1.1");
        Assert.Equal(7, Saved(GlobalData.SAVE_NEXTLEVEL));
        Assert.Equal("7", Scene);
    }

    [Fact]
    public void Pause_stops_time_and_the_panels_resume_retry_or_leave()
    {
        Open("1");
        // The 3 paused seconds do not count, so after resume the clock shows 38, one below the
        // starting 39.
        Do("wait 1", "click pause", "wait 3");
        Assert.Null(Find("secondi"));
        Do("click resume");
        Assert.Equal(38, Seconds);
        // Escape also pauses with timeScale 0; retry reloads level 1 at 39 seconds, and leaving
        // for levels puts timeScale back to 1.
        Do("key escape");
        Assert.Equal(0, Time.timeScale);
        Do("click retry");
        Assert.Equal("1", Scene);
        Assert.Equal(39, Seconds);
        Do("key escape", "click levels");
        Assert.Equal("levels", Scene);
        Assert.Equal(1, Time.timeScale);
        Open("1");
        Do("click pause", "click menu");
        Assert.Equal("menu", Scene);
    }
}
