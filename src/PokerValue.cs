/*
 * Holds an evaluated hand: its PokerCardType, starting as NONE, and the cards forming it, starting
 * as an empty list.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using Commons;
using UnityEngine;
using Random = UnityEngine.Random;

#endregion

public class PokerValue {
    public PokerValue() {
        Type = PokerCardType.NONE;
        BestCards = new List<CCard>();
    }

    #region  Properties

    public List<CCard> BestCards { get; set; }

    public PokerCardType Type { get; set; }

    #endregion
}
