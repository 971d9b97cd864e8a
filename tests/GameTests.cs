/*
 * End-to-end tests that start the built example as its own dotnet process, write every command to
 * its input in one go and read back what it prints. Lines beginning with ♪ are sounds and go to
 * the heard field. All other lines are status lines, and the tests read s[n] as the state after
 * the nth command. The At and Objects helpers pull numbers and object tuples out of those lines.
 * Flying builds the command prefix that puts the car in the air and unlocked.
 */
using System.Diagnostics;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// Each test starts the example, types its commands and reads the status lines that come back.
/// </summary>
public class GameTests
{
    /// <summary>
    /// Set as a side effect of each Run, so it is only meaningful after Run returns.
    /// </summary>
    string[] heard;

    // Returns the status lines (the first is the start's); what the speaker played goes to heard.
    string[] Run(params string[] commands)
    {
        // The working directory is the test output folder, so a save.txt that the example writes
        // in its working directory lands where the save test reads it.
        var start = new ProcessStartInfo("dotnet", "Example.dll") { RedirectStandardInput = true, RedirectStandardOutput = true, WorkingDirectory = AppContext.BaseDirectory };
        using var game = Process.Start(start);
        game.StandardInput.Write(string.Join("\n", commands) + "\n");
        // Closing input marks the end of the commands, so the example can finish and ReadToEnd can
        // return.
        game.StandardInput.Close();
        // Blank lines, including the one after a final newline, are dropped so that indexes count
        // only real lines.
        var lines = game.StandardOutput.ReadToEnd().Split('\n', StringSplitOptions.RemoveEmptyEntries);
        heard = lines.Where(l => l.StartsWith('♪')).ToArray();
        return lines.Where(l => !l.StartsWith('♪')).ToArray();
    }

    /// <summary>
    /// Returns the comma-separated numbers that follow the key and a space, so "car -5,-1.4" gives
    /// [-5, -1.4]. If the key is absent, the empty group splits to one empty string and float.Parse
    /// throws.
    /// </summary>
    static float[] At(string line, string key) =>
        Regex.Match(line, Regex.Escape(key) + @" (-?[\d.]+(,-?[\d.]+)*)").Groups[1].Value.Split(',').Select(float.Parse).ToArray();

    /// <summary>
    /// Each match has the form name#id(x,y layer), so "enemy#7(3.5,-2 UpRoad)" gives (7, 3.5, -2,
    /// "UpRoad"). The layer may be empty, and name is used as a raw regex, so the default matches
    /// any word.
    /// </summary>
    static (int id, float x, float y, string layer)[] Objects(string line, string name = @"\w+") =>
        Regex.Matches(line, name + @"#(\d+)\((-?[\d.]+),(-?[\d.]+) (\w*)\)")
            .Select(m => (int.Parse(m.Groups[1].Value), float.Parse(m.Groups[2].Value), float.Parse(m.Groups[3].Value), m.Groups[4].Value)).ToArray();

    /// <summary>
    /// By the quilt test, 20 quilts lift the car but leave it locked, and CloseLock then unlocks
    /// it. The two commands take s[1] and s[2].
    /// </summary>
    static string[] Flying(params string[] then) => ["call Car ChangeQuiltNum 20", "call Car CloseLock", .. then];

    [Fact]
    public void Road_lanes_by_keys_and_buttons_ease_in_take_the_lane_layer_and_roll_the_wheels()
    {
        // s[2] follows the first 60 frames, and s[5] follows two Down clicks and another 60
        // frames. The 0.02 tolerance on y (-1 up, -4 down) means the easing has nearly settled
        // after 60 frames.
        var s = Run("key W", "frames 60", "click btn_Down", "click btn_Down", "frames 60");
        Assert.Contains("lane Up Player1", s[2]);
        Assert.Equal(-1, At(s[2], "car")[1], 0.02);
        Assert.Contains("lane Down Player3", s[5]);
        Assert.Equal(-4, At(s[5], "car")[1], 0.02);
        Assert.True(At(s[5], "wheel")[0] < At(s[2], "wheel")[0]);
    }

