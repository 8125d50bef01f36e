/*
 * Spawns one Actor per connected joystick, places each in a map corner, and ends the round when
 * exactly one actor is left alive. Actors are stored in index order, so actors[i] is the player
 * with PlayerIndex i+1, which GetPlayer and Obstacle rely on. After a two-second pause it counts
 * the round in GameData and either reloads the game scene or moves to results. It also relays
 * ricochet events to listeners and answers tile-occupancy queries.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameController : MonoBehaviour
{
    public int numberOfRounds = 1;

    public static GameController instance;

    [SerializeField] private Actor _actorPrefab;
    [SerializeField] private Color[] _playerColors;

    [HideInInspector] public List<Actor> actors;
    [SerializeField] private Material[] _playerMaterials;

    public System.Action<PlayerIndex,PlayerIndex,Vector3> onRicochet;

    private void Awake()
    {
        instance = this;
        actors = new List<Actor>();
    }

    public void OnRicochet(PlayerIndex old_owner, PlayerIndex new_owner, Vector3 pos)
    {
        onRicochet?.Invoke(old_owner, new_owner, pos);
    }

    private void Start()
    {
        InstantiateActors();
    }

    private void InstantiateActors()
    {
        // Empty names are skipped, so only non-empty joystick entries count, and that count
        // becomes the global player number read by other scripts.
        int no = 0;
        foreach (var joystick in Input.GetJoystickNames())
        {
            if (!string.IsNullOrEmpty(joystick))
                no++;
        }
        GameData.numberOfPlayers = no;
                
        for (int i = 0; i < no; i++)
        {
            Actor a = Instantiate(_actorPrefab);

            a.index = (PlayerIndex)(i+1);
            a.name = a.index.ToString();
            // Material and color both come from per-player arrays, which must hold at least as
            // many entries as there are joysticks.
            a.sprite.material = _playerMaterials[i];
            // sharedMaterial here is the material assigned on the line above, so the color is
            // written onto that per-player material.
            a.sprite.sharedMaterial.SetColor("_ColorG", GetColorForPlayer(a.index));
            a.transform.position = GetPositionForPlayer(a.index, no);
            a.gameObject.AddComponent<PlayerInput>();
            a.transform.parent = transform;

            a.onDie += OnActorDie;

            actors.Add(a);
        }
    }

    private void OnActorDie(PlayerIndex who_died, PlayerIndex who_killed, AttackType type, Vector3 pos)
    {
        // This check runs after every death, and victory is given only when exactly one actor
        // still lives.
        if (IsOnlyOneActorAlive) {
            foreach (var actor in actors)
            {
                if (!actor.isDead)
                    actor.SetVictory();
            }

            StartCoroutine(RestartLevelRoutine());
        }
    }

    private IEnumerator RestartLevelRoutine()
    {
        yield return new WaitForSeconds(2);

        GameData.numberOfRoundsPlayed++;

        // Example: with numberOfRounds 3, the third finish raises the played count to 3 and loads
        // the results scene.
        if(GameData.numberOfRoundsPlayed < numberOfRounds)
            SceneChanger.LoadScene("game");
        else
            SceneChanger.LoadScene("results");
    }

    public bool IsOnlyOneActorAlive
    {
        get
        {
            int count = 0;

            foreach(var actor in actors)
            {
                if (!actor.isDead)
                    count++;
            }

            return count == 1;
        }
    }

    private Vector3 GetPositionForPlayer(PlayerIndex index, int no_players)
    {
        switch (index)
        {
            case PlayerIndex.Player1:
                // Spawn points are the map corners, which MapCreator always leaves as floor. With
                // two players the second one takes the bottom-right corner, diagonal from Player1,
                // instead of the top-right.
                return new Vector3(0, MapController.instance.mapSize.y - 1, 0);
            case PlayerIndex.Player2:
                if(no_players == 2)
                    return new Vector3(MapController.instance.mapSize.x - 1, 0, 0);
                else
                    return new Vector3(MapController.instance.mapSize.x - 1, MapController.instance.mapSize.y - 1, 0);
            case PlayerIndex.Player3:
                return Vector3.zero;
            case PlayerIndex.Player4:
                return new Vector3(MapController.instance.mapSize.x - 1, 0, 0);
        }

        Debug.LogWarning($"Player index is messed up. Index={index} No_Players={no_players}");

        return Vector3.zero;
    }

    public bool HasPlayerAtPosition(PlayerIndex pi, Vector3Int endpos)
    {
        foreach(var actor in actors)
        {
            if (actor.index == pi)
                continue;

            // A distance under one unit means the same tile; the querying player and dead actors
            // never count as blocking.
            if(Vector3.Distance(actor.transform.position, endpos) < 1f && !actor.isDead)
            {
                return true;
            }
        }

        return false;
    }

    private Color GetColorForPlayer(PlayerIndex index)
    {
        return _playerColors[(byte)index-1];
    }

    public Actor GetPlayer(PlayerIndex index)
    {
        int i = (int)index;
        i--;

        // Returns null for an index with no spawned actor, for example Player3 in a two-player
        // game.
        if (i < 0 || i >= actors.Count)
            return null;

        return actors[i];
    }
}
