/*
 * Turns a server card value into a rank and suit, using a different numbering for each GameCode,
 * and builds the sprite name from them. Cards compare equal by value, rank and suit, and hash by
 * value alone, so they can serve as keys in hash sets and dictionaries.
 */
using System;

public class CCard
{
    public CCard(GameCode game_id, int value, int index)
    {
        // Value, Index and Selected are set for every game. Rank and Suit keep their defaults for
        // a GameCode not handled below, or when the suit index falls outside 0 to 3.
        this.Value = value;
        this.Index = index;
        this.Selected = false;
        // BA_CAY uses values 1 to 36: rank index is (value - 1) % 9 and suit index is (value - 1)
        // / 9, with suits ordered spade, club, heart, diamond. For example, value 10 gives rank 0
        // and CLUB. Value 100 is a special ace of diamonds.
        if (game_id == GameCode.BA_CAY)
        {
            if (value == 100)
            {
                this.Rank = CardRank.ACE;
                this.Suit = CardSuit.DIAMOND;
            }
            else
            {
                this.Rank = (CardRank)((value - 1) % 9);
                int i_suit = (value - 1) / 9;
                if (i_suit == 0)
                {
                    this.Suit = CardSuit.SPADE;
                }
                else if (i_suit == 1)
                {
                    this.Suit = CardSuit.CLUB;

                }
                else if (i_suit == 2)
                {
                    this.Suit = CardSuit.HEART;

                }
                else if (i_suit == 3)
                {
                    this.Suit = CardSuit.DIAMOND;

                }
            }
        }
        else if (game_id == GameCode.TIEN_LEN_MIEN_NAM || game_id == GameCode.TLMN_NEW)
        {
            // Tien Len and SAM use suit = value % 4 (spade, club, diamond, heart) and rank (value
            // / 4 + 2) % 13; value 51 gives rank 1 and HEART.
            this.Rank = (CardRank)((value / 4 + 2) % 13);
            int i_suit = value % 4;
            if (i_suit == 0)
            {
                this.Suit = CardSuit.SPADE;
            }
            else if (i_suit == 1)
            {
                this.Suit = CardSuit.CLUB;
            }
            else if (i_suit == 2)
            {
                this.Suit = CardSuit.DIAMOND;

            }
            else if (i_suit == 3)
            {
                this.Suit = CardSuit.HEART;

            }
        }
        else if (game_id == GameCode.SAM)
        {
            this.Rank = (CardRank)((value / 4 + 2) % 13);
            int i_suit = value % 4;
            if (i_suit == 0)
            {
                this.Suit = CardSuit.SPADE;
            }
            else if (i_suit == 1)
            {
                this.Suit = CardSuit.CLUB;
            }
            else if (i_suit == 2)
            {
                this.Suit = CardSuit.DIAMOND;

            }
            else if (i_suit == 3)
            {
                this.Suit = CardSuit.HEART;

            }
        }
        else if (game_id == GameCode.PHOM)
        {
            // Phom applies no rank offset: value 51 gives rank 12.
            this.Rank = (CardRank)((value / 4 ) % 13);
            int i_suit = value % 4;
            if (i_suit == 0)
            {
                this.Suit = CardSuit.SPADE;
            }
            else if (i_suit == 1)
            {
                this.Suit = CardSuit.CLUB;
            }
            else if (i_suit == 2)
            {
                this.Suit = CardSuit.DIAMOND;

            }
            else if (i_suit == 3)
            {
                this.Suit = CardSuit.HEART;

            }
        }
        else if (game_id == GameCode.POKER)
        {
            // Poker shifts the rank by 1: value 51 gives (12 + 1) % 13 = 0, and HEART.
            this.Rank = (CardRank)((value / 4 + 1) % 13);
            int i_suit = value % 4;
            if (i_suit == 0)
            {
                this.Suit = CardSuit.SPADE;
            }
            else if (i_suit == 1)
            {
                this.Suit = CardSuit.CLUB;
            }
            else if (i_suit == 2)
            {
                this.Suit = CardSuit.DIAMOND;

            }
            else if (i_suit == 3)
            {
                this.Suit = CardSuit.HEART;

            }
        }
    }

    public int Id { get; set; }
    public int Index { get; set; }
    public int Value { get; set; }
    public CardRank Rank { get; set; }
    public CardSuit Suit { get; set; }
    public CardColor Color { get; set; }
    public string SpriteName
    {
        get
        {
            // Joins the rank and suit sprite names from GameConfigs with an underscore.
            return GameConfigs.CardRankSprites[this.Rank] + "_" + GameConfigs.CardSuitSprites[this.Suit];
        }
    }

    public bool Selected { get; set; }

    public override bool Equals(object obj)
    {
        CCard card = obj as CCard;

        if (card == null)
        {
            return false;
        }

        // Also true for the same instance, through object.Equals; null or non-CCard arguments
        // return false above.
        return ((this.Value == card.Value && this.Rank == card.Rank && this.Suit == card.Suit) || base.Equals(obj));
    }

    public override int GetHashCode()
    {
        // Hashing by Value alone stays consistent with Equals, which needs equal values for
        // distinct instances.
        return this.Value.GetHashCode();
    }
}