    [Fact]
    public void Lanes_end_at_the_top_and_bottom()
    {
        // The second W still reads Up in s[2], and the third S still reads Down in s[5].
        var s = Run("key W", "key W", "key S", "key S", "key S");
        Assert.Contains("lane Up", s[2]);
        Assert.Contains("lane Down", s[5]);
    }

    [Fact]
    public void Background_scrolls_and_wraps()
    {
        var s = Run("frames 100", "frames 320");
        Assert.Equal(-5.05, At(s[1], "bk")[0], 0.01);
        // Rounding to two places lets the arrays compare exactly. After wrapping, the line carries
        // exactly two numbers after bk.
        Assert.Equal(new[] { 18.95, -1.05 }, At(s[2], "bk").Select(x => Math.Round(x, 2)));
    }

    [Fact]
    public void Road_items_come_one_or_two_to_a_lane_move_and_leave_and_sink_while_flying()
    {
        // Six hundred single frames give a status line per frame to check each wave. The slice
        // s[..^3] leaves out the lines after ChangeQuiltNum, frames 50 and frames 150.
        var s = Run([.. Enumerable.Repeat("frames 1", 600), "call Car ChangeQuiltNum 20", "frames 50", "frames 150"]);
        var layers = new Dictionary<float, string> { [-1] = "UpRoad", [-2.5f] = "MiddleRoad", [-4] = "LowRoad" };
        foreach (var line in s[..^3])
        {
            var wave = Objects(line).Where(o => o.x == 12).ToArray();
            Assert.InRange(wave.Length, 0, 2);
            Assert.Equal(wave.Length, wave.DistinctBy(o => o.y).Count());
            // The dictionary lookup throws for any y that is not one of the three lane heights, so
            // objects between lanes also fail.
            Assert.All(Objects(line), o => Assert.Equal(layers[o.y], o.layer));
            Assert.All(Objects(line), o => Assert.True(o.x >= -17));
        }
        Assert.Contains(s, line => Objects(line).Any(o => o.x < -16));
        Assert.All(Objects(s[^2]), o => Assert.True(o.y < -5));
        Assert.Empty(Objects(s[^1]));
    }

    [Fact]
    public void Quilts_floor_at_zero_and_at_the_target_lift_the_car_locked_until_CloseLock()
    {
        // s[1] shows -5 floored at 0. s[3] shows AddForce itself raised 5 to 15. The trailing
        // space in "quilt 0 " keeps a longer number from matching.
        var s = Run("call Car ChangeQuiltNum -5", "call Car ChangeQuiltNum 5", "call Car AddForce", "call Car ChangeQuiltNum 10", "frames 20", "call Car CloseLock");
        Assert.Contains("quilt 0 ", s[1]);
        Assert.Contains("quilt 15 cake 0 fly False", s[3]);
        Assert.Contains("quilt 20 cake 0 fly True space False lock True", s[4]);
        Assert.Contains("Joystick 0.00,0.00", s[4]);
        Assert.Contains("lock True", s[5]);
        Assert.Contains("lock False", s[6]);
    }

    [Fact]
    public void Flight_follows_the_joystick_only_while_held()
    {
        // Dragging 60 px above the press point gives full deflection (0,1). s[6] is after release,
        // and s[7] is 10 frames later with the car unmoved.
        var s = Run(Flying("down Joystick 100 100", "drag Joystick 100 160", "frames 10", "up Joystick", "frames 10"));
        Assert.Contains("Joystick 0.00,1.00 at 100.00,100.00", s[5]);
        Assert.Equal(new[] { -5, -1.4f }, At(s[5], "car"));
        Assert.Equal(At(s[6], "car"), At(s[7], "car"));
    }

