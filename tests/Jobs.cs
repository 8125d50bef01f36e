using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.PostProcessing;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// One test for each job of the game, loaded through the start's builders and driven as its script would.
/// </summary>
public class Jobs
{
    static string Output => Play.output.ToString();

    static object Hud(int slot, string parameter) =>
        Play.Named("PlayerHUD" + slot).GetComponent<Animator>().parameters.GetValueOrDefault(parameter);

    [Fact]
    public void Title_waits_for_its_fade_then_any_key_fades_out_into_the_game()
    {
        Play.Load("title");
        Play.Run("wait 5;press Joystick1Button0;wait 30");
        Assert.Equal("title", Engine.scene);
        Assert.Equal(0, Play.Named("FadeView").GetComponent<Image>().color.a);
        Assert.NotEqual(0, Play.Named("Spinner").transform.eulerAngles.z);
        Assert.Equal("(17.78, 10, 1)", Play.Named("Background").transform.localScale.ToString());

        Play.Run("press Joystick2Button3;wait 6");
        Assert.InRange(Play.Named("FadeView").GetComponent<Image>().color.a, .3f, .9f);
        Play.Run("wait 10");
        Assert.Equal("game", Engine.scene);
    }

    [Fact]
    public void Round_setup_places_a_coloured_actor_per_pad_on_the_map_and_fits_the_view()
    {
        Play.Game();
        Assert.Equal(new[] { "Player1", "Player2" }, GameController.instance.actors.Select(a => a.name));
        Assert.Equal("(0, 12, 0)", Play.Position(1));
        Assert.Equal("(14, 0, 0)", Play.Position(2));
        Assert.Equal(new Color(0, 0, 1), Play.Player(2).sprite.sharedMaterial.values["_ColorG"]);

        var map = MapController.instance.map;
        int free = 0, obstacles = 0;
        for (var x = 0; x < 15; x++)
            for (var y = 0; y < 13; y++)
                if (x % 2 == 1 && y % 2 == 1)
                    Assert.Equal(MapType.Wall, map[x, y]);
                else if ((x == 0 || x == 14) && (y == 0 || y == 12) || x == 7 && y == 6)
                    Assert.Equal(MapType.Floor, map[x, y]);
                else
                {
                    free++;
                    obstacles += map[x, y] == MapType.Obstacle ? 1 : 0;
                }
        Assert.InRange(obstacles / (float)free, .7f, .9f);
        Assert.NotNull(Play.At<Crown>(7, 6));
        Assert.Equal(2 * 17 + 2 * 13, MapController.instance.walls.Count(w => !w.sprite.enabled));
        Assert.Equal("(7, 6.63, -10)", Camera.main.transform.position.ToString());
        Assert.Equal(7.5f, Camera.main.orthographicSize);
        Assert.Equal("(26.67, 15, 1)", Play.Named("Background").transform.localScale.ToString());
    }

    [Fact]
    public void Walk_steps_one_tile_turning_the_sprite_and_counts_each_step()
    {
        Play.Game();
        Play.Run("axis h1 1;wait 60");
        Assert.Equal("(1, 12, 0)", Play.Position(1));
        Assert.False(Play.Player(1).sprite.flipX);
        Play.Run("axis h1 -1;wait 40");
        Assert.Equal("(0, 12, 0)", Play.Position(1));
        Assert.True(Play.Player(1).sprite.flipX);
        Assert.Equal(2, Play.Count("_steps", 1));
    }

    [Fact]
    public void Dig_cracks_then_breaks_an_obstacle_into_floor_and_sounds_on_a_wall()
    {
        Play.Game();
        var obstacle = Play.At<Obstacle>(0, 11);
        Play.Run(Play.Dig);
        Assert.Equal("obstacle_cracked", obstacle.sprite.sprite.name);
        Assert.Equal(MapType.Obstacle, MapController.instance.map[0, 11]);
        Play.Run(Play.Dig);
        Assert.Equal("obstacle_broken", obstacle.sprite.sprite.name);
        Assert.Equal(MapType.Floor, MapController.instance.map[0, 11]);
        Assert.Equal(PowerUp.Type.Boots, Play.At<PowerUp>(0, 11).type);

        Play.Run($"axis h1 1;wait 30;axis h1 0;{Play.Down};{Play.Dig}");
        Assert.Contains("play digWall at (1, 11)", Output);
    }

