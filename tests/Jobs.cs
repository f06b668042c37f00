/*
 * Tests that drive one freshly built level through PlayerLoop frames, SendMessage and Input, and
 * check what ends up in PlayerPrefs, Application, Time and the active flags of Level's objects.
 * The constructor resets all static state and builds the level anew for each test; because that
 * state is shared and static, the tests must run one at a time. Delays are measured by running
 * frames of 0.1 s with Level.Run. Most tests check a one-second delay by asserting that nothing
 * has happened after nine frames and that everything has happened after the tenth.
 */
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The jobs on a level as the start builds it, driven through the stand-in's player loop, SendMessage and Input.
public class Jobs
{
    public Jobs()
    {
        // Every test starts from here, and Reset leaves buildLevel null. A level that loads during
        // a test therefore only changes loadedLevelName and clears PlayerLoop.objects, while
        // Level's static fields keep pointing at the old objects for the asserts.
        PlayerLoop.Reset();
        // Any name but "splash" builds the buttons. Build does not set loadedLevelName, so it
        // stays "" until a button loads a level.
        Level.Build("level");
    }

    /// <summary>
    /// Only the release message is sent and no frame runs, so whatever a test asserts straight
    /// after Click happened within OnMouseUp itself.
    /// </summary>
    static void Click(string button) => Level.Find(button).SendMessage("OnMouseUp");

    // What the button's action shows, and the button's script.
    static GameObject Window(string button) => button == "Pause" ? Level.window : Level.loading;

    /// <summary>
    /// The cast to object lets ?? choose between two unrelated component types. The dynamic result
    /// lets callers read either script's texture fields.
    /// </summary>
    static dynamic Script(GameObject button) => (object)button.GetComponent<play_Match>() ?? button.GetComponent<pause>();

    /// <summary>
    /// A pref that was never set reads as -1 and fails the range check. The four teams must lie in
    /// 0..9, be distinct, and leave out the player's team.
    /// </summary>
    static void AssertDraw(int player)
    {
        int[] teams = Enumerable.Range(0, 4).Select(i => PlayerPrefs.GetInt("group_t_" + i, -1)).ToArray();
        Assert.All(teams, team => Assert.InRange(team, 0, 9));
        Assert.Equal(4, teams.Distinct().Count());
        Assert.DoesNotContain(player, teams);
    }

    [Fact]
    public void Launch_goes_from_the_splash_to_the_main_menu()
    {
        // Reset cleared buildLevel, so this test wires it up again itself so that the loads really
        // build levels.
        PlayerLoop.buildLevel = Level.Build;
        Application.LoadLevel("splash");
        // The first frame only builds the splash. Its script runs on the second frame, and by the
        // end of that frame the main menu has loaded.
        Level.Run(0.1f);
        Assert.Equal("splash", Application.loadedLevelName);
        Level.Run(0.1f);
        Assert.Equal("mainmenu", Application.loadedLevelName);
    }

    [Theory]
    [InlineData("Play_quick_match", "Football_Match 2", 1, "True")]
    [InlineData("Play_Tmatch", "select stadium", 2, "False")]
    [InlineData("Play_Qmatch", "Football_Match 2", 0, "True")]
    public void A_match_starts_behind_the_loading_window(string button, string level, int tournament, string halfTime)
    {
        // These prefs are preset so each row shows which ones the button overwrites. For example,
        // Play_Tmatch must leave is_tournament at 2 and isHalfTime at "False".
        PlayerPrefs.SetInt("is_tournament", 1);
        PlayerPrefs.SetString("isHalfTime", "True");
        Click(button);
        Level.Run(0.1f);
        Assert.True(Level.loading.active);
        Assert.Equal(1, PlayerPrefs.GetInt("is_match_start"));
        Assert.Equal(level, Application.loadedLevelName);
        Assert.Equal(tournament, PlayerPrefs.GetInt("is_tournament"));
        Assert.Equal(halfTime, PlayerPrefs.GetString("isHalfTime"));
    }

