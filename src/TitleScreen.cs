using UnityEngine;

public class TitleScreen : MonoBehaviour
{

    /// <summary>
    /// Input is ignored until the fade finishes.
    /// </summary>
    bool _canStart;

    // Start is called before the first frame update
    void Start()
    {
        Cursor.visible = false;
        FadeView.instance.onFadeFinished += OnFadeFinished;
    }

    void OnFadeFinished()
    {
        _canStart = true;
    }

    // Update is called once per frame
    void Update()
    {
        if (!_canStart)
        {
            return;
        }

        if (Input.anyKeyDown)
        {
            // Cleared at once so that one key press triggers only one scene load.
            _canStart = false;
            SceneChanger.LoadScene("game");
        }
    }
}
