using System.Collections.Generic;
using System.Linq;
using Xunit;

// TlmnRule over card values (rank * 4 + suit; rank 0 is a three, 11 an ace, 12 a two).
public class TlmnRuleTests
{
    static List<CCard> Cards(params int[] values)
    {
        return values.Select((v, i) => new CCard(GameCode.TIEN_LEN_MIEN_NAM, v, i)).ToList();
    }

    [Theory]
    [InlineData(new[] { 5 }, TlmnCardType.ONE_CARD)]
    [InlineData(new[] { 20, 23 }, TlmnCardType.PAIR)]
    [InlineData(new[] { 20, 21, 23 }, TlmnCardType.THREE_OF_KIND)]
    [InlineData(new[] { 36, 37, 38, 39 }, TlmnCardType.FOUR_OF_KIND)]
    [InlineData(new[] { 8, 0, 4 }, TlmnCardType.STRAIGHT)]
    [InlineData(new[] { 32, 36, 40, 44 }, TlmnCardType.STRAIGHT)]
    [InlineData(new[] { 0, 1, 4, 5, 8, 9 }, TlmnCardType.THREE_STRAIGHT_PAIR)]
    [InlineData(new[] { 0, 1, 4, 5, 8, 9, 12, 13 }, TlmnCardType.FOUR_STRAIGHT_PAIR)]
    // A two never sits in a straight or straight pairs; broken runs and odd sets are nothing.
    [InlineData(new[] { 40, 44, 48 }, TlmnCardType.NONE)]
    [InlineData(new[] { 36, 37, 40, 41, 44, 45, 48, 49 }, TlmnCardType.NONE)]
    [InlineData(new[] { 0, 8 }, TlmnCardType.NONE)]
    [InlineData(new[] { 0, 4, 12 }, TlmnCardType.NONE)]
    [InlineData(new[] { 0, 1, 4, 5 }, TlmnCardType.NONE)]
    [InlineData(new[] { 0, 1, 4 }, TlmnCardType.NONE)]
    public void GivesTheTypeOfASet(int[] cards, TlmnCardType type)
    {
        Assert.Equal(type, TlmnRule.getCardsType(Cards(cards)));
    }

    [Theory]
    // The same type and size with a higher top card; any valid set on an empty board.
    [InlineData(new int[0], new[] { 0, 4, 8 }, true)]
    [InlineData(new[] { 0 }, new[] { 1 }, true)]
    [InlineData(new[] { 1 }, new[] { 0 }, false)]
    [InlineData(new[] { 20, 21 }, new[] { 22, 23 }, true)]
    [InlineData(new[] { 20, 23 }, new[] { 21, 22 }, false)]
    [InlineData(new[] { 0, 4, 8 }, new[] { 4, 8, 13 }, true)]
    [InlineData(new[] { 0, 4, 8 }, new[] { 4, 8, 12, 16 }, false)]
    [InlineData(new[] { 0 }, new[] { 4, 5 }, false)]
    [InlineData(new int[0], new[] { 0, 8 }, false)]
    // The cuts of a two: three straight pairs cut a single two; four of a kind a two, a pair of
    // twos or three straight pairs; four straight pairs all of those and four of a kind.
    [InlineData(new[] { 51 }, new[] { 0, 1, 4, 5, 8, 9 }, true)]
    [InlineData(new[] { 48, 51 }, new[] { 0, 1, 4, 5, 8, 9 }, false)]
    [InlineData(new[] { 44 }, new[] { 0, 1, 4, 5, 8, 9 }, false)]
    [InlineData(new[] { 48, 51 }, new[] { 0, 1, 2, 3 }, true)]
    [InlineData(new[] { 40, 41, 44, 45, 36, 37 }, new[] { 0, 1, 2, 3 }, true)]
    [InlineData(new[] { 44 }, new[] { 0, 1, 2, 3 }, false)]
    [InlineData(new[] { 48, 49, 50 }, new[] { 0, 1, 2, 3 }, false)]
    [InlineData(new[] { 36, 37, 38, 39 }, new[] { 0, 1, 4, 5, 8, 9, 12, 13 }, true)]
    [InlineData(new[] { 48, 51 }, new[] { 0, 1, 4, 5, 8, 9, 12, 13 }, true)]
    [InlineData(new[] { 36, 37, 38, 39 }, new[] { 0, 1, 4, 5, 8, 9 }, false)]
    public void APlayBeatsTheBoardOrIsRefused(int[] board, int[] cards, bool beats)
    {
        Assert.Equal(beats, TlmnRule.canGambleCards(Cards(board), Cards(cards)));
    }

    [Theory]
    // The weakest beating set holding the tapped card, or null.
    [InlineData(new[] { 9 }, new[] { 0, 12, 13, 51 }, -1, new[] { 12 })]
    [InlineData(new[] { 9 }, new[] { 0, 12, 13, 51 }, 51, new[] { 51 })]
    [InlineData(new[] { 9 }, new[] { 0, 12, 13, 51 }, 0, null)]
    [InlineData(new[] { 9, 13, 17 }, new[] { 0, 4, 8, 16, 20, 24 }, 20, new[] { 16, 20, 24 })]
    [InlineData(new[] { 20, 21 }, new[] { 1, 24, 26, 27 }, 27, new[] { 24, 27 })]
    [InlineData(new[] { 51 }, new[] { 0, 1, 4, 5, 8, 9, 40 }, 4, new[] { 0, 1, 4, 5, 8, 9 })]
    [InlineData(new[] { 9, 13, 17 }, new[] { 0, 1, 20, 21, 48 }, -1, null)]
    public void FindsASetThatBeatsTheBoard(int[] board, int[] hand, int tapped, int[] expected)
    {
        List<CCard> cards = Cards(hand);
        List<CCard> set = TlmnRule.getCardsCanGamble(Cards(board), cards, cards.FirstOrDefault(c => c.Value == tapped));
        Assert.Equal(expected, set == null ? null : set.Select(c => c.Value).OrderBy(v => v).ToArray());
    }

    [Theory]
    // Leading: the selection completed into the straight or straight pairs it lies in.
    [InlineData(new[] { 4, 12 }, 12, new[] { 4, 8, 12 })]
    [InlineData(new[] { 0, 1, 8 }, 8, new[] { 0, 1, 4, 5, 8, 9 })]
    [InlineData(new[] { 20, 21 }, 21, new[] { 20, 21 })]
    [InlineData(new[] { 0, 20 }, 20, null)]
    [InlineData(new[] { 40, 48 }, 48, null)]
    public void CompletesTheLeadersSelection(int[] selected, int tapped, int[] expected)
    {
        List<CCard> hand = Cards(0, 1, 4, 5, 8, 9, 12, 20, 21, 40, 44, 48);
        List<CCard> picked = hand.Where(c => selected.Contains(c.Value)).ToList();
        List<CCard> set = TlmnRule.getCardsCanGamble2(hand, picked, hand.First(c => c.Value == tapped));
        Assert.Equal(expected, set == null ? null : set.Select(c => c.Value).OrderBy(v => v).ToArray());
    }
}