    [Fact]
    public void Pick_ups_give_boots_a_gun_and_ammo_and_the_hud_shows_them()
    {
        Play.Armed();
        var player = Play.Player(1);
        Assert.True(player.hasBoots);
        Assert.True(player.hasGun);
        Assert.Empty(Object.FindObjectsOfType<PowerUp>());
        Assert.True(Play.Named("Gun").activeInHierarchy);
        Assert.True(Play.Named("Boots").activeInHierarchy);

        var ammo = Object.Instantiate((GameObject)Play.Field(Play.At<Obstacle>(0, 8), "_bulletPrefab"));
        ammo.transform.position = player.transform.position;
        Play.Run("wait 2");
        Assert.True(ammo == null);
        Assert.Contains("play getAmmo at", Output);
        Assert.Equal(3, Play.Field(player, "_numberOfShots"));
    }

    [Fact]
    public void Jump_with_boots_clears_a_blocked_tile_onto_floor_two_ahead()
    {
        Play.Armed();
        Play.Run("axis h1 1;wait 1;axis h1 0;press Joystick1Button0;wait 60");
        Assert.Equal("(2, 10, 0)", Play.Position(1));
        Assert.Contains("play actorJump at (0, 10)", Output);
        Assert.Equal(true, Hud(1, "jump"));
    }

    [Fact]
    public void Shoot_aims_while_held_turning_without_a_step_and_fires_on_release()
    {
        Play.Armed();
        Play.Run("hold Joystick1Button3;wait 2;axis v1 1;wait 30;axis v1 0;release Joystick1Button3;wait 40");
        Assert.Equal("(0, 10, 0)", Play.Position(1));
        Assert.Contains("play digRicochetShot at (0, 13)", Output);
        Play.Run("hold Joystick1Button3;wait 2;axis v1 -1;wait 2;axis v1 0;release Joystick1Button3;wait 40");
        Assert.Equal(2, Play.Count("_missedShots", 1));
        Assert.Empty(Object.FindObjectsOfType<Shot>());
        Assert.Contains("play shot at (0, 10)", Output);
        Assert.Equal(true, Hud(1, "shoot"));
    }

    [Fact]
    public void Crown_goes_to_the_player_who_reaches_it_and_a_dig_moves_it_instead_of_a_life()
    {
        Play.Crowned();
        Assert.True(Play.Player(1).hasCrown);
        Assert.False(Crown.instance.sprite.enabled);

        Play.Place(2, 8, 6);
        Play.Run("axis h2 -1;wait 1;axis h2 0;press Joystick2Button2;wait 14");
        Assert.False(Play.Player(1).isDead);
        Assert.False(Play.Player(1).hasCrown);
        Assert.True(Crown.instance.sprite.enabled);
        var at = Crown.instance.transform.position;
        Assert.Equal(MapType.Floor, MapController.instance.map[Mathf.RoundToInt(at.x), Mathf.RoundToInt(at.y)]);
        Assert.Equal(100 - Mathf.RoundToInt(at.y) * 10, Crown.instance.sprite.sortingOrder);
        Assert.Equal(1, Play.Count("_crownSnatches", 1));
        Assert.Equal(1, Play.Count("_crownRemovals", 2));
    }

    [Fact]
    public void Round_ends_with_one_player_alive_and_the_next_round_loads_two_seconds_later()
    {
        Play.Game();
        Play.DigPlayer2();
        Assert.True(Play.Player(2).isDead);
        Assert.Equal(true, Play.Player(1).GetComponent<Animator>().parameters["victory"]);
        var music = (AudioSource[])Play.Field(Object.FindObjectsOfType<MusicController>()[0], "_sources");
        Play.Run("wait 100");
        Assert.Equal(0, GameData.numberOfRoundsPlayed);
        Play.Run("wait 10");
        Assert.All(music, source => Assert.InRange(source.volume, 0, .9f));
        Play.Run("wait 20");
        Assert.Equal(1, GameData.numberOfRoundsPlayed);
        Assert.Equal("(14, 0, 0)", Play.Position(2));
        Assert.False(Play.Player(2).isDead);
    }

    [Fact]
    public void Statistics_count_digs_kills_deaths_and_wins_for_the_match()
    {
        Play.Game();
        Play.Run($"{Play.Dig};{Play.Dig}");
        Play.DigPlayer2();
        Play.Run("wait 140");
        Assert.Equal(2, Play.Count("_digs", 1));
        Assert.Equal(1, GameData.GetKillsFor(PlayerIndex.Player1));
        Assert.Equal(1, GameData.GetDeathsFor(PlayerIndex.Player2));
        Assert.Equal(1, Play.Count("_wins", 1));
        Assert.Equal(PlayerIndex.Player1, GameData.GetAwardedFor(AwardType.Graverobber));
        Assert.Equal(PlayerIndex.Player2, GameData.GetAwardedFor(AwardType.Easy_Prey));
    }