    [Fact]
    public void Shots_fly_right_only_in_the_sky_with_a_cooldown_and_take_down_an_enemy()
    {
        // s[1] is a shot on the road. s[5] is the click, and s[6] is the K straight after it,
        // still inside the cooldown. s[7] is 15 frames on. s[8] is a second shot now allowed. s[9]
        // is the hit, which removes one bullet and the enemy.
        var s = Run(["key K", .. Flying("frames 160", "click btn_Shot", "key K", "frames 15", "key K", "hit Bullet_Player enemy")]);
        Assert.Empty(Objects(s[1], "Bullet_Player"));
        Assert.Equal(-2, Objects(s[5], "Bullet_Player").Single().y);
        Assert.Single(Objects(s[6], "Bullet_Player"));
        Assert.True(Objects(s[7], "Bullet_Player")[0].x > -3);
        Assert.Equal(2, Objects(s[8], "Bullet_Player").Length);
        Assert.Single(Objects(s[9], "Bullet_Player"));
        Assert.DoesNotContain(Objects(s[9], "enemy"), o => o.id == Objects(s[8], "enemy")[0].id);
        Assert.Single(Objects(s[9], "explosion"));
        Assert.Single(Objects(s[9], "flash"));
    }

    [Fact]
    public void Enemies_come_only_unlocked_fire_leave_past_x_minus_17_and_ramming_scores_and_hurts()
    {
        // s[2] shows no enemies after 200 locked frames. s[4] comes after 250 unlocked frames.
        // s[5] is the ram. The seventy 10-frame steps give enemies time to cross the left edge.
        var s = Run(["call Car ChangeQuiltNum 20", "frames 200", "call Car CloseLock", "frames 250", "hit enemy Car", .. Enumerable.Repeat("frames 10", 70)]);
        Assert.Empty(Objects(s[2], "enemy"));
        Assert.NotEmpty(Objects(s[4], "enemy"));
        Assert.NotEmpty(Objects(s[4], "Bullet_Enemy"));
        Assert.Contains("HP 2 ", s[5]);
        Assert.Contains("score 50 ", s[5]);
        Assert.Single(Objects(s[5], "explosion"));
        Assert.All(s, line => Assert.All(Objects(line, "enemy"), o => Assert.True(o.x >= -17)));
        Assert.Contains(s, line => Objects(line, "enemy").Any(o => o.x < -15));
    }

    [Fact]
    public void Enemy_bullets_fly_left_and_hurt_the_car_with_a_flash()
    {
        var s = Run(Flying("frames 250", "frames 5", "hit Bullet_Enemy Car"));
        var bullet = Objects(s[3], "Bullet_Enemy")[0];
        // Five frames move the bullet 0.8 to the left, which is 0.16 per frame.
        Assert.Equal(bullet.x - 0.8f, Objects(s[4], "Bullet_Enemy").Single(o => o.id == bullet.id).x, 0.01);
        Assert.DoesNotContain(Objects(s[5], "Bullet_Enemy"), o => o.id == bullet.id);
        Assert.Contains("HP 2 ", s[5]);
        Assert.Single(Objects(s[5], "flash"));
    }

    [Fact]
    public void Hurt_costs_a_heart_and_50_and_at_zero_HP_opens_the_result_panel_once()
    {
        // s[1] still reads HP 3 after ChangeHP 5. Each Hurt takes one heart and 50 points, so
        // three hurts give hearts 0 and -150 on the panel. s[5] checks that a fourth Hurt does not
        // add a second WinPanel.
        var s = Run("call Car ChangeHP 5", "call Car Hurt", "call Car Hurt", "call Car Hurt", "call Car Hurt");
        Assert.Contains("HP 3 ", s[1]);
        Assert.Contains("HP 2 ", s[2]);
        Assert.Contains("score -50 ", s[2]);
        Assert.Contains("hearts 2]", s[2]);
        Assert.Contains("hearts 0] | [WinPanel -150 ", s[4]);
        Assert.Single(Regex.Matches(s[5], "WinPanel"));
    }

