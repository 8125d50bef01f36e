/*
 * Reads one joystick's axes and buttons each frame and turns the stick into a four-way direction.
 * SetPlayerIndex must be called first: it builds axis names such as h1 and v1 and key codes for
 * buttons 2, 0 and 3 of that joystick, which must exist in the project's input setup, and Update
 * does nothing until then. Dig and jump are true only in the frame the button goes down, while
 * shoot stays true as long as it is held.
 */
using UnityEngine;

public class PlayerInput : MonoBehaviour, IInput
{
    private int _playerindex;

    private float _h;
    public float h { get { return _h; } }

    private float _v;
    public float v { get { return _v; } }

    private bool _dig;
    public bool dig { get { return _dig; } }

    private bool _jump;
    public bool jump { get { return _jump; } }

    private bool _shoot;
    public bool shoot { get { return _shoot; } }

    private string _hkey;
    private string _vkey;
    private KeyCode _digkey;
    private KeyCode _jumpkey;
    private KeyCode _shootkey;

    public void SetPlayerIndex(PlayerIndex pi)
    {
        _playerindex = (int)pi;
        _hkey = $"h{_playerindex}";
        _vkey = $"v{_playerindex}";
        // Enum.Parse throws if the built name is not a KeyCode member, so the index must be a
        // joystick number Unity defines.
        _digkey = (KeyCode)System.Enum.Parse(typeof(KeyCode), $"Joystick{_playerindex}Button2");
        _jumpkey = (KeyCode)System.Enum.Parse(typeof(KeyCode), $"Joystick{_playerindex}Button0");
        _shootkey = (KeyCode)System.Enum.Parse(typeof(KeyCode), $"Joystick{_playerindex}Button3");
    }

    private void Update()
    {
        if (string.IsNullOrEmpty(_hkey))
            return;

        _h = Input.GetAxis(_hkey);
        _v = Input.GetAxis(_vkey);
        _dig = Input.GetKeyDown(_digkey);
        _jump = Input.GetKeyDown(_jumpkey);
        _shoot = Input.GetKey(_shootkey);

        MakeDigitalInputForAxis();
    }

    private void ShowDebugs()
    {
        if (h != 0)
            Debug.Log("horizontal!");

        if (v != 0)
            Debug.Log("vertical!");

        if (jump)
            Debug.Log("Jump");

        if (dig)
            Debug.Log("Dig!");

        if (shoot)
            Debug.Log("shoot!");
    }

    private void MakeDigitalInputForAxis()
    {
        // The stronger axis wins and snaps to plus or minus one while the other is zeroed.
        // Example: h 0.3 and v -0.7 give h 0 and v -1. Equal magnitudes, including an exact
        // diagonal, give no direction.
        float h_abs = Mathf.Abs(h);
        float v_abs = Mathf.Abs(v);
        if (h_abs > v_abs)
        {
            _v = 0;

            if (h > 0)
                _h = 1;
            else if (h < 0)
                _h = -1;
            else
                _h = 0;
        }
        else if (v_abs > h_abs)
        {
            _h = 0;

            if (v > 0)
                _v = 1;
            else if (v < 0)
                _v = -1;
            else
                _v = 0;
        }
        else
        {
            _h = 0;
            _v = 0;
        }
    }
}
