/*
 * Maps the keys W, A, S and D to direction pairs, each pair giving one direction for the blue
 * character and one for the red. Initialize takes exactly four pairs, shuffles them onto the keys
 * and raises LayoutChanged with true. ShiftKeys rotates the pairs one key along and raises it with
 * false. Each change rebuilds per-character layout dictionaries, and GetLayout returns those same
 * dictionary instances, so holders see later changes. Each query throws InvalidOperationException
 * until Initialize has run.
 */
using System;
using System.Collections.Generic;

public sealed class RandomControlScheme : IControlScheme
{
    private readonly Dictionary<ControlKey, DirectionPair> _pairsByKey = new();

    /// <summary>
    /// Derived views of _pairsByKey split by character; RebuildLayouts refills them after every
    /// change.
    /// </summary>
    private readonly Dictionary<ControlKey, MoveDirection> _blueLayout = new();
    private readonly Dictionary<ControlKey, MoveDirection> _redLayout = new();

    private readonly Random _random = new();

    public bool IsInitialized { get; private set; }

    public event Action<bool> LayoutChanged;

    public void Initialize(IReadOnlyList<DirectionPair> pairs)
    {
        if (pairs == null || pairs.Count != 4)
        {
            throw new ArgumentException(
                "RandomControlScheme фигня");
        }

        // Copying into a local array lets the shuffle reorder the pairs without touching the
        // caller's list.
        DirectionPair[] array =
        {
            pairs[0],
            pairs[1],
            pairs[2],
            pairs[3]
        };

        Shuffle(array);

        _pairsByKey.Clear();

        _pairsByKey[ControlKey.W] = array[0];
        _pairsByKey[ControlKey.A] = array[1];
        _pairsByKey[ControlKey.S] = array[2];
        _pairsByKey[ControlKey.D] = array[3];

        RebuildLayouts();

        IsInitialized = true;
        
        LayoutChanged?.Invoke(true);
    }

    public MoveDirection GetDirection(
        CharacterType characterType,
        ControlKey key)
    {
        EnsureInitialized();

        // A key with no entry makes the dictionary indexer throw KeyNotFoundException.
        DirectionPair pair = _pairsByKey[key];

        if (characterType == CharacterType.Blue)
        {
            return pair.BlueDirection;
        }

        return pair.RedDirection;
    }

    public IReadOnlyDictionary<ControlKey, MoveDirection> GetLayout(
        CharacterType characterType)
    {
        EnsureInitialized();

        if (characterType == CharacterType.Blue)
        {
            return _blueLayout;
        }

        return _redLayout;
    }

    public void ShiftKeys()
    {
        EnsureInitialized();

        // Rotation example: W takes A's pair, A takes S's, S takes D's, and D takes W's old pair.
        // Four calls bring back the original layout.
        DirectionPair temp = _pairsByKey[ControlKey.W];

        _pairsByKey[ControlKey.W]
            = _pairsByKey[ControlKey.A];

        _pairsByKey[ControlKey.A]
            = _pairsByKey[ControlKey.S];

        _pairsByKey[ControlKey.S]
            = _pairsByKey[ControlKey.D];

        _pairsByKey[ControlKey.D]
            = temp;

        RebuildLayouts();

        LayoutChanged?.Invoke(false);
    }

    private void RebuildLayouts()
    {
        _blueLayout.Clear();
        _redLayout.Clear();

        foreach (KeyValuePair<ControlKey, DirectionPair> entry
                 in _pairsByKey)
        {
            ControlKey key = entry.Key;
            DirectionPair pair = entry.Value;

            _blueLayout[key] = pair.BlueDirection;
            _redLayout[key] = pair.RedDirection;
        }
    }

    /// <summary>
    /// Fisher–Yates shuffle: for i from 3 down to 1, j is drawn from 0 to i inclusive, which gives
    /// each of the 24 orders the same chance.
    /// </summary>
    private void Shuffle(DirectionPair[] array)
    {
        for (int i = array.Length - 1; i > 0; i--)
        {
            int j = _random.Next(i + 1);

            DirectionPair temp = array[i];
            array[i] = array[j];
            array[j] = temp;
        }
    }

    private void EnsureInitialized()
    {
        if (!IsInitialized)
        {
            throw new InvalidOperationException(
                "RandomControlScheme не инициализирован");
        }
    }
}
