/*
 * Fills one player's results panel. Awake binds input to the player index, tints the lapel, writes
 * kills and deaths, and hides every award slot. Start then shows awards from ResultsController's
 * dictionaries, which that controller builds in its own Awake, so they exist before any Start
 * runs. Update waits for the player's jump input, reports readiness once, and swaps the confirm
 * image for the ready text.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class PlayerResults : MonoBehaviour
{
    public PlayerIndex index;

    /// <summary>
    /// Index 0 is the panel's own background sprite and index 1 is the lapel sprite; SetWin and
    /// SetLoss read both, so each array needs at least two entries.
    /// </summary>
    [SerializeField] Sprite[] _winSprites;
    [SerializeField] Sprite[] _loseSprites;

    [SerializeField] Color _playerColor;
    [SerializeField] Image _imgLapel;
    [SerializeField] TextMeshProUGUI _txtKills;
    [SerializeField] TextMeshProUGUI _txtDeaths;

    [SerializeField] Image _confirmImg;
    [SerializeField] TextMeshProUGUI _txtReady;

    IInput _input;

    [System.Serializable]
    public class AwardComponent
    {
        public Image image;
        public TextMeshProUGUI text;
    }
    [SerializeField] AwardComponent[] _awardComponents;

    void Awake()
    {
        _input = GetComponent<IInput>();
        _input.SetPlayerIndex(index);
        _imgLapel.color = _playerColor;

        _txtReady.gameObject.SetActive(false);

        SetKillsAndDeaths();

        foreach (var c in _awardComponents)
        {
            c.image.gameObject.SetActive(false);
            c.text.gameObject.SetActive(false);
        }

    }

    // Start is called before the first frame update
    void Start()
    {
        GetMyAwards();
    }

    void GetMyAwards()
    {
        var awards = ResultsController.instance.dicAwards[index];
        // Shows at most two awards. A player with three awards fills slots 0 and 1; with none, the
        // loop is skipped and the slots stay hidden from Awake.
        for (var i = 0; i < (awards.Count < 2 ? awards.Count : 2); i++)
        {
            _awardComponents[i].image.gameObject.SetActive(true);
            _awardComponents[i].image.sprite = ResultsController.instance.dicAwardSprites[awards[i]];
            _awardComponents[i].text.gameObject.SetActive(true);
            _awardComponents[i].text.text = awards[i].ToString().Replace("_", " ");
        }
    }

    bool _hasConfirmed;

    // Update is called once per frame
    void Update()
    {
        if (_hasConfirmed)
        {
            return;
        }
        if (_input.jump)
        {
            ResultsController.instance.OnPlayerReady();
            // Set right after reporting, so later frames with jump held cannot raise the ready
            // count again for this panel.
            _hasConfirmed = true;
            _confirmImg.gameObject.SetActive(false);
            _txtReady.gameObject.SetActive(true);
        }
    }

    public void SetWin()
    {
        GetComponent<Image>().sprite = _winSprites[0];
        _imgLapel.sprite = _winSprites[1];
    }

    void SetKillsAndDeaths()
    {
        _txtKills.text = GameData.GetKillsFor(index).ToString();
        _txtDeaths.text = GameData.GetDeathsFor(index).ToString();
    }

    public void SetLoss()
    {
        GetComponent<Image>().sprite = _loseSprites[0];
        _imgLapel.sprite = _loseSprites[1];
    }
}