    [Fact]
    public void No_damage_while_locked()
    {
        var s = Run("call Car ChangeQuiltNum 20", "call Car Hurt");
        // s[2] follows the Hurt, which changes nothing because 20 quilts leave the car locked.
        Assert.Contains("HP 3 ", s[2]);
    }

    [Fact]
    public void GamePanel_shows_quilts_cakes_score_and_hearts()
    {
        var s = Run("call Car ChangeQuiltNum 5", "call Car ChangeCakeNum 3", "call GameManager ChangeScore 120");
        // The panel format is quilts/20, cakes/20, then score, then hearts.
        Assert.Contains("[GamePanel 5/20 3/20 120 hearts 3]", s[3]);
    }

    [Fact]
    public void Cakes_take_the_car_to_space_for_1000_where_enemies_drift_down()
    {
        // s[4] follows reaching 20 cakes, and s[5] is 10 frames later, by which time the tracked
        // enemy has dropped more than 1 in y.
        var s = Run(Flying("frames 160", "call Car ChangeCakeNum 20", "frames 10"));
        Assert.Contains("cake 20 fly True space True lock True", s[4]);
        Assert.Contains("score 1000 ", s[4]);
        var enemy = Objects(s[4], "enemy")[0];
        Assert.True(Objects(s[5], "enemy").Single(o => o.id == enemy.id).y < enemy.y - 1);
    }

    [Fact]
    public void SwitchToRoad_flies_back_to_where_the_car_left_the_road()
    {
        var s = Run(["key W", "frames 60", .. Flying("down Joystick 100 100", "drag Joystick 160 160", "frames 30", "up Joystick", "call Car SwitchToRoad", "frames 100")]);
        Assert.Contains("lock True", s[^2]);
        Assert.Contains("fly False", s[^1]);
        // s[3] is the line right after liftoff. That is the point the car must return to after
        // SwitchToRoad and 100 frames, within 0.1.
        Assert.Equal(At(s[3], "car")[1], At(s[^1], "car")[1], 0.1);
        Assert.Equal(At(s[3], "car")[0], At(s[^1], "car")[0], 0.1);
    }