    [Fact]
    public void Results_show_each_players_panel_and_awards_and_all_ready_returns_to_the_title()
    {
        Play.Load("title");
        GameData.numberOfPlayers = 2;
        GameData.AddWin(PlayerIndex.Player2);
        GameData.AddKillDeath(PlayerIndex.Player1, PlayerIndex.Player2);
        Engine.Load("results");
        Play.Run("wait 2");
        Assert.Null(Play.Named("Panel3"));
        Assert.Null(Play.Named("Panel4"));
        var panel = Play.Named("Panel2");
        Assert.Equal(125, ((RectTransform)panel.transform).anchoredPosition.x);
        Assert.Equal("win_panel", panel.GetComponent<Image>().sprite.name);
        Assert.Equal("lose_panel", Play.Named("Panel1").GetComponent<Image>().sprite.name);
        string Text(int child) => panel.transform.GetChild(child).GetComponent<TMPro.TextMeshProUGUI>().text;
        Assert.Equal(new[] { "1", "0", "Bloodthirsty" }, new[] { Text(1), Text(2), Text(6) });
        Assert.Equal("Bloodthirsty", panel.transform.GetChild(5).GetComponent<Image>().sprite.name);
        Assert.False(panel.transform.GetChild(7).gameObject.activeInHierarchy);

        Play.Run("press Joystick1Button0;wait 2");
        Assert.Equal("results", Engine.scene);
        Play.Run("press Joystick2Button0;wait 20");
        Assert.Equal("title", Engine.scene);
        Assert.Equal(0, GameData.GetKillsFor(PlayerIndex.Player2));
    }

    [Fact]
    public void Sound_effects_play_their_clip_and_remove_themselves_after_it()
    {
        Play.Game();
        Play.Run(Play.Dig);
        Assert.Contains("play digObstacle at (0, 11)", Output);
        Assert.Single(Object.FindObjectsOfType<AudioEffect>());
        Play.Run("wait 30");
        Assert.Empty(Object.FindObjectsOfType<AudioEffect>());
    }

    [Fact]
    public void Music_plays_the_intro_then_loops_the_layers_and_a_death_fades_a_muted_one_in()
    {
        Play.Game(pads: 4);
        Assert.Contains("play intro at (0, 0)", Output);
        var sources = (AudioSource[])Play.Field(Object.FindObjectsOfType<MusicController>()[0], "_sources");
        Play.Run("wait 125");
        Assert.Equal("base", sources[0].clip.name);
        Assert.All(sources, s => Assert.True(s.loop));
        Assert.Equal(new[] { 1f, 0f, 0f }, sources.Select(s => s.volume));

        Play.DigPlayer2();
        Play.Run("wait 30");
        Assert.Equal(new[] { 1f, 1f, 0f }, sources.Select(s => s.volume));
    }

    [Fact]
    public void Hud_follows_its_player_and_with_two_players_the_second_uses_the_fourth_slot()
    {
        Play.Game();
        Assert.Null(Play.Named("PlayerHUD2"));
        Assert.Null(Play.Named("PlayerHUD3"));
        Assert.Equal(PlayerIndex.Player2, Play.Named("PlayerHUD4").GetComponent<PlayerHUD>().index);
        Play.DigPlayer2();
        Assert.Equal(true, Hud(1, "dig"));
        Assert.Equal(true, Hud(1, "victory"));
        Assert.Equal(true, Hud(4, "die"));
    }

    [Fact]
    public void Wheel_spins_with_the_arrows_and_hands_its_clamped_motion_to_the_material()
    {
        Play.Load("wheel");
        var material = Play.Named("MotionVectors").GetComponent<SpriteRenderer>().material;
        Play.Run("hold UpArrow;wait 60");
        Assert.Equal(.1f, (float)material.values["_MotionAmount"], 3);
        Play.Run("wait 120");
        Assert.Equal(.25f, (float)material.values["_MotionAmount"], 3);
        Play.Run("release UpArrow;hold DownArrow;wait 600");
        Assert.Equal(-.25f, (float)material.values["_MotionAmount"], 3);
    }

    class Graded
    {
        [GetSet("Intensity"), Min(.5f), Trackball("GetLift"), TrackballGroup]
        public float intensity = 1;
    }

    [Fact]
    public void Post_processing_attributes_carry_their_values_for_a_property_drawer()
    {
        var field = typeof(Graded).GetField(nameof(Graded.intensity));
        Assert.Equal("Intensity", field.GetCustomAttribute<GetSetAttribute>().name);
        Assert.Equal(.5f, field.GetCustomAttribute<MinAttribute>().min);
        Assert.Equal("GetLift", field.GetCustomAttribute<TrackballAttribute>().method);
        Assert.Equal(4, field.GetCustomAttributes<PropertyAttribute>().Count());
    }
}
