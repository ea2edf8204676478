// One short test a job of the game, run through the example's scenes and commands, with the
// rules each job rests on. The game's statics live for the whole run, so the tests run one at a time.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityStandardAssets.Characters.FirstPerson;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class JobTests
{
    // Each test starts in the menu, where the kept popup is made, with no confirm action left over.
    public JobTests() => Run("load 1", "DialogCrl.Onclick_clear");

    static string Output(Action action)
    {
        // The old writer is put back in finally, so a failing action does not leave the console
        // captured for later tests.
        var console = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        try { action(); }
        finally { Console.SetOut(console); }
        return output.ToString();
    }

    /// <summary>
    /// A "load N" command goes through Game.Load and anything else through Game.Do. Do prints
    /// errors instead of throwing, so a failed command shows up in the returned text, not as an
    /// exception.
    /// </summary>
    static string Run(params string[] commands) => Output(() =>
    {
        foreach (var command in commands)
            if (command.StartsWith("load ")) Game.Load(int.Parse(command.Substring(5)));
            else Game.Do(command);
    });

    /// <summary>
    /// Counts how often Application.quitting is raised during one command. The handler is removed
    /// afterwards, so no later test leaves a stale counter behind.
    /// </summary>
    static int Quits(string command)
    {
        int quits = 0;
        Action quit = () => quits++;
        Application.quitting += quit;
        Run(command);
        Application.quitting -= quit;
        return quits;
    }

    /// <summary>
    /// Finds only components on objects active in hierarchy, like the host's commands.
    /// </summary>
    static T Find<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectOfType<T>();
    static string Scene => SceneManager.GetActiveScene().name;
    static string Message => Find<DialogCrl>().MessageImg.sprite.name;
    /// <summary>
    /// The order is high, medium, low, matching quality levels 5, 3 and 0 below.
    /// </summary>
    static bool[] Markers(MainMenu menu) => new[] { menu.highquality.activeSelf, menu.Mediumquality.activeSelf, menu.lowquality.activeSelf };

    /// <summary>
    /// Sound on means the audio component is enabled, the On marker shown and Off hidden. Sound off
    /// is the reverse.
    /// </summary>
    static void AssertSound(MainMenu menu, bool on)
    {
        Assert.Equal(on, menu.audiosource.GetComponent<AudioSource>().enabled);
        Assert.Equal(on, menu.on.activeSelf);
        Assert.Equal(!on, menu.off.activeSelf);
    }

    [Fact]
    public void Splash_turns_the_spinner_and_loads_the_menu_after_4_seconds()
    {
        // load 0 runs one frame and wait 3.9 runs 250 more: 251/64 ≈ 3.92 s, just under 4. wait
        // 0.1 then adds 7 frames, reaching 258/64 ≈ 4.03 s.
        Run("load 0", "wait 3.9");
        Assert.Equal("Splash", Scene);
        Assert.True(Find<Timer>()._image.transform.rotation.eulerAngles.z > 300);
        Run("wait 0.1");
        Assert.Equal("MainMenu", Scene);
    }

    [Fact]
    public void Menu_applies_saved_sound_and_quality()
    {
        // Each pair is a saved Sound and qualitylvl. For example, (0, 3) must give sound off,
        // quality level 3 and only Medium shown.
        foreach (var (sound, quality) in new[] { (1, 5), (0, 3), (0, 0) })
        {
            PlayerPrefs.SetInt("Sound", sound);
            PlayerPrefs.SetInt("qualitylvl", quality);
            Run("load 1");
            AssertSound(Find<MainMenu>(), sound == 1);
            Assert.Equal(quality, QualitySettings.GetQualityLevel());
            Assert.Equal(new[] { quality == 5, quality == 3, quality == 0 }, Markers(Find<MainMenu>()));
        }
    }

    [Fact]
    public void Privacy_dialog_shows_until_agreed_and_decline_quits()
    {
        PlayerPrefs.SetInt("PrivacyCheck", 0);
        // Starting with Sound at 0 shows that agreeing turns sound on and stores it.
        PlayerPrefs.SetInt("Sound", 0);
        Run("load 1");
        var menu = Find<MainMenu>();
        Assert.True(menu.PrivacyDialogue.activeSelf);
        Run("MainMenu.AgreeButton");
        AssertSound(menu, true);
        Assert.Equal(1, PlayerPrefs.GetInt("Sound"));
        Assert.Equal(1, PlayerPrefs.GetInt("PrivacyCheck"));
        Assert.False(menu.PrivacyDialogue.activeSelf);
        // Once agreed, a freshly loaded menu keeps the dialog hidden.
        Run("load 1");
        Assert.False(Find<MainMenu>().PrivacyDialogue.activeSelf);
        Assert.Equal(1, Quits("MainMenu.Decline"));
    }

    [Fact]
    public void Settings_store_quality_and_sound()
    {
        var menu = Find<MainMenu>();
        Run("MainMenu.onOption");
        Assert.True(menu.SettingDialouge.activeSelf);
        foreach (var (button, level) in new[] { ("OnHighQuality", 5), ("OnMediumQuality", 3), ("OnLowQuality", 0) })
        {
            Run("MainMenu." + button);
            Assert.Equal(level, QualitySettings.GetQualityLevel());
            Assert.Equal(level, PlayerPrefs.GetInt("qualitylvl"));
            Assert.Equal(new[] { level == 5, level == 3, level == 0 }, Markers(menu));
        }
        foreach (var (button, sound) in new[] { ("Soundoff", 0), ("SoundOn", 1) })
        {
            Run("MainMenu." + button);
            Assert.Equal(sound, PlayerPrefs.GetInt("Sound"));
            AssertSound(menu, sound == 1);
        }
        Run("MainMenu.OptionDialougeHide");
        Assert.False(menu.SettingDialouge.activeSelf);
    }

    [Fact]
    public void Menu_links_open_the_store_play_and_exit()
    {
        const string store = "OpenURL https://play.google.com/store/apps/developer?id=";
        // OpenURL prints the link, so the output text is what gets checked.
        Assert.Contains(store, Run("MainMenu.onRateus"));
        Assert.Contains(store, Run("MainMenu.onMoreApp"));
        Assert.Equal(1, Quits("MainMenu.Exit"));
        Run("MainMenu.onPlay", "wait 0.1");
        Assert.Equal("LevelSelection", Scene);
    }

    [Fact]
    public void Level_screen_opens_levels_up_to_UnlockLevels_cut_to_1_to_4()
    {
        PlayerPrefs.SetInt("Sound", 0);
        // Each pair is a stored UnlockLevels and what the screen corrects it to: 2 stays, 0 rises
        // to 1 and 7 is cut to 4. Levels above that keep their lock, so 2 open leaves Level3 and
        // Level4 locked.
        foreach (var (stored, open) in new[] { (2, 2), (0, 1), (7, 4) })
        {
            PlayerPrefs.SetInt("UnlockLevels", stored);
            Run("load 2");
            Assert.Equal(open, PlayerPrefs.GetInt("UnlockLevels"));
            var locks = Find<LevelSelection>().Level.Select(level => level.transform.GetChild(0).gameObject.activeSelf);
            Assert.Equal(Enumerable.Range(1, 4).Select(n => n > open), locks);
        }
        var select = Find<LevelSelection>();
        // The Sound 0 set above leaves the screen's audio disabled.
        Assert.False(select.audiosource.GetComponent<AudioSource>().enabled);
        Run("LevelSelection.onBack");
        // Loading shows at once, and the menu arrives within the next 7 frames.
        Assert.True(select.Loading.activeSelf);
        Run("wait 0.1");
        Assert.Equal("MainMenu", Scene);
    }

    [Fact]
    public void Choosing_a_locked_level_warns_and_an_open_one_loads_on_confirm()
    {
        PlayerPrefs.SetInt("UnlockLevels", 1);
        PlayerPrefs.SetInt("LevelNo", 0);
        // With only level 1 open, choosing level 2 shows Message3, and confirming changes neither
        // LevelNo nor the scene.
        Run("load 2", "LevelSelection.OnLevelSelect 2");
        Assert.Equal("Message3", Message);
        Run("DialogCrl.Onclick_Confirm", "wait 0.1");
        Assert.Equal(0, PlayerPrefs.GetInt("LevelNo"));
        Assert.Equal("LevelSelection", Scene);
        Run("LevelSelection.OnLevelSelect 1");
        Assert.Equal("Message0", Message);
        // An open level stores LevelNo as soon as it is selected, before the confirm that loads
        // GamePlay.
        Assert.Equal(1, PlayerPrefs.GetInt("LevelNo"));
        Run("DialogCrl.Onclick_Confirm");
        Assert.True(Find<LevelSelection>().Loading.activeSelf);
        Run("wait 0.1");
        Assert.Equal("GamePlay", Scene);
    }

    [Fact]
    public void Popup_survives_loads_and_runs_confirm_actions_once()
    {
        var popup = Find<DialogCrl>();
        Run("load 2");
        Assert.Same(popup, Find<DialogCrl>());
        int runs = 0;
        DialogCrl.OnConfirm += () => runs++;
        // dialog(2) shows Message2 and writes the ad call through CallStatic.
        Assert.Contains("TableScreenAd 0", Output(() => DialogCrl.dialog(2)));
        Assert.True(popup.Dialog.activeSelf);
        Assert.Equal("Message2", Message);
        // The second confirm does not run the action again.
        Run("DialogCrl.Onclick_Confirm", "DialogCrl.Onclick_Confirm");
        Assert.Equal(1, runs);
        Assert.False(popup.Dialog.activeSelf);
        DialogCrl.OnConfirm += () => runs++;
        DialogCrl.dialog(0);
        // Onclick_clear drops the pending action, so the next confirm runs nothing but still hides
        // the dialog.
        Run("DialogCrl.Onclick_clear", "DialogCrl.Onclick_Confirm");
        Assert.Equal(1, runs);
        Assert.False(popup.Dialog.activeSelf);
        Assert.Contains("PlayAd hideBanner", Run("DialogCrl.showIns"));
    }

    [Fact]
    public void Menu_loaded_again_keeps_one_working_popup()
    {
        var popup = Find<DialogCrl>();
        Run("load 2", "load 1");
        Assert.Single(Engine.Roots, root => root.name == "Popup");
        Assert.Same(popup, Find<DialogCrl>());
        DialogCrl.dialog(1);
        Assert.True(popup.Dialog.activeSelf);
    }

    [Fact]
    public void Each_level_shows_its_objective_then_hands_over_after_its_cutscene()
    {
        PlayerPrefs.SetInt("Sound", 0);
        PlayerPrefs.SetInt("qualitylvl", 3);
        // Cutscene lengths in seconds for levels 1 to 4.
        var delays = new[] { 10f, 8, 5, 8 };
        for (int n = 1; n <= 4; n++)
        {
            PlayerPrefs.SetInt("LevelNo", n);
            Assert.Contains("PlayAd hideBanner", Run("load 3", "wait 20"));
            var manager = Find<GameManager>();
            // Level 1's cutscene is CutSceneCam[0]; the others use the Cutscene built as child 0
            // of their level.
            var cutscene = n == 1 ? manager.CutSceneCam[0] : manager.Levels[n - 1].transform.GetChild(0).gameObject;
            Assert.Equal(0, Time.timeScale);
            Assert.True(manager.Objective.transform.GetChild(n - 1).gameObject.activeInHierarchy);
            Assert.True(manager.Levels[n - 1].activeSelf && cutscene.activeSelf && !manager.Player.activeSelf);
            // Waiting 0.1 s short of the delay keeps the cutscene on. For level 1, 9.9 s is 634
            // frames, or 9.906 s, and the next 0.2 s adds 13 frames to reach 10.109 s, past 10.
            Run("GameManager._ObjectiveOK", $"wait {delays[n - 1] - 0.1f}");
            Assert.False(manager.Objective.activeSelf);
            Assert.True(cutscene.activeSelf);
            Run("wait 0.2");
            Assert.False(cutscene.activeSelf);
            Assert.True(manager.Player.activeSelf && manager.controlls.activeSelf && manager.Plusmark.activeSelf);
            Assert.Equal(manager.Level_start_point[n - 1].transform.position, manager.Player.transform.position);
            Assert.False(manager.audiosource[0].GetComponent<AudioSource>().enabled);
            Assert.Equal(3, QualitySettings.GetQualityLevel());
        }
        // LevelNo 5 is past the four levels. Time is set to 0 first, so the assertion shows the
        // manager puts it back to 1 and shows no level.
        PlayerPrefs.SetInt("LevelNo", 5);
        Time.timeScale = 0;
        Run("load 3");
        Assert.Equal(1, Time.timeScale);
        Assert.DoesNotContain(Find<GameManager>().Levels, level => level.activeSelf);
    }

    [Fact]
    public void Pause_stops_time_on_the_next_frame_unless_resumed_first()
    {
        PlayerPrefs.SetInt("LevelNo", 0);
        Run("load 3");
        var manager = Find<GameManager>();
        // Pause prints its ad call and shows the dialog at once, but time runs on until the next
        // frame. wait 0.01 is exactly one frame.
        Assert.Contains("TableScreenAd pause", Run("GameManager.Pause"));
        Assert.True(manager.Pause_Dialouge_Box.activeSelf);
        Assert.Equal(1, Time.timeScale);
        Run("wait 0.01");
        Assert.Equal(0, Time.timeScale);
        Run("GameManager.Resume");
        Assert.False(manager.Pause_Dialouge_Box.activeSelf);
        Assert.Equal(1, Time.timeScale);
        // Resuming before that frame keeps timeScale at 1.
        Run("GameManager.Pause", "GameManager.Resume", "wait 0.1");
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void Restart_and_main_menu_ask_then_reload()
    {
        PlayerPrefs.SetInt("LevelNo", 2);
        Run("load 3", "GameManager.Restart");
        // Kept from before the confirm, to show that the reload makes a new GameManager and that
        // instance follows it.
        var old = GameManager.instance;
        Assert.Equal("Message2", Message);
        Run("DialogCrl.Onclick_Confirm");
        Assert.Equal(1, Time.timeScale);
        Run("wait 0.1");
        var current = Find<GameManager>();
        Assert.NotSame(old, current);
        Assert.Same(current, GameManager.instance);
        Assert.True(current.Levels[1].activeSelf);
        Run("GameManager.MainMenu");
        Assert.Equal("Message1", Message);
        Run("DialogCrl.Onclick_Confirm", "wait 0.1");
        Assert.Equal("MainMenu", Scene);
    }

    [Fact]
    public void Completing_a_level_unlocks_the_next_and_Next_moves_on()
    {
        PlayerPrefs.SetInt("UnlockLevels", 2);
        PlayerPrefs.SetInt("LevelNo", 3);
        // Completing level 3 sets UnlockLevels to 4, one above the level rather than one above the
        // stored 2.
        Run("load 3", "GameManager._ObjectiveOK", "GameManager.onComplete");
        Assert.Equal(4, PlayerPrefs.GetInt("UnlockLevels"));
        Assert.Equal(0, Time.timeScale);
        Assert.True(Find<GameManager>().Level_Complete_Dialogbox.activeSelf);
        Run("GameManager.Next", "wait 0.1");
        Assert.Equal(4, PlayerPrefs.GetInt("LevelNo"));
        Assert.Equal("GamePlay", Scene);
        // levelcomoletedilaouge shows the same dialog and stops time. Next from level 4 goes back
        // to the level screen.
        Run("GameManager._ObjectiveOK", "GameManager.levelcomoletedilaouge");
        Assert.True(Find<GameManager>().Level_Complete_Dialogbox.activeSelf);
        Assert.Equal(0, Time.timeScale);
        Run("GameManager.Next", "wait 0.1");
        Assert.Equal("LevelSelection", Scene);
        PlayerPrefs.SetInt("LevelNo", 1);
        // Completing level 1 leaves UnlockLevels at 4, so it is never lowered.
        Run("load 3", "GameManager.onComplete");
        Assert.Equal(4, PlayerPrefs.GetInt("UnlockLevels"));
    }

    [Fact]
    public void Level_fail_shows_its_dialog_and_stops_time_only_when_there_is_one()
    {
        PlayerPrefs.SetInt("LevelNo", 0);
        Run("load 3");
        var manager = Find<GameManager>();
        var dialog = manager.Level_Fail;
        manager.Level_Fail = null;
        // With no fail dialog, LevelFail prints nothing at all: no ad call and no error from Do.
        // Time also keeps running.
        Assert.Equal("", Run("GameManager.LevelFail"));
        Assert.Equal(1, Time.timeScale);
        manager.Level_Fail = dialog;
        Assert.Contains("TableScreenAd fail", Run("GameManager.LevelFail"));
        Assert.True(dialog.activeSelf);
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void GameManager_instance_is_the_scenes_or_a_new_one()
    {
        PlayerPrefs.SetInt("LevelNo", 0);
        Run("load 3");
        Assert.Same(Find<GameManager>(), GameManager.instance);
        Run("load 1");
        GameManager made = null;
        // The menu scene builds no GameManager, so instance makes one named GameManager and gives
        // the same one on the next read.
        Output(() => made = GameManager.instance);
        Assert.Equal("GameManager", made.gameObject.name);
        Assert.Same(made, GameManager.instance);
    }

    [Fact]
    public void Touch_controls_move_and_turn_the_player()
    {
        PlayerPrefs.SetInt("LevelNo", 3);
        // Level 3's cutscene lasts 5 s, so after 5.1 s the player has control.
        Run("load 3", "GameManager._ObjectiveOK", "wait 5.1");
        var player = Find<MyScript>();
        var start = player.transform.position;
        // The joystick sits at the origin, so a pointer at (0, 50) with radius 50 is a full push
        // forward. 64 frames of that move the player 1 along z.
        Run("FixedJoystick.OnPointerDown 0 50", "FixedJoystick.OnDrag 0 50", "wait 1", "FixedJoystick.OnPointerUp 0 0");
        Assert.Equal(start.z + 1, player.transform.position.z, 3);
        // One frame turns the player by the 90 the finger moved. Later frames see no movement, so
        // the turn stops and LookAxis returns to zero.
        Run("FixedTouchField.OnPointerDown 0 0", "FixedTouchField.OnDrag 90 0", "wait 0.01");
        Assert.Equal(90, player.transform.rotation.eulerAngles.y);
        Run("wait 0.1");
        Assert.Equal(90, player.transform.rotation.eulerAngles.y);
        Assert.Equal(Vector2.zero, player.GetComponent<RigidbodyFirstPersonController>().mouseLook.LookAxis);

        var stick = player.Joysticks;
        // A drag to (300, 400) is (6, 8) radii from the centre. All axes clamps it to (0.6, 0.8),
        // Horizontal keeps (6, 0) and clamps it to (1, 0), and Vertical gives (0, 1).
        foreach (var (mode, expected) in new[] { (JoystickMode.AllAxis, new Vector2(0.6f, 0.8f)), (JoystickMode.Horizontal, new Vector2(1, 0)), (JoystickMode.Vertical, new Vector2(0, 1)) })
        {
            stick.joystickMode = mode;
            stick.OnDrag(new PointerEventData { position = new Vector2(300, 400) });
            Assert.Equal(expected.x, stick.inputVector.x, 3);
            Assert.Equal(expected.y, stick.inputVector.y, 3);
        }
        stick.OnPointerUp(new PointerEventData());
        Assert.Equal(Vector2.zero, stick.inputVector);
    }
}
