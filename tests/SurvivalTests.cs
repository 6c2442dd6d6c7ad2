/*
 * Plays the survival mode through GameTest's scripted input and checks bubble spawning, wave size,
 * hearts, score, record saving, shooting and pause. Where waiting would be slow, the tests move
 * the player with PlayerAt or set SurvivalController's private state through reflection.
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SurvivalTests : GameTest
{
    /// <summary>
    /// Returns the sprite name of a heart image, which is "cuore" when full and "cuorevuoto" when
    /// empty.
    /// </summary>
    static string Heart(string name) => Find(name).GetComponent<Image>().sprite.name;

    [Fact]
    public void Bubbles_fall_every_five_seconds_and_burst_into_chasing_enemies()
    {
        Do("tap 1 1", "click survival");
        Assert.Equal("survival", Scene);
        Assert.Equal("highscore 0", TextOf("record"));
        Do("wait 1");
        // One second in, a bubble is falling. By 2.6 seconds it has burst into a nemico1 or
        // nemico2, and by 5.1 seconds a new bubble has appeared.
        Assert.Equal(1, Count("bollanemicosurvival(Clone)"));
        Do("wait 1.6");
        Assert.Equal(0, Count("bollanemicosurvival(Clone)"));
        var enemy = Find("nemico1(Clone)") ?? Find("nemico2(Clone)");
        var player = Find("ThirdPersonController").transform.position;
        float before = (enemy.transform.position - player).magnitude;
        Do("wait 1");
        // The enemy must come more than one unit closer to the player in one second.
        Assert.True((enemy.transform.position - player).magnitude < before - 1);
        Do("wait 2.5");
        Assert.Equal(1, Count("bollanemicosurvival(Clone)"));
    }

    [Theory]
    [InlineData(10.5f, 1)]
    [InlineData(11f, 2)]
    [InlineData(65f, 3)]
    [InlineData(121f, 5)]
    public void A_wave_has_one_more_bubble_past_each_threshold(float seconds, int bubbles)
    {
        Open("survival");
        var survival = The<SurvivalController>();
        // The private timePassed field is set, then Randomize is called directly, so a wave's size
        // can be checked without waiting. For example, 11 seconds gives 2 bubbles and 121 gives 5.
        typeof(SurvivalController).GetField("timePassed", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(survival, seconds);
        survival.Randomize();
        Assert.Equal(bubbles, Count("bollanemicosurvival(Clone)"));
    }

    [Fact]
    public void Hits_take_hearts_with_three_seconds_of_grace_until_the_round_ends()
    {
        PlayerPrefs.SetInt(GlobalData.SAVE_RECORD, 2);
        Open("survival");
        Do("wait 0.5");
        PlayerAt(-10, -19);
        Do("wait 0.1");
        // The first hit empties vita3. A second hit 0.6 seconds later falls within the
        // three-second grace and changes nothing.
        Assert.Equal("cuorevuoto", Heart("vita3"));
        Assert.Equal("cuore", Heart("vita2"));
        PlayerAt(0, -19);
        Do("wait 0.5");
        PlayerAt(-10, -19);
        Do("wait 0.1");
        Assert.Equal("cuore", Heart("vita2"));
        PlayerAt(0, -19);
        Do("wait 3");
        PlayerAt(-10, -19);
        Do("wait 0.1");
        Assert.Equal("cuorevuoto", Heart("vita2"));
        PlayerAt(0, -19);
        Do("wait 3");
        PlayerAt(-10, -19);
        Do("wait 0.1");
        // About 7.4 seconds pass in total (0.5+0.1+0.5+0.1+3+0.1+3+0.1), which is shown as 7 whole
        // seconds. That beats the record of 2, so it is saved.
        Assert.Equal("your score 7", TextOf("score"));
        Assert.Equal(7, Saved(GlobalData.SAVE_RECORD));
        Assert.Contains("win", Sounds());
        Assert.Equal(0, Time.timeScale);
        Do("click retry");
        Assert.Equal("highscore 7", TextOf("record"));
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void A_fall_ends_the_round_and_a_tie_keeps_the_record()
    {
        PlayerPrefs.SetInt(GlobalData.SAVE_RECORD, 4);
        Open("survival");
        Do("wait 2.5");
        PlayerAt(25, -19);
        Do("wait 3");
        Assert.Equal("your score 4", TextOf("score"));
        // A score equal to the record leaves the saved value at 4.
        Assert.Equal(4, Saved(GlobalData.SAVE_RECORD));
        Assert.Contains("fail", Sounds());
        Do("key escape");
        // After the round ends, escape does not open the pause panel.
        Assert.Null(Find("interfaccia_pausa"));
        Do("click menu");
        Assert.Equal("menu", Scene);
    }

    [Fact]
    public void The_fire_button_shoots_nine_bullets_that_kill_enemies()
    {
        Open("survival");
        Do("click fire", "wait 0.1");
        Assert.Equal(9, Count("bulletPistolaPiccola(Clone)"));
        Assert.Contains("shoot_mitragliatrice", Sounds());
        var enemy = Object.Instantiate(The<SurvivalController>().bollanemicosurvival.GetComponent<BollaNemicoControllerSurvival>().nemico1, new Vector3(0, 0, -14), new Quaternion()) as GameObject;
        // With speed 0 the enemy stays where it is, so only the bullets can remove it. Unity's ==
        // null is true once the object is destroyed.
        enemy.GetComponent<NavMeshAgent>().speed = 0;
        for (int i = 0; i < 2; i++) Do("click fire", "wait 1");
        Assert.True(enemy == null);
    }

    [Fact]
    public void Pause_stops_the_seconds_until_resumed()
    {
        Open("survival");
        Do("wait 2", "click pause", "wait 3", "click resume");
        // The 3 seconds spent paused are not counted, and retry resets the counter to 0.
        Assert.Equal("2", TextOf("secondi"));
        Do("key escape");
        Assert.NotNull(Find("interfaccia_pausa"));
        Do("click retry");
        Assert.Equal("0", TextOf("secondi"));
    }
}
