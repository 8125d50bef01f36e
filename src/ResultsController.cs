/*
 * Sets up the results scene and keeps a static instance. It lays out and trims the per-player
 * panels to the player count, builds the award lookups the panels read in their Start, and marks
 * the winner's panel. It then counts ready confirmations; once every player has confirmed, it
 * clears GameData and returns to the title scene.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ResultsController : MonoBehaviour
{
    public static ResultsController instance;

    [SerializeField] PlayerResults[] _results;

    [System.Serializable]
    public class AwardSprite
    {
        public AwardType type;
        public Sprite sprite;
    }
    [SerializeField] AwardSprite[] _awardSprites;

    private void Awake()
    {
        instance = this;

        if (GameData.numberOfPlayers != 4)
        {
            // Panels are spaced 250 apart: two players sit at -125 and 125, and three at -250, 0
            // and 250. With four players, positions stay as laid out in the scene.
            float x = GameData.numberOfPlayers == 2 ? -125 : -250;
            for (var i = 0; i < GameData.numberOfPlayers; i++)
            {
                var rt = _results[i].GetComponent<RectTransform>();
                rt.anchoredPosition = new Vector2(x, rt.anchoredPosition.y);
                x += 250;
            }
        }

        // Panels beyond the player count are destroyed, e.g. slots 2 and 3 in a two-player match.
        for (var i = GameData.numberOfPlayers; i < _results.Length; i++)
        {
            Destroy(_results[i].gameObject);
        }

        PopulateDictionaries();
    }

    int _playersReady;

    public Dictionary<PlayerIndex, List<AwardType>> dicAwards;
    public Dictionary<AwardType, Sprite> dicAwardSprites;
    void PopulateDictionaries()
    {
        dicAwards = new Dictionary<PlayerIndex, List<AwardType>>();
        // Every PlayerIndex gets a list, even with no award, so a lookup by any index finds an
        // entry.
        foreach(PlayerIndex index in System.Enum.GetValues(typeof(PlayerIndex)))
        {
            dicAwards.Add(index, new List<AwardType>());
        }

        foreach (AwardType type in System.Enum.GetValues(typeof(AwardType)))
        {
            var index = GameData.GetAwardedFor(type);
            // Each award type goes to exactly one player, whichever index GameData returns for it.
            dicAwards[index].Add(type);
        }


        dicAwardSprites = new Dictionary<AwardType, Sprite>();
        foreach(var s in _awardSprites)
        {
            // Dictionary.Add throws if two entries share an award type.
            dicAwardSprites.Add(s.type, s.sprite);
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        var index = GameData.winner;
        foreach (var r in _results)
        {
            if (r.index == index)
            {
                r.SetWin();
            }
            else
            {
                r.SetLoss();
            }
        }
    }

    public void OnPlayerReady()
    {
        // PlayerResults calls this at most once per panel, so the count reaches the player count
        // only when each shown player has confirmed.
        _playersReady++;
        if (_playersReady >= GameData.numberOfPlayers)
        {
            GameData.Clear();
            SceneChanger.LoadScene("title");
        }
    }
}
