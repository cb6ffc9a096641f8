/*
 * Checks RandomControlScheme through its public surface. Initialize accepts exactly four direction
 * pairs, and the other calls throw until it succeeds. LayoutChanged reports true after
 * initialization and false after a key shift. The last test reads one layout object before and
 * after ShiftKeys, so that object must follow later changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;
using static MoveDirection;

public class RandomControlSchemeTests
{
    /// <summary>
    /// Every red direction and every blue direction appears in exactly one pair, which lets the
    /// layout test find a pair by its red direction with Single.
    /// </summary>
    private static readonly DirectionPair[] _pairs =
    {
        new DirectionPair(Up, Right),
        new DirectionPair(Right, Down),
        new DirectionPair(Down, Left),
        new DirectionPair(Left, Up)
    };

    [Fact]
    public void Initialize_TakesExactlyFourPairs()
    {
        RandomControlScheme scheme = new RandomControlScheme();

        Assert.Throws<ArgumentException>(() => scheme.Initialize(_pairs.Take(3).ToArray()));
        Assert.Throws<ArgumentException>(() => scheme.Initialize(null));
        // A rejected call must leave the scheme unusable rather than half set up.
        Assert.False(scheme.IsInitialized);
    }

    [Fact]
    public void UseBeforeInitialize_Throws()
    {
        RandomControlScheme scheme = new RandomControlScheme();

        Assert.Throws<InvalidOperationException>(() => scheme.GetDirection(CharacterType.Red, ControlKey.W));
        Assert.Throws<InvalidOperationException>(() => scheme.GetLayout(CharacterType.Blue));
        Assert.Throws<InvalidOperationException>(() => scheme.ShiftKeys());
    }

    [Fact]
    public void Initialize_GivesEachKeyOnePair_AndTheLayoutsFollowThePairs()
    {
        RandomControlScheme scheme = new RandomControlScheme();
        List<bool> changes = new List<bool>();
        scheme.LayoutChanged += changes.Add;

        scheme.Initialize(_pairs);

        Assert.Equal(new[] { true }, changes);
        // Sorting the red values and comparing them with all MoveDirection values requires the
        // four keys to cover each direction exactly once, with no repeats.
        Assert.Equal(Enum.GetValues<MoveDirection>(), scheme.GetLayout(CharacterType.Red).Values.OrderBy(d => d));

        foreach (ControlKey key in Enum.GetValues<ControlKey>())
        {
            MoveDirection red = scheme.GetDirection(CharacterType.Red, key);
            Assert.Equal(red, scheme.GetLayout(CharacterType.Red)[key]);
            // Blue follows red: a key that sends red Up must send blue Right, the partner in the
            // Up pair.
            Assert.Equal(_pairs.Single(pair => pair.RedDirection == red).BlueDirection, scheme.GetDirection(CharacterType.Blue, key));
            Assert.Equal(scheme.GetDirection(CharacterType.Blue, key), scheme.GetLayout(CharacterType.Blue)[key]);
        }
    }

    [Fact]
    public void ShiftKeys_RotatesThePairsOneKeyAlong_WFromA_AFromS_SFromD_DFromW()
    {
        RandomControlScheme scheme = new RandomControlScheme();
        scheme.Initialize(_pairs);
        IReadOnlyDictionary<ControlKey, MoveDirection> layout = scheme.GetLayout(CharacterType.Blue);
        // The copy keeps the old assignments through the shift, while layout itself is read again
        // afterwards.
        Dictionary<ControlKey, MoveDirection> before = layout.ToDictionary(pair => pair.Key, pair => pair.Value);
        List<bool> changes = new List<bool>();
        scheme.LayoutChanged += changes.Add;

        scheme.ShiftKeys();

        Assert.Equal(new[] { false }, changes);
        Assert.Equal(before[ControlKey.A], layout[ControlKey.W]);
        Assert.Equal(before[ControlKey.S], layout[ControlKey.A]);
        Assert.Equal(before[ControlKey.D], layout[ControlKey.S]);
        Assert.Equal(before[ControlKey.W], layout[ControlKey.D]);
    }
}
