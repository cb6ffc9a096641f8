/*
 * When set to red only, announces a one-character game at Start, moves the blue map 2000 units
 * along X and Z and places the red map at _posForRed.
 */
using System;
using UnityEngine;

public class OneCharacterGame : MonoBehaviour
{
    [SerializeField] bool _onlyRedCharacter;
    [SerializeField] Transform _blueMap;
    [SerializeField] Transform _redMap;
    [SerializeField] Vector3 _posForRed;

    public static Action OneCharacterGameStarted;

    private void Start()
    {
        if (_onlyRedCharacter)
        {
            OneCharacterGameStarted?.Invoke();
            _blueMap.position = new Vector3(2000, 0, 2000);
            _redMap.position = _posForRed;
        }
    }
}