    [Fact]
    public void Result_panel_pauses_shows_score_and_time_saves_restarts_unpaused_and_quits()
    {
        // Frames count 0.02 s each, so 50 frames show time 1. After the restart the line already
        // reads 0.02, and five more frames make 0.02 + 5 × 0.02 = 0.12. s[4] keeps time 1 because
        // the panel pauses the game.
        var s = Run("frames 50", "call GameManager ChangeScore 70", "call Car GameWin", "frames 10", "click btn_Save", "click btn_Close", "click btn_ReStart", "frames 5", "call Car GameWin", "click btn_Quit");
        Assert.Contains("[WinPanel 70 1]", s[3]);
        Assert.Equal(At(s[3], "time"), At(s[4], "time"));
        Assert.Contains("[SavePanel]", s[5]);
        Assert.Equal("score 70\ntime 1\n", File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "save.txt")));
        Assert.DoesNotContain("SavePanel", s[6]);
        Assert.Contains("score 0 time 0.02", s[7]);
        Assert.DoesNotContain("WinPanel", s[8]);
        Assert.Contains("time 0.12", s[8]);
        Assert.StartsWith("MainScene", s[10]);
    }

    [Fact]
    public void Explosions_and_flashes_return_after_their_time()
    {
        // The flash and explosion survive 6 frames in s[6] and are gone 20 frames later in s[7].
        var s = Run(Flying("frames 250", "hit Bullet_Enemy Car", "hit enemy Car", "frames 6", "frames 20"));
        Assert.Single(Objects(s[6], "flash"));
        Assert.Single(Objects(s[6], "explosion"));
        Assert.Empty(Objects(s[7], "flash"));
        Assert.Empty(Objects(s[7], "explosion"));
    }

    [Fact]
    public void Pooled_objects_are_reused_at_their_new_place()
    {
        var s = Run(Flying("frames 20", "key K", "frames 120", "key K", "frames 5"));
        var first = Objects(s[4], "Bullet_Player").Single();
        Assert.Empty(Objects(s[5], "Bullet_Player"));
        // The whole tuple must be equal, so the second shot reuses the same id at the same start
        // point. Five frames later it has moved 1 to the right.
        Assert.Equal(first, Objects(s[6], "Bullet_Player").Single());
        Assert.Equal(first.x + 1, Objects(s[7], "Bullet_Player").Single().x, 0.01);
    }

    [Fact]
    public void VariableJoystick_drives_the_rigidbody_fixed_then_dynamic()
    {
        // The press at 450,150 with a drag to 200 gives (0,1), and the rigidbody's z velocity
        // becomes 2.2. s[5] shows the velocity kept after release. In Dynamic mode a drag from 100
        // down to 30 moves the centre to 80, keeping the pointer 50 away.
        var s = Run("load JoystickScene", "down VariableJoystick 450 150", "drag VariableJoystick 450 200", "frames 10", "up VariableJoystick",
            "call VariableJoystick SetMode Dynamic", "down VariableJoystick 100 100", "drag VariableJoystick 100 30");
        Assert.Contains("VariableJoystick 0.00,1.00 at 450.00,150.00 | velocity 0.00,0.00,2.20", s[4]);
        Assert.Contains("VariableJoystick 0.00,0.00 at 450.00,150.00 | velocity 0.00,0.00,2.20", s[5]);
        Assert.Contains("VariableJoystick 0.00,0.00 hidden", s[6]);
        Assert.Contains("VariableJoystick 0.00,-1.00 at 100.00,80.00", s[8]);
    }

    [Fact]
    public void Fixed_joystick_has_a_dead_zone_and_clips_to_the_rim()
    {
        // A 5 px move gives zero. The offset (30,40) is length 50 and gives (0.6,0.8). A 100 px
        // move to the right clips to (1,0), with the centre fixed at the press point.
        var s = Run("load JoystickScene", "down FixedJoystick 150 150", "drag FixedJoystick 155 150", "drag FixedJoystick 180 190", "drag FixedJoystick 250 150");
        Assert.Contains("FixedJoystick 0.00,0.00 at 150.00,150.00", s[3]);
        Assert.Contains("FixedJoystick 0.60,0.80 ", s[4]);
        Assert.Contains("FixedJoystick 1.00,0.00 at 150.00,150.00", s[5]);
    }

    [Fact]
    public void Floating_and_dynamic_show_only_while_pressed_floating_keeps_to_its_axis_dynamic_follows_past_its_threshold()
    {
        // For the floating stick, (30,40) keeps only the x part, 0.6. For the dynamic stick, a 100
        // px drag pulls the centre from 300 to 350, again 50 from the pointer.
        var s = Run("load JoystickScene", "down FloatingJoystick 300 300", "drag FloatingJoystick 330 340", "up FloatingJoystick",
            "down DynamicJoystick 300 300", "drag DynamicJoystick 400 300", "up DynamicJoystick");
        Assert.Contains("FloatingJoystick 0.00,0.00 hidden | DynamicJoystick 0.00,0.00 hidden", s[1]);
        Assert.Contains("FloatingJoystick 0.60,0.00 at 300.00,300.00", s[3]);
        Assert.Contains("FloatingJoystick 0.00,0.00 hidden", s[4]);
        Assert.Contains("DynamicJoystick 1.00,0.00 at 350.00,300.00", s[6]);
        Assert.Contains("DynamicJoystick 0.00,0.00 hidden", s[7]);
    }

    [Fact]
    public void Every_sound_reaches_the_speaker()
    {
        Run(Flying("frames 160", "key K", "hit enemy Car"));
        // The sequence must match exactly, so both the count and the order of sounds are checked.
        Assert.Equal(["♪ AK", "♪ 中弹", "♪ 爆炸2"], heard);
    }
}
