using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules the jobs rest on: tie-breaks, the map's layout, input, the actor's refusals, drops, rounds, results and music.
/// </summary>
public class Rules
{
    const PlayerIndex P1 = PlayerIndex.Player1, P2 = PlayerIndex.Player2, P3 = PlayerIndex.Player3;

    static int Played(string clip) => Play.output.ToString().Split('\n').Count(line => line.StartsWith($"play {clip} "));

    [Fact]
    public void GameData_winner_goes_by_wins_then_kills_among_the_leaders_then_fewest_deaths_else_none()
    {
        GameData.Clear();
        GameData.numberOfPlayers = 3;
        GameData.AddWin(P1);
        GameData.AddWin(P2);
        Assert.Equal(PlayerIndex.None, GameData.winner);
        GameData.AddKillDeath(P3, P1);
        GameData.AddKillDeath(P1, P2);
        Assert.Equal(P2, GameData.winner);
        GameData.AddKillDeath(P3, P1);
        Assert.Equal(P1, GameData.winner);
        GameData.AddWin(P3);
        GameData.AddWin(P3);
        Assert.Equal(P3, GameData.winner);
    }

    [Fact]
    public void GameData_awards_go_to_a_sole_leader_or_the_lowest_count_and_clear_resets_them()
    {
        GameData.Clear();
        GameData.numberOfPlayers = 3;
        Assert.Equal(PlayerIndex.None, GameData.GetAwardedFor(AwardType.Bloodthirsty));
        GameData.AddKillDeath(P2, P1);
        GameData.AddRicochet(P3);
        GameData.AddCrownRemoval(P2);
        GameData.AddDig(P1);
        GameData.AddMissedShot(P3);
        foreach (var (player, count) in new[] { (P1, 2), (P2, 1), (P3, 3) })
            for (var i = 0; i < count; i++)
            {
                GameData.AddStep(player);
                GameData.AddCrownSnatch(player);
            }
        Assert.Equal(new[] { P3, P1, P2, P1, P3, P2, P2, P2 }, System.Enum.GetValues<AwardType>().Select(GameData.GetAwardedFor));
        GameData.AddStep(P2);
        Assert.Equal(PlayerIndex.None, GameData.GetAwardedFor(AwardType.Slow_Walker));

        GameData.numberOfRoundsPlayed = 2;
        GameData.Clear();
        Assert.Equal(0, GameData.numberOfRoundsPlayed);
        Assert.Equal(0, GameData.GetKillsFor(P1));
        Assert.Equal(PlayerIndex.None, GameData.GetAwardedFor(AwardType.Tennis_Master));
    }

    [Fact]
    public void MapCreator_keeps_corners_floor_puts_the_crown_before_the_wall_rule_and_walls_on_odd_cells()
    {
        Random.InitState(1);
        var map = MapCreator.Create(7, 7);
        for (var x = 0; x < 7; x++)
            for (var y = 0; y < 7; y++)
                if (x == 3 && y == 3)
                    Assert.Equal(MapType.Crown, map[x, y]);
                else if (x % 2 == 1 && y % 2 == 1)
                    Assert.Equal(MapType.Wall, map[x, y]);
                else if ((x == 0 || x == 6) && (y == 0 || y == 6))
                    Assert.Equal(MapType.Floor, map[x, y]);
                else
                    Assert.Contains(map[x, y], new[] { MapType.Floor, MapType.Obstacle });
    }

    [Fact]
    public void PlayerInput_keeps_the_stronger_axis_snapped_to_a_step_and_equal_ones_give_none()
    {
        Play.Load("title");
        var input = new GameObject("Pad").AddComponent<PlayerInput>();
        input.SetPlayerIndex(P2);
        foreach (var (h, v, expected) in new[] { (.6f, .4f, (1f, 0f)), (-.3f, -.9f, (0f, -1f)), (.5f, -.5f, (0f, 0f)) })
        {
            Input.axes["h2"] = h;
            Input.axes["v2"] = v;
            Play.Run("wait 1");
            Assert.Equal(expected, (input.h, input.v));
        }
    }

    [Fact]
    public void Actor_walk_is_refused_at_the_edge_into_obstacles_walls_and_players()
    {
        Play.Game();
        Play.Place(2, 1, 12);
        Play.Run("axis h1 1;wait 30;axis h1 0;axis v1 1;wait 30;axis v1 -1;wait 30;axis v1 0;axis h1 -1;wait 30;axis h1 0");
        Assert.Equal("(0, 12, 0)", Play.Position(1));
        Play.Place(2, 14, 0);
        Play.Run($"axis h1 1;wait 30;axis h1 0;{Play.Down};{Play.Down}");
        Assert.Equal("(1, 12, 0)", Play.Position(1));
        Assert.Equal(1, Play.Count("_steps", 1));
    }

    [Fact]
    public void Actor_jump_is_refused_over_clear_floor_without_boots_onto_a_player_and_at_the_edge()
    {
        Play.Armed();
        var player = Play.Player(1);
        Play.Run("press Joystick1Button0;wait 60");
        Assert.Equal("(0, 10, 0)", Play.Position(1));
        player.hasBoots = false;
        Play.Run("axis h1 1;wait 1;axis h1 0;press Joystick1Button0;wait 60");
        Assert.Equal("(0, 10, 0)", Play.Position(1));
        player.hasBoots = true;
        Play.Place(2, 2, 10);
        Play.Run("press Joystick1Button0;wait 60");
        Assert.Equal("(0, 10, 0)", Play.Position(1));
        Play.Run("axis h1 -1;wait 1;axis h1 0;press Joystick1Button0;wait 60");
        Assert.Equal("(0, 10, 0)", Play.Position(1));
        Assert.Equal(0, Played("actorJump"));
    }

