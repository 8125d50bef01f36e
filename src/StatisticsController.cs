using System.Collections;
using UnityEngine;

/// <summary>
/// Turns gameplay events into GameData statistics.
/// </summary>
public class StatisticsController : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(LateStartRoutine());
    }

    IEnumerator LateStartRoutine()
    {
        // Subscribes only after three frames. Actors, obstacles and walls added later are not
        // tracked.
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

        Crown.instance.onSnatched += OnCrownSnatched;
    }

    void OnActorWalk(PlayerIndex arg1, Vector3 arg2)
    {
        GameData.AddStep(arg1);
    }

    /// <summary>
    /// arg2 is the shot's new owner, so the ricochet counts for the player who turned the shot
    /// back.
    /// </summary>
    void OnShotRicochet(PlayerIndex arg1, PlayerIndex arg2, Vector3 arg3)
    {
        GameData.AddRicochet(arg2);
    }

    /// <summary>
    /// A shot that hits a wall or an obstacle counts as a missed shot for its owner.
    /// </summary>
    void OnWallShot(PlayerIndex arg1, Vector3 arg2)
    {
        GameData.AddMissedShot(arg1);
    }

    void OnObstacleShot(PlayerIndex arg1, Vector3 arg2)
    {
        GameData.AddMissedShot(arg1);
    }

    void OnObstacleDigged(PlayerIndex arg1, Vector3 arg2)
    {
        GameData.AddDig(arg1);
    }

    void OnCrownSnatched(PlayerIndex obj)
    {
        GameData.AddCrownSnatch(obj);
    }

    void OnActorWin(PlayerIndex arg1, Vector3 arg2)
    {
        GameData.AddWin(arg1);
    }

    void OnActorLoseCrown(PlayerIndex arg1, PlayerIndex arg2, Vector3 arg3)
    {
        GameData.AddCrownRemoval(arg2);
    }

    void OnActorDie(PlayerIndex arg1, PlayerIndex arg2, AttackType arg3, Vector3 arg4)
    {
        GameData.AddKillDeath(arg1, arg2);
    }

    /// <summary>
    /// Checks each singleton and element for null first, since any of them may already be destroyed
    /// when this object is.
    /// </summary>
    private void OnDestroy()
    {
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