    [Theory]
    [InlineData(Statuss.Play_quick_match, true)]
    [InlineData(Statuss.Back, false)]
    public void Escape_quits_where_the_quick_match_button_is(Statuss btn, bool quits)
    {
        // The escape check depends on the script's btn value, not on the button's name, so an
        // existing button is relabelled.
        Level.Find("Play_quick_match").GetComponent<play_Match>().btn = btn;
        Input.keysDown.Add(KeyCode.Escape);
        Level.Run(0.1f);
        Assert.Equal(quits, Application.hasQuit);
    }

    [Fact]
    public void A_tournament_is_drawn_after_one_second()
    {
        PlayerPrefs.SetInt("flag_player_no", 3);
        PlayerPrefs.SetInt("tounament_status", 1);
        Click("Play_Status");
        // These changes are checked before any frame has run, so they must happen on the click
        // itself.
        Assert.False(Level.player.active);
        Assert.True(Level.loading.active);
        // Nine frames take 0.9 s off the one-second wait. The remainder is still above the
        // coroutine's 0.0001 tolerance, so neither the draw nor the load has happened yet.
        Level.Run(0.9f);
        Assert.Equal("", Application.loadedLevelName);
        Assert.Equal(-1, PlayerPrefs.GetInt("group_t_0", -1));
        Level.Run(0.1f);
        AssertDraw(3);
        Assert.Equal(1, PlayerPrefs.GetInt("is_tounament_team_set"));
        Assert.Equal(0, PlayerPrefs.GetInt("tounament_status"));
        Assert.Equal("tounament_2", Application.loadedLevelName);
    }

    [Fact]
    public void The_draw_never_gives_the_players_team_nor_a_team_twice()
    {
        // Calling set_tounament directly skips the one-second delay. The 200 random draws cycle
        // the player's team through 0..9 twenty times.
        for (int draw = 0; draw < 200; draw++)
        {
            PlayerPrefs.SetInt("flag_player_no", draw % 10);
            Level.Find("Play_Status").GetComponent<play_Match>().set_tounament();
            AssertDraw(draw % 10);
        }
    }

    [Theory]
    [InlineData("Back", "mainmenu", true, 1)]
    [InlineData("New_tounament", "tounament_1", false, 0)]
    public void Tournament_menus_leave_after_one_second(string button, string level, bool loading, int tournament)
    {
        // Both prefs start at 1, so the rows show which button sets them back to 0.
        PlayerPrefs.SetInt("is_tounament_team_set", 1);
        PlayerPrefs.SetInt("tounament_status", 1);
        Click(button);
        Level.Run(0.9f);
        Assert.False(Level.loading.active);
        Assert.Equal("", Application.loadedLevelName);
        Level.Run(0.1f);
        Assert.Equal(loading, Level.loading.active);
        Assert.Equal(level, Application.loadedLevelName);
        Assert.Equal(tournament, PlayerPrefs.GetInt("is_tounament_team_set"));
        Assert.Equal(tournament, PlayerPrefs.GetInt("tounament_status"));
    }

    [Theory]
    [InlineData(0, true)]
    [InlineData(1, false)]
    public void Pause_stops_time_unless_the_game_is_over_and_resume_restarts_it(int gameOver, bool paused)
    {
        PlayerPrefs.SetInt("is_game_over", gameOver);
        Click("Pause");
        Assert.Equal(paused, Level.window.active);
        Assert.Equal(paused ? 0 : 1, Time.timeScale);
        Click("Resume");
        Assert.False(Level.window.active);
        Assert.Equal(1, Time.timeScale);
    }