    [Fact]
    public void Actor_shot_is_refused_without_a_gun_and_once_the_shots_are_used()
    {
        const string shoot = "hold Joystick1Button3;wait 2;release Joystick1Button3;wait 40";
        Play.Armed();
        Play.Player(1).hasGun = false;
        Play.Run(shoot);
        Assert.Equal(0, Played("shot"));
        Play.Player(1).hasGun = true;
        Play.Run($"{shoot};{shoot};{shoot}");
        Assert.Equal(2, Played("shot"));
        Assert.Equal(2, Played("emptyChamberShot"));
    }

    [Fact]
    public void Shot_knocks_the_crown_off_its_carrier_passes_its_owner_then_kills()
    {
        Play.Crowned();
        Play.Place(2, 8, 6);
        Play.Player(2).hasGun = true;
        Play.Run("axis h2 -1;wait 1;axis h2 0;hold Joystick2Button3;wait 2;release Joystick2Button3;wait 40");
        Assert.False(Play.Player(1).hasCrown);
        Assert.False(Play.Player(1).isDead);
        Assert.False(Play.Player(2).isDead);
        Assert.Empty(Object.FindObjectsOfType<Shot>());
        Assert.Equal(1, Played("loseCrown"));
        var crown = Crown.instance.transform.position;
        Assert.True(Crown.instance.sprite.enabled);
        Assert.Equal(MapType.Floor, MapController.instance.map[Mathf.RoundToInt(crown.x), Mathf.RoundToInt(crown.y)]);
        Assert.Equal(1, Play.Count("_crownRemovals", 2));
        Play.Run("hold Joystick2Button3;wait 2;release Joystick2Button3;wait 10");
        Assert.True(Play.Player(1).isDead);
        Assert.Equal(1, GameData.GetKillsFor(P2));
    }

    [Fact]
    public void Shot_dug_by_another_player_turns_back_and_changes_owner()
    {
        Play.Armed();
        Play.Place(2, 0, 11);
        Play.Run("axis v1 1;wait 1;axis v1 0");
        Play.Place(2, 0, 12);
        Play.Player(2).hasGun = true;
        Play.Run("hold Joystick2Button3;wait 2;release Joystick2Button3;wait 1;press Joystick1Button2;wait 20");
        Assert.False(Play.Player(1).isDead);
        Assert.True(Play.Player(2).isDead);
        Assert.Equal(1, GameData.GetKillsFor(P1));
        Assert.Equal(P1, GameData.GetAwardedFor(AwardType.Tennis_Master));
    }

    [Fact]
    public void Obstacle_drops_boots_first_then_a_gun_then_ammo()
    {
        Play.Game();
        var player = Play.Player(1);
        var obstacles = MapController.instance.obstacles;
        PowerUp.Type[] Drops(int batch)
        {
            foreach (var o in obstacles.Skip(batch * 30).Take(30))
            {
                o.OnDigged(P1);
                o.OnDigged(P1);
            }
            var drops = Object.FindObjectsOfType<PowerUp>();
            foreach (var d in drops)
                Object.Destroy(d.gameObject);
            Play.Run("wait 1");
            return drops.Select(d => d.type).Distinct().ToArray();
        }
        Assert.Equal(new[] { PowerUp.Type.Boots }, Drops(0));
        player.hasBoots = true;
        Assert.Equal(new[] { PowerUp.Type.Gun }, Drops(1));
        player.hasGun = true;
        Assert.Equal(new[] { PowerUp.Type.Ammo }, Drops(2));
    }

    [Fact]
    public void GameController_ends_the_round_only_with_one_player_alive_and_after_the_last_round_shows_results()
    {
        Play.Game(pads: 3);
        GameData.numberOfRoundsPlayed = 2;
        Play.DigPlayer2();
        Play.Run("wait 150");
        Assert.True(Play.Player(2).isDead);
        Assert.False(Play.Player(1).GetComponent<Animator>().parameters.ContainsKey("victory"));
        Assert.Equal("game", Engine.scene);
        Play.Place(3, 1, 12);
        Play.Run(Play.Dig + ";wait 140");
        Assert.Equal("results", Engine.scene);
        Assert.Equal(1, Play.Count("_wins", 1));
    }

    [Fact]
    public void ResultsController_centres_the_panels_for_two_and_three_players()
    {
        foreach (var (players, xs) in new[] { (2, new[] { -125f, 125f }), (3, new[] { -250f, 0f, 250f }) })
        {
            Play.Load("title");
            GameData.numberOfPlayers = players;
            Engine.Load("results");
            Play.Run("wait 1");
            Assert.Equal(xs, Enumerable.Range(1, players).Select(i => ((RectTransform)Play.Named("Panel" + i).transform).anchoredPosition.x));
            Assert.Null(Play.Named("Panel" + (players + 1)));
        }
    }

    [Fact]
    public void MusicController_with_three_players_mutes_the_last_layer_and_a_death_fades_it_in()
    {
        Play.Game(pads: 3);
        var sources = (AudioSource[])Play.Field(Object.FindObjectsOfType<MusicController>()[0], "_sources");
        Play.Run("wait 125");
        Assert.Equal(new[] { 1f, 1f, 0f }, sources.Select(s => s.volume));
        Play.DigPlayer2();
        Play.Run("wait 30");
        Assert.Equal(new[] { 1f, 1f, 1f }, sources.Select(s => s.volume));
    }
}
