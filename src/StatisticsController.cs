/*
 * Feeds match statistics into GameData by subscribing to events from actors, obstacles, walls, the
 * crown and GameController; each handler forwards only the player index it credits. Subscriptions
 * start three frames after Start, so those instances and their actor, obstacle and wall lists must
 * be filled by then. OnDestroy removes the same handlers, skipping instances or elements that are
 * already gone.
 */
using System.Collections;
using UnityEngine;

public class StatisticsController : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(LateStartRoutine());
    }

    IEnumerator LateStartRoutine()
    {
        yield return null;
        yield return null;
        yield return null;
        GameController.instance.onRicochet += OnShotRicochet;
        foreach (var a in GameController.instance.actors)
        {
            a.onDie += OnActorDie;
            a.onLoseCrown += OnActorLoseCrown;
            a.onWin += OnActorWin;
            a.onWalk += OnActorWalk;
        }

        foreach(var o in MapController.instance.obstacles)
        {
            o.onDigged += OnObstacleDigged;
            o.onShot += OnObstacleShot;
        }

        foreach(var w in MapController.instance.walls)
        {
            w.onShot += OnWallShot;
        }

        // The crown is reached through its static instance, so only that one crown is subscribed.
        Crown.instance.onSnatched += OnCrownSnatched;
    }

    void OnActorWalk(PlayerIndex pi, Vector3 pos)
    {
        // Each onWalk event counts as one step; the position is ignored.
        GameData.AddStep(pi);
    }

    /// <summary>
    /// The ricochet counts for new_owner, the player who turned the shot back.
    /// </summary>
    void OnShotRicochet(PlayerIndex old_owner, PlayerIndex new_owner, Vector3 pos)
    {
        GameData.AddRicochet(new_owner);
    }

    void OnWallShot(PlayerIndex pi, Vector3 pos)
    {
        // A shot that strikes a wall counts as a miss for the shooter, just as hitting an obstacle
        // does below.
        GameData.AddMissedShot(pi);
    }

    void OnObstacleShot(PlayerIndex pi, Vector3 pos)
    {
        GameData.AddMissedShot(pi);
    }

    void OnObstacleDigged(PlayerIndex pi, Vector3 pos)
    {
        GameData.AddDig(pi);
    }

    void OnCrownSnatched(PlayerIndex pi)
    {
        GameData.AddCrownSnatch(pi);
    }

    void OnActorWin(PlayerIndex pi, Vector3 pos)
    {
        GameData.AddWin(pi);
    }

    void OnActorLoseCrown(PlayerIndex carrier, PlayerIndex attacker, Vector3 pos)
    {
        // Credits the attacker who knocked the crown off, not the carrier.
        GameData.AddCrownRemoval(attacker);
    }

    void OnActorDie(PlayerIndex who_died, PlayerIndex who_killed, AttackType type, Vector3 pos)
    {
        // Both indices are passed together in one call, so the death and the kill are recorded at
        // once.
        GameData.AddKillDeath(who_died, who_killed);
    }

    private void OnDestroy()
    {
        // The null checks let teardown go ahead when the controller, a map element or an actor has
        // already been destroyed.
        if(GameController.instance != null)
        {
            GameController.instance.onRicochet -= OnShotRicochet;

            foreach (var a in GameController.instance.actors)
            {
                if (a == null)
                {
                    continue;
                }
                a.onDie -= OnActorDie;
                a.onLoseCrown -= OnActorLoseCrown;
                a.onWin -= OnActorWin;
                a.onWalk -= OnActorWalk;
            }
        }

        if (MapController.instance != null)
        {
            foreach (var o in MapController.instance.obstacles)
            {
                if (o == null)
                {
                    continue;
                }
                o.onDigged -= OnObstacleDigged;
                o.onShot -= OnObstacleShot;
            }

            foreach (var w in MapController.instance.walls)
            {
                if (w == null)
                {
                    continue;
                }
                w.onShot -= OnWallShot;
            }
        }

        if(Crown.instance != null)
        {
            Crown.instance.onSnatched -= OnCrownSnatched;
        }
    }
}