    [Theory]
    [InlineData("Mainmenu", 0, "mainmenu", 1, 1, "x")]
    [InlineData("Next", 0, "tounament_2", 1, 1, "x")]
    [InlineData("Next_half", 0, "Football_Match 2", 0, 0, "True")]
    [InlineData("Replay", 1, "Football_Match 2", 1, 1, "False")]
    [InlineData("Replay", 0, "tounament_1", 1, 1, "x")]
    public void The_match_menu_restarts_time_and_leaves_after_one_second(string button, int quickMatch, string level, int matchStart, int gameOver, string halfTime)
    {
        // Coroutines advance by seconds times timeScale, so the one-second wait below only
        // progresses because the click puts timeScale back to 1.
        Time.timeScale = 0;
        PlayerPrefs.SetInt("is_Quickmatch", quickMatch);
        // The sentinel values 2 and "x" show which prefs each button writes. An "x" expected in a
        // row means that button left isHalfTime alone.
        PlayerPrefs.SetInt("is_match_start", 2);
        PlayerPrefs.SetInt("is_game_over", 1);
        PlayerPrefs.SetString("isHalfTime", "x");
        Click(button);
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(button == "Mainmenu", Level.ads.bannerHidden && Level.ads.wallShown);
        Level.Run(0.9f);
        Assert.Equal("", Application.loadedLevelName);
        Level.Run(0.1f);
        Assert.Equal(level, Application.loadedLevelName);
        Assert.Equal(matchStart, PlayerPrefs.GetInt("is_match_start"));
        Assert.Equal(gameOver, PlayerPrefs.GetInt("is_game_over"));
        Assert.Equal(halfTime, PlayerPrefs.GetString("isHalfTime"));
    }

    [Theory]
    [InlineData("Play_quick_match", 1, false)]
    [InlineData("Play_quick_match", 0, false)]
    [InlineData("Pause", 1, false)]
    [InlineData("Pause", 0, false)]
    [InlineData("Play_quick_match", 1, true)]
    [InlineData("Pause", 1, true)]
    public void The_pointer_lights_a_button_sounds_if_sound_is_on_and_clicks_but_not_on_Android(string name, int sound, bool android)
    {
        // The constructor's Reset puts the platform back to LinuxPlayer, so only this row runs as
        // Android.
        if (android) Application.platform = RuntimePlatform.Android;
        PlayerPrefs.SetInt("sound", sound);
        GameObject button = Level.Find(name);
        GUITexture texture = button.GetComponent<GUITexture>();
        button.SendMessage("OnMouseEnter");
        // Button never sets GUITexture.texture, so on Android, where the pointer is ignored, it
        // stays null.
        Assert.Same(android ? null : Script(button).selectr_texture, texture.texture);
        Assert.Equal(android ? 0 : sound, Level.sound.timesPlayed);
        button.SendMessage("OnMouseExit");
        Assert.Same(android ? null : Script(button).normal_texture, texture.texture);
        button.SendMessage("OnMouseUp");
        Assert.Equal(!android, Window(name).active);
    }

    [Theory]
    [InlineData("Play_quick_match")]
    [InlineData("Pause")]
    public void A_touch_acts_only_when_it_ends_on_the_button(string name)
    {
        PlayerPrefs.SetInt("sound", 1);
        GameObject button = Level.Find(name);
        GUITexture texture = button.GetComponent<GUITexture>();
        // This point is one pixel inside the button's lower-left corner, so it lies within its
        // rect and no other.
        Vector2 on = new(texture.pixelInset.x + 1, texture.pixelInset.y + 1);
        Level.Touch(TouchPhase.Began, on);
        Assert.Same(Script(button).selectr_texture, texture.texture);
        Assert.Equal(1, Level.sound.timesPlayed);
        // All button rects have x and y of at least 0, so (-1, -1) hits none of them. Ending there
        // only deselects the button.
        Level.Touch(TouchPhase.Ended, new(-1, -1));
        Assert.Same(Script(button).normal_texture, texture.texture);
        Assert.False(Window(name).active);
        Level.Touch(TouchPhase.Ended, on);
        Assert.True(Window(name).active);
        // Only the touch that began played a sound; the touch that ended on the button added none.
        Assert.Equal(1, Level.sound.timesPlayed);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void The_effect_is_destroyed_a_second_after_it_wakes(bool detachChildren)
    {
        // This is set before the first frame, because the effect's Awake runs on the first frame
        // of Level.Run.
        Level.effect.GetComponent<TimedObjectDestructor>().detachChildren = detachChildren;
        // Ten frames: the test expects the effect to outlive these and to be gone after the
        // eleventh.
        Level.Run(1);
        Assert.Contains(Level.effect, PlayerLoop.objects);
        Level.Run(0.1f);
        Assert.DoesNotContain(Level.effect, PlayerLoop.objects);
        // When children are not detached, DestroyObject removes the child together with its
        // parent.
        Assert.Equal(detachChildren, PlayerLoop.objects.Contains(Level.child));
    }
}
