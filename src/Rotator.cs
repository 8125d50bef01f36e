/*
 * Spins the object about Z at a random integer speed from 180 to 539 degrees per second, in a
 * randomly chosen direction.
 */
using UnityEngine;

public class Rotator : MonoBehaviour
{

    float _direction;
    float _speed;

    void Awake()
    {
        _direction = Random.Range(0, 2);
        if (_direction == 0)
        {
            _direction = -1;
        }

        _speed = Random.Range(180, 540);
    }

    // Update is called once per frame
    void Update()
    {
        transform.eulerAngles += new Vector3(0, 0, _direction * _speed * Time.deltaTime);
    }
}
