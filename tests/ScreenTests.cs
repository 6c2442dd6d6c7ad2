/*
 * Drives the game's screens through GameTest's scripted input (taps, button clicks, key presses
 * and waits) and checks the current scene, on-screen text, sounds played, GlobalData fields and
 * PlayerPrefs values after each step. Most tests begin with "tap 1 1" to leave the splash, or call
 * Open to jump straight to a scene. Restart is used to check that progress read back after a
 * restart matches what was saved.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ScreenTests : GameTest
{
    [Fact]
    public void Splash_opens_the_menu_after_its_delay_or_at_once_on_a_tap()
    {
        // The splash switches to the menu somewhere between 5.9 and 6.1 seconds, and a tap skips
        // the wait.
        Do("wait 5.9");
        Assert.Equal("splash", Scene);
        Do("wait 0.2");
        Assert.Equal("menu", Scene);
        Restart();
        Do("tap 10 10");
        Assert.Equal("menu", Scene);
    }

    [Fact]
    public void Menu_brings_back_saved_progress_after_a_restart()
    {
        // Two addcoins give 200 credits (see the next test), and the shield costs 100, so 100
        // credits should remain. "click ok" closes the shop intro before the purchase.
        Do("tap 1 1", "click addcoins", "click addcoins", "click unlock", "click shop", "click ok", "click scudo", "click menu");
        Restart();
        // The short wait gives the menu time to load the saved values into GlobalData before they
        // are checked.
        Do("tap 1 1", "wait 0.1");
        Assert.Equal(100, GlobalData.CREDITI);
        Assert.Equal(1, GlobalData.quantita[GlobalData.POWERUP_SCUDO]);
        Assert.Equal(7, GlobalData.nextlevel);
        Do("click shop", "click ok");
        Assert.Equal("Credits 100", TextOf("crediti"));
    }

    [Theory]
    [InlineData("levels", "levels")]
    [InlineData("help", "help")]
    [InlineData("survival", "survival")]
    [InlineData("shop", "shop")]
    [InlineData("settings", "settings")]
    public void Menu_buttons_open_their_screens(string button, string scene)
    {
        Do("tap 1 1", "click " + button);
        Assert.Equal(scene, Scene);
    }

    [Fact]
    public void Escape_in_the_menu_quits()
    {
        Do("tap 1 1", "key escape");
        Assert.True(Engine.quitRequested);
    }

    [Fact]
    public void Menu_extras_change_and_save_progress()
    {
        Do("tap 1 1", "click addcoins", "click addcoins", "click unlock");
        Assert.Equal(200, Saved(GlobalData.SAVE_CREDITI));
        Assert.Equal(7, Saved(GlobalData.SAVE_NEXTLEVEL));
        // The quantity is changed only in memory, so the test can show that reset clears the
        // in-memory value as well as the saved ones.
        GlobalData.quantita[GlobalData.POWERUP_FUCILE] = 30;
        Do("click reset");
        Assert.Equal(0, Saved(GlobalData.SAVE_CREDITI));
        Assert.Equal(0, Saved(GlobalData.SAVE_FUCILE));
        Assert.Equal(1, Saved(GlobalData.SAVE_NEXTLEVEL));
        Assert.Equal(0, GlobalData.quantita[GlobalData.POWERUP_FUCILE]);
    }

    /// <summary>
    /// Reads whether the buttons level1 to level6 can be pressed, in that order.
    /// </summary>
    static bool[] LevelButtons() =>
        Enumerable.Range(1, 6).Select(i => Find("level" + i).GetComponent<Button>().interactable).ToArray();

    [Fact]
    public void Levels_screen_opens_levels_up_to_the_reached_one()
    {
        Do("tap 1 1", "click levels", "wait 0.1");
        Assert.Equal(new[] { true, false, false, false, false, false }, LevelButtons());
        // Do returns text saying the button is not interactable when a disabled button is clicked.
        Assert.Contains("not interactable", Do("click level2"));
        // The screen is reopened after the saved value changes, which shows that it reads
        // PlayerPrefs each time it opens: a value of 3 enables levels 1 to 3.
        PlayerPrefs.SetInt(GlobalData.SAVE_NEXTLEVEL, 3);
        Open("levels");
        Assert.Equal(new[] { true, true, true, false, false, false }, LevelButtons());
        Do("click level3");
        Assert.Equal("loading", Scene);
        // The level to load is stored as a string, which later serves as the scene name, as the
        // next test shows when scene "1" loads.
        Assert.Equal("3", GlobalData.level_to_load);
    }

    [Fact]
    public void Levels_screen_links_and_escape()
    {
        Open("levels");
        Do("click helptoplay");
        Assert.Equal("helptoplay", Scene);
        Open("levels");
        Do("click intro");
        Assert.Equal("intro", Scene);
        Open("levels");
        Do("key escape");
        Assert.Equal("menu", Scene);
    }

    [Fact]
    public void Loading_shows_one_character_and_a_tip_then_the_chosen_level()
    {
        Open("levels");
        Do("click level1", "wait 0.1");
        // Exactly one of the three character objects exists on the loading screen.
        Assert.Equal(1, new[] { "inventor", "robot", "pilot" }.Count(n => Find(n) != null));
        Assert.NotEqual("", TextOf("tips"));
        Do("wait 1");
        Assert.Equal("1", Scene);
    }

    [Theory]
    [InlineData("help", "menu")]
    [InlineData("helptoplay", "intro")]
    public void Help_pages_turn_on_taps_and_leave_after_the_third(string scene, string after)
    {
        Open(scene);
        // Opening the page plays "page" once. The taps below move from pagina1 to pagina2, and the
        // third tap leaves to the scene given by after.
        Assert.Equal(new[] { "page" }, Sounds());
        Do("tap 1 1");
        Assert.Null(Find("pagina1"));
        Assert.NotNull(Find("pagina2"));
        Do("tap 1 1");
        Assert.Equal(new[] { "page", "page" }, Sounds());
        Do("tap 1 1");
        Assert.Equal(after, Scene);
        Open(scene);
        Do("key escape");
        Assert.Equal(after, Scene);
    }

    [Theory]
    [InlineData("intro")]
    [InlineData("7")]
    public void Intro_and_final_screen_play_level_one_or_show_credits(string scene)
    {
        // Setting an unrelated level first proves that "play" sets level 1 itself rather than
        // keeping the previous value.
        GlobalData.level_to_load = "4";
        Open(scene);
        Do("click play");
        Assert.Equal("loading", Scene);
        Assert.Equal("1", GlobalData.level_to_load);
        Open(scene);
        Do("click credits");
        Assert.Equal("credits", Scene);
    }

    [Fact]
    public void Credits_go_back_to_the_menu_on_a_tap_or_escape()
    {
        Open("credits");
        Do("tap 1 1");
        Assert.Equal("menu", Scene);
        Open("credits");
        Do("key escape");
        Assert.Equal("menu", Scene);
    }

    [Fact]
    public void Settings_share_sends_the_intent_and_buttons_navigate()
    {
        Open("settings");
        // Share writes its Android intent calls to the console, so output is captured. It is
        // restored in finally so that later tests are not left redirected if the click throws.
        var output = new StringWriter();
        var console = Console.Out;
        Console.SetOut(output);
        try { Do("click share"); }
        finally { Console.SetOut(console); }
        Assert.Contains("startActivity: android.content.Intent", output.ToString());
        Assert.Contains("setAction(android.content.Intent.ACTION_SEND)", output.ToString());
        Assert.Contains("setType(text/plain)", output.ToString());
        Assert.Contains("putExtra(android.content.Intent.EXTRA_SUBJECT,", output.ToString());
        foreach (var (button, scene) in new[] { ("credits", "credits"), ("help", "help"), ("menu", "menu") })
        {
            Open("settings");
            Do("click " + button);
            Assert.Equal(scene, Scene);
        }
        Open("settings");
        Do("key escape");
        Assert.Equal("menu", Scene);
    }

    [Fact]
    public void Shop_shows_its_intro_once_and_sells_each_item()
    {
        // The balance is set to exactly the total cost of the six items, so buying all six leaves
        // "Credits 0".
        GlobalData.CREDITI = 1 + 130 + 170 + 250 + 1 + 100;
        Open("shop");
        Assert.NotNull(Find("interfaccia_help"));
        Assert.Null(Find("interfaccia_gioco"));
        Do("click ok");
        foreach (var item in new[] { "pistola", "fucile", "pistola2", "mitragliatrice", "cappello", "scudo" }) Do("click " + item);
        // The quantities follow the order of the items clicked: each gun adds 30, and the hat and
        // the shield add 1 each.
        Assert.Equal(new[] { 30, 30, 30, 30, 1, 1 }, GlobalData.quantita);
        Assert.Equal("Credits 0", TextOf("crediti"));
        Assert.Equal("30", TextOf("quantitamitragliatrice"));
        Assert.Equal(Enumerable.Repeat("coin", 6), Sounds());
        Do("click menu");
        Assert.Equal(30, Saved(GlobalData.SAVE_PISTOLA2));
        Assert.Equal(1, Saved(GlobalData.SAVE_CAPPELLI));
        Open("shop");
        Assert.NotNull(Find("interfaccia_gioco"));
    }

    [Fact]
    public void Shop_buys_with_the_exact_balance_and_buzzes_below_it()
    {
        GlobalData.CREDITI = 129;
        // Marking the intro as seen skips it, so the clicks reach the shop buttons straight away.
        GlobalData.seen_shop_intro = true;
        Open("shop");
        // 129 credits is below the price of fucile: nothing is bought or charged, and the buzzer
        // plays.
        Do("click fucile");
        Assert.Equal(129, GlobalData.CREDITI);
        Assert.Equal(0, GlobalData.quantita[GlobalData.POWERUP_FUCILE]);
        Assert.Equal(new[] { "buzzer" }, Sounds());
        Do("click scudo");
        Assert.Equal(29, GlobalData.CREDITI);
        GlobalData.CREDITI = 100;
        // A balance exactly equal to the shield's price of 100 is enough, leaving 0 credits and a
        // second shield.
        Do("click scudo");
        Assert.Equal(0, GlobalData.CREDITI);
        Assert.Equal("2", TextOf("quantitascudi"));
    }

    [Fact]
    public void Marquee_scrolls_across_the_screen()
    {
        Open("shop");
        float first = GUI.Drawn.Single(l => l.owner == "Marquee").rect.x;
        Do("wait 1");
        float later = GUI.Drawn.Single(l => l.owner == "Marquee").rect.x;
        // The marquee moves about 50 pixels to the right per second, give or take 5.
        Assert.InRange(later - first, 45, 55);
    }
}
