/*
 * Static lookup tables for laying out and dressing a game table, filled by field initialisers the
 * first time GameConfigs is used and then read by key elsewhere. Most tables are keyed by GameCode
 * and hold one entry per seat. For a given game, the arrays in PlayerUIPositions,
 * MoneyEffectPositions, ResultBalancePositions and ListCardPositions have the same length, so one
 * seat index picks matching entries from each. Every field is public, static and writable, so a
 * change made through one reader is seen by all others. Looking up a game that has no key in a
 * table makes the Dictionary indexer throw KeyNotFoundException, so such lookups need TryGetValue
 * or ContainsKey.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Game configs
/// </summary>
public class GameConfigs
{
    /// <summary>
    /// One position per seat for each game, with the array index as the seat number, so the array
    /// length sets the seat count: six for BA_CAY, nine for POKER, four for the TLMN games and
    /// PHOM, five for SAM, eleven for XOC_DIA and two for CO_TUONG. In every game except CO_TUONG,
    /// seat 0 sits at x 0 below the centre. In BA_CAY, POKER, the TLMN games, PHOM and SAM the
    /// later seats go counter-clockwise from there, e.g. BA_CAY seat 1 at the lower right (450,
    /// -125). XOC_DIA alternates sides instead, with seat 1 at x -173 and seat 2 at x 173. CO_TUONG
    /// puts its two seats at opposite corners.
    /// </summary>
    public static Dictionary<GameCode, Vector3[]> PlayerUIPositions = new Dictionary<GameCode, Vector3[]>()
    {
        { GameCode.BA_CAY, new Vector3[] { new Vector3(0, -230, 0),    //0
                                           new Vector3(450, -125, 0),  //1
                                           new Vector3(450, 125, 0),   //2
                                           new Vector3(0, 260, 0),     //3
                                           new Vector3(-450, 125, 0),  //4
                                           new Vector3(-450, -125, 0)  //5
                                         }
        },
        { GameCode.POKER, new Vector3[] { new Vector3(0, -180, 0), //0
                                          new Vector3(210, -180, 0), //1
                                          new Vector3(450, -90, 0), //2
                                          new Vector3(450, 150, 0), //3
                                          new Vector3(210, 260, 0), //4
                                          new Vector3(-210, 260, 0), //5
                                          new Vector3(-450, 150, 0), //6
                                          new Vector3(-450, -90, 0), //7
                                          new Vector3(-210, -180, 0) //8
                                        }
        },
        { GameCode.TIEN_LEN_MIEN_NAM, new Vector3[] { new Vector3(0, -230, 0),     //0
                                           new Vector3(510, 30, 0),    //1
                                           new Vector3(0, 280, 0)   ,  //2
                                           new Vector3(-510, 30, 0)  //3
                                         }
        },
        { GameCode.TLMN_NEW, new Vector3[] { new Vector3(0, -230, 0),     //0
                                           new Vector3(510, 30, 0),    //1
                                           new Vector3(0, 280, 0)   ,  //2
                                           new Vector3(-510, 30, 0)  //3
                                         }
        },
        { GameCode.PHOM, new Vector3[] { new Vector3(0, -230, 0),     //0
                                           new Vector3(510, 30, 0),    //1
                                           new Vector3(0, 280, 0)   ,  //2
                                           new Vector3(-510, 30, 0)  //3
                                         }
        },
        { GameCode.SAM, new Vector3[] { new Vector3(0, -220, 0),     //0
                                        new Vector3(510, 30, 0),   //1
                                        new Vector3(350, 260, 0)   ,  //2
                                        new Vector3(-340, 260, 0),
                                        new Vector3(-510, 30, 0)  //4
                                      }
        },
        { GameCode.XOC_DIA, new Vector3[] { new Vector3(0, -253f, 0),
                                           new Vector3(-173f, -253f, 0),
                                           new Vector3(173f, -253f, 0),
                                           new Vector3(-450f, -181f, 0),
                                           new Vector3(450f, -181f, 0),
                                           new Vector3(-533f, 0, 0),
                                           new Vector3(533f, 0, 0),
                                           new Vector3(-450f, 181f, 0),
                                           new Vector3(450f, 181f, 0),
                                           new Vector3(-200, 290, 0),
                                           new Vector3(200,290, 0)
                                         }
        },
        { GameCode.CO_TUONG, new Vector3[] { new Vector3(-563, -173, 0),    
                                            new Vector3(559, 193, 0),
                                         }
        },
    };

    /// <summary>
    /// Money effect offsets, one per seat, in the same order and count as PlayerUIPositions. In
    /// BA_CAY and the four-seat games the x sign is opposite to the seat's side. For example,
    /// BA_CAY seat 1, on the right at x 450, gets x -125, while seat 4, on the left at x -450, gets
    /// x 135; in TLMN seat 1 gets -120 and seat 3 gets 125. XOC_DIA repeats the values of seats 2
    /// to 5 for seats 6 to 9, and POKER seats 0, 1 and 8 share (40, 65, 0).
    /// </summary>
    public static Dictionary<GameCode, Vector3[]> MoneyEffectPositions = new Dictionary<GameCode, Vector3[]>()
    {
        { GameCode.BA_CAY, new Vector3[] { new Vector3(115, 90, 0),    //0
                                           new Vector3(-125, -5, 0),  //1
                                           new Vector3(-130, -50, 0),   //2
                                           new Vector3(-130, -60, 0),     //3
                                           new Vector3(135, -50, 0),  //4
                                           new Vector3(135, -5, 0)  //5
                                         }
        },
        { GameCode.POKER, new Vector3[] { new Vector3(40, 65, 0), //0
                                          new Vector3(40, 65, 0), //1
                                          new Vector3(-42, 59, 0), //2
                                          new Vector3(-90, -45, 0), //3
                                          new Vector3(-10, -155, 0), //4
                                          new Vector3(80, -155, 0), //5
                                          new Vector3(170, -50, 0), //6
                                          new Vector3(125, 60, 0), //7
                                          new Vector3(40, 65, 0) //8
                                        }
        },
        { GameCode.TIEN_LEN_MIEN_NAM, new Vector3[] { new Vector3(100, 100, 0),     //0
                                           new Vector3(-120, -5, 0),    //1
                                           new Vector3(-130, -100, 0)   ,  //2
                                           new Vector3(125, -5, 0)  //3
                                         }
        },
        { GameCode.TLMN_NEW, new Vector3[] { new Vector3(100, 100, 0),     //0
                                           new Vector3(-120, -5, 0),    //1
                                           new Vector3(-130, -100, 0)   ,  //2
                                           new Vector3(125, -5, 0)  //3
                                         }
        },
        { GameCode.SAM, new Vector3[] { new Vector3(100, 100, 0),     //0
                                        new Vector3(-120, -5, 0),   //1
                                        new Vector3(120, -100, 0)   ,  //2
                                        new Vector3(-100, -100, 0),
                                        new Vector3(125, -5, 0)  //4
                                      }
        },
        { GameCode.PHOM, new Vector3[] { new Vector3(100, 100, 0),     //0
                                           new Vector3(-120, -5, 0),    //1
                                           new Vector3(-130, -100, 0)   ,  //2
                                           new Vector3(125, -5, 0)  //3
                                         }
        },
        { GameCode.XOC_DIA, new Vector3[] { new Vector3(115, 90, 0),    
                                           new Vector3(-125, -5, 0),  
                                           new Vector3(-130, -50, 0),   
                                           new Vector3(-130, -60, 0),     
                                           new Vector3(135, -50, 0),  
                                           new Vector3(135, -5, 0),  
                                           new Vector3(-130, -50, 0),  
                                           new Vector3(-130, -60, 0),     
                                           new Vector3(135, -50, 0),  
                                           new Vector3(135, -5, 0),
                                           new Vector3(135, -5, 0)                                              
                                         }
        },
                { GameCode.CO_TUONG, new Vector3[] { new Vector3(115, 90, 0),    
                                           new Vector3(115, -90, 0),  
                                         }
        },
    }; 

    /// <summary>
    /// Result balance offsets, one per seat. Outside POKER only y varies, and it is always 90 or
    /// -135, except for CO_TUONG, which uses 90 and -90. In TLMN, TLMN_NEW and PHOM only seat 2,
    /// the top seat at y 280, takes -135. In XOC_DIA the four highest seats, 7 to 10 at y 181 and
    /// 290, take -135 and all the others take 90. BA_CAY simply alternates 90 and -135 by seat.
    /// POKER uses small per-seat offsets in both x and y instead.
    /// </summary>
    public static Dictionary<GameCode, Vector3[]> ResultBalancePositions = new Dictionary<GameCode, Vector3[]>()
    {
        { GameCode.BA_CAY, new Vector3[] { new Vector3(0, 90, 0),    //0
                                           new Vector3(0, -135, 0),  //1
                                           new Vector3(0, 90, 0),   //2
                                           new Vector3(0, -135, 0),     //3
                                           new Vector3(0, 90, 0),  //4
                                           new Vector3(0, -135, 0)  //5
                                         }
        },
        { GameCode.POKER, new Vector3[] { new Vector3(60, 15, 0), 
                                          new Vector3(45, -15, 0), 
                                          new Vector3(-15, -25, 0),
                                          new Vector3(-25, -25, 0),
                                          new Vector3(-25, -25, 0),
                                          new Vector3(-25, -30, 0),
                                          new Vector3(-25, -30, 0),
                                          new Vector3(-25, -30, 0),
                                          new Vector3(60, 10, 0) 
                                        }
        },
        { GameCode.TIEN_LEN_MIEN_NAM, new Vector3[] { new Vector3(0, 90, 0),     //0
                                           new Vector3(0, 90, 0),    //1
                                           new Vector3(0, -135, 0)   ,  //2
                                           new Vector3(0, 90, 0)  //3
                                         }
        },
        { GameCode.TLMN_NEW, new Vector3[] { new Vector3(0, 90, 0),     //0
                                           new Vector3(0, 90, 0),    //1
                                           new Vector3(0, -135, 0)   ,  //2
                                           new Vector3(0, 90, 0)  //3
                                         }
        },
        { GameCode.SAM, new Vector3[] { new Vector3(0, 90, 0),     //0
                                        new Vector3(0, 90, 0),   //1
                                        new Vector3(0, -135, 0)   ,  //2
                                        new Vector3(0, -135, 0),
                                        new Vector3(0, 90, 0)  //4
                                      }
        },
        { GameCode.PHOM, new Vector3[] { new Vector3(0, 90, 0),     //0
                                           new Vector3(0, 90, 0),    //1
                                           new Vector3(0, -135, 0)   ,  //2
                                           new Vector3(0, 90, 0)  //3
                                         }
        },
        { GameCode.XOC_DIA, new Vector3[] {new Vector3(0, 90, 0),    
                                           new Vector3(0, 90, 0),  
                                           new Vector3(0, 90, 0),   
                                           new Vector3(0, 90, 0),     
                                           new Vector3(0, 90, 0),  
                                           new Vector3(0, 90, 0),  
                                           new Vector3(0, 90, 0),  
                                           new Vector3(0, -135, 0),     
                                           new Vector3(0, -135, 0),  
                                           new Vector3(0, -135, 0),
                                           new Vector3(0, -135, 0)                                              
                                         }
        },
                { GameCode.CO_TUONG, new Vector3[] { new Vector3(0, 90, 0),      
                                           new Vector3(0, -90, 0),  
                                         }
        },
    }; 

    #region Card lists
    /// <summary>
    /// First per-seat set of card offsets. BA_CAY, XOC_DIA and CO_TUONG hold only zero vectors. In
    /// the TLMN games and PHOM the x sign points toward the middle: seat 1 on the right gets x -130
    /// and seat 3 on the left gets x 127. SAM does the same for its two top seats, with seat 2 at x
    /// 350 getting -130 and seat 3 at x -340 getting 130. Seat 2 in the four-seat games uses (130,
    /// 0), with no y drop, unlike the -40 of the other seats.
    /// </summary>
    public static Dictionary<GameCode, Vector3[]> ListCardPositions = new Dictionary<GameCode, Vector3[]>()
    {
        { GameCode.BA_CAY, new Vector3[] { new Vector3(0, 0, 0),    //0
                                           new Vector3(0, 0, 0),  //1
                                           new Vector3(0, 0, 0),   //2
                                           new Vector3(0, 0, 0),     //3
                                           new Vector3(0, 0, 0),  //4
                                           new Vector3(0, 0, 0)  //5
                                         } 
        },
        { GameCode.POKER, new Vector3[] { new Vector3(70, -10, 0), //0
                                          new Vector3(70, -10, 0), //1
                                          new Vector3(-70, -10, 0), //2
                                          new Vector3(-70, -10, 0), //3
                                          new Vector3(70, -10, 0), //4
                                          new Vector3(-70, -10, 0), //5
                                          new Vector3(70, -10, 0), //6
                                          new Vector3(70, -10, 0), //7
                                          new Vector3(70, -10, 0) //8
                                        }
        },
        { GameCode.TIEN_LEN_MIEN_NAM, new Vector3[] { new Vector3(140, -40, 0),    //0
                                                    new Vector3(-130, -40, 0),  //1
                                                    new Vector3(130, 0, 0),   //2
                                                    new Vector3(127, -40, 0)     //3
                                                  } 
        },
        { GameCode.TLMN_NEW, new Vector3[] { new Vector3(140, -40, 0),    //0
                                                    new Vector3(-130, -40, 0),  //1
                                                    new Vector3(130, 0, 0),   //2
                                                    new Vector3(127, -40, 0)     //3
                                                  } 
        },
        { GameCode.SAM, new Vector3[] { new Vector3(140, -40, 0),    //0
                                        new Vector3(-130, -40, 0),  //1
                                        new Vector3(-130, -40, 0),   //2
                                        new Vector3(130, -40, 0),
                                        new Vector3(127, -40, 0)
                                      }
        },
        { GameCode.PHOM, new Vector3[] { new Vector3(140, -40, 0),    //0
                                                    new Vector3(-130, -40, 0),  //1
                                                    new Vector3(130, 0, 0),   //2
                                                    new Vector3(127, -40, 0)     //3
                                                  } 
        },
        { GameCode.XOC_DIA, new Vector3[] { new Vector3(0, 0, 0),    
                                           new Vector3(0, 0, 0),  
                                           new Vector3(0, 0, 0),   
                                           new Vector3(0, 0, 0),     
                                           new Vector3(0, 0, 0),  
                                           new Vector3(0, 0, 0),  
                                           new Vector3(0, 0, 0),  
                                           new Vector3(0, 0, 0),     
                                           new Vector3(0, 0, 0),  
                                           new Vector3(0, 0, 0),
                                           new Vector3(0, 0, 0)                                              
                                         }
        },
                { GameCode.CO_TUONG, new Vector3[] { new Vector3(0, 0, 0),  
                                           new Vector3(0, 0, 0),  
                                         }
        },
    }; 

    /// <summary>
    /// A second set of card offsets with keys for six games only, so a XOC_DIA or CO_TUONG lookup
    /// here throws. POKER repeats its ListCardPositions values exactly, BA_CAY and SAM are all
    /// zero, and the TLMN games move only seat 2, to y -170. PHOM alone uses large values, running
    /// from x -290 to 580, which span much of the width of its seat layout.
    /// </summary>
    public static Dictionary<GameCode, Vector3[]> ListCardPositions2 = new Dictionary<GameCode, Vector3[]>()
    {
        { GameCode.BA_CAY, new Vector3[] { new Vector3(0, 0, 0),    //0
                                           new Vector3(0, 0, 0),  //1
                                           new Vector3(0, 0, 0),   //2
                                           new Vector3(0, 0, 0),     //3
                                           new Vector3(0, 0, 0),  //4
                                           new Vector3(0, 0, 0)  //5
                                         } 
        },
        { GameCode.POKER, new Vector3[] { new Vector3(70, -10, 0), //0
                                          new Vector3(70, -10, 0), //1
                                          new Vector3(-70, -10, 0), //2
                                          new Vector3(-70, -10, 0), //3
                                          new Vector3(70, -10, 0), //4
                                          new Vector3(-70, -10, 0), //5
                                          new Vector3(70, -10, 0), //6
                                          new Vector3(70, -10, 0), //7
                                          new Vector3(70, -10, 0) //8
                                        }
        },
        { GameCode.TIEN_LEN_MIEN_NAM, new Vector3[] { new Vector3(0, 0, 0),    //0
                                                    new Vector3(0, 0, 0),  //1
                                                    new Vector3(0, -170, 0),   //2
                                                    new Vector3(0, 0, 0)     //3
                                                  } 
        },
        { GameCode.TLMN_NEW, new Vector3[] { new Vector3(0, 0, 0),    //0
                                                    new Vector3(0, 0, 0),  //1
                                                    new Vector3(0, -170, 0),   //2
                                                    new Vector3(0, 0, 0)     //3
                                                  } 
        },
        { GameCode.SAM, new Vector3[] { new Vector3(0, 0, 0),    //0
                                        new Vector3(0, 0, 0),  //1
                                        new Vector3(0, 0, 0),   //2
                                        new Vector3(0, 0, 0),
                                        new Vector3(0, 0, 0)
                                      }
        },
        { GameCode.PHOM, new Vector3[] { new Vector3(580, 110, 0),    //0
                                                    new Vector3(-290, 90, 0),  //1
                                                    new Vector3(-290, -160, 0),   //2
                                                    new Vector3(220, -160, 0)     //3
                                                  } 
        }
    }; 

    /// <summary>
    /// A third card offset set that exists only for PHOM, with one entry per PHOM seat; any other
    /// GameCode throws on lookup. Seat 0, for example, sits at x 325, between the 140 of the first
    /// set and the 580 of the second.
    /// </summary>
    public static Dictionary<GameCode, Vector3[]> ListCardPositions3 = new Dictionary<GameCode, Vector3[]>()
    {
        { GameCode.PHOM, new Vector3[] { new Vector3(325, 120, 0),    
                                                    new Vector3(-290, -35, 0),  
                                                    new Vector3(130, -60, 0),   
                                                    new Vector3(220, -35, 0)     
                                                  } 
        }
    }; 
    #endregion

    /// <summary>
    /// Per-game index orders with the same length as that game's seat arrays, and every value below
    /// that length, so each value can index those arrays. The BA_CAY array, for instance, holds
    /// each of its seats 0 to 5 exactly once. Its entry 1 holds 3, and BA_CAY seat 3 in
    /// PlayerUIPositions is (0, 260, 0), the top centre; entries 2 and 3 then name the upper right
    /// and upper left seats.
    /// </summary>
    public static Dictionary<GameCode, int[]> ClientPositions = new Dictionary<GameCode, int[]>()
    {
        { GameCode.BA_CAY, new int[] { 0, 3, 2, 4, 1, 5 }
        },
        { GameCode.POKER, new int[] { 0, 1, 4, 5, 8, 2, 3, 6, 7 }
        },
        { GameCode.TIEN_LEN_MIEN_NAM, new int[] { 0, 2, 1, 3 }
        },
        { GameCode.TLMN_NEW, new int[] { 0, 2, 1, 3 }
        },
        { GameCode.SAM, new int[] { 0, 2, 1, 3, 4 }
        },
        { GameCode.PHOM, new int[] { 0, 2, 1, 3 }
        },
        { GameCode.XOC_DIA, new int[] {0, 1, 3, 5, 7, 9, 10, 8, 6, 4, 2 }
        },
        { GameCode.CO_TUONG, new int[] {0, 1 }
        },
    };

	/// <summary>
	/// Icon names for the eight table games, the same keys that have seat layouts above. TLMN_NEW
	/// has its own icon name even though its seat data copies TIEN_LEN_MIEN_NAM.
	/// </summary>
	public static Dictionary<GameCode, string> GameItemMainBackgrounds = new Dictionary<GameCode, string>()
    {
		{ GameCode.BA_CAY, "icon_game_ba_cay"},
        { GameCode.TIEN_LEN_MIEN_NAM, "icon_game_tien_len_mien_nam" },
		{ GameCode.TLMN_NEW, "icon_game_tlmn_arena" },
        { GameCode.SAM, "icon_game_sam"},
        { GameCode.PHOM, "icon_game_phom"},
        { GameCode.POKER, "icon_game_poker"},
        { GameCode.XOC_DIA, "icon_game_xoc_dia"},
        { GameCode.CO_TUONG, "icon_game_co_tuong"},
    };

    /// <summary>
    /// Icon names for the five mini games. None of these keys appears in the seat tables, so no
    /// layout data exists for them here.
    /// </summary>
    public static Dictionary<GameCode, string> GameItemMiniBackgrounds = new Dictionary<GameCode, string>()
    {
		{ GameCode.SLOT_MACHINE, "icon_game_slotmachine"},
        { GameCode.TOM_CUA_CA, "icon_game_bau_cua" },
        { GameCode.TAI_XIU, "icon_game_tai_xiu"},
        { GameCode.MINI_POKER, "icon_game_mini_poker" },
        { GameCode.UP_DOWN, "icon_game_tren_duoi" },
    };

    /// <summary>
    /// A second sprite name per mini game, with the same five keys as GameItemMiniBackgrounds;
    /// every name starts with "circle-".
    /// </summary>
    public static Dictionary<GameCode, string> GMiniInBoard = new Dictionary<GameCode, string>()
    {
		{ GameCode.SLOT_MACHINE, "circle-slot"},
        { GameCode.TOM_CUA_CA, "circle-Tomcuaca" },
        { GameCode.TAI_XIU, "circle-taixiu"},
        { GameCode.MINI_POKER, "circle-minipoker" },
        { GameCode.UP_DOWN, "circle-trenduoi" },
    };

	/// <summary>
	/// Display names for the same five mini games. Some hold Vietnamese text with diacritics, so
	/// the source file must be saved in an encoding that keeps those characters.
	/// </summary>
	public static Dictionary<GameCode, string> GMiniName = new Dictionary<GameCode, string>()
    {
		{ GameCode.SLOT_MACHINE, "Slotmachine"},
        { GameCode.TOM_CUA_CA, "Bầu cua" },
        { GameCode.TAI_XIU, "Tài xỉu"},
        { GameCode.MINI_POKER, "Minipoker" },
        { GameCode.UP_DOWN, "Trên Dưới" },
    };
    /// <summary>
    /// Player prefab for each table game. The values are read from ResourceControllers once, when
    /// GameConfigs is initialised. The dictionary therefore keeps the references those fields held
    /// at that moment and does not see later assignments to them; an entry whose field was still
    /// null then stays null. TIEN_LEN_MIEN_NAM and TLMN_NEW share one prefab.
    /// </summary>
    public static Dictionary<GameCode, GameObject> PlayerUIs = new Dictionary<GameCode, GameObject>()
    {
        { GameCode.BA_CAY, ResourceControllers.prefabBacayPlayer },
        { GameCode.TIEN_LEN_MIEN_NAM, ResourceControllers.prefabTlmnPlayer },
        { GameCode.TLMN_NEW, ResourceControllers.prefabTlmnPlayer },
        { GameCode.SAM, ResourceControllers.prefabSamPlayer },
        { GameCode.PHOM, ResourceControllers.prefabPhomPlayer},
        { GameCode.POKER, ResourceControllers.prefabPokerPlayer},
        { GameCode.XOC_DIA, ResourceControllers.prefabXocDiaPlayer},
        { GameCode.CO_TUONG, ResourceControllers.prefabCotuongPlayer},
    };

    /// <summary>
    /// Rank part of a card sprite name: digits for TWO to TEN, "1" for ACE, and a single lower-case
    /// letter for each face card.
    /// </summary>
    public static Dictionary<CardRank, string> CardRankSprites = new Dictionary<CardRank, string>()
    {
        { CardRank.ACE, "1" },
        { CardRank.TWO, "2" },
        { CardRank.THREE, "3" },
        { CardRank.FOUR, "4" },
        { CardRank.FIVE, "5" },
        { CardRank.SIX, "6" },
        { CardRank.SEVEN, "7" },
        { CardRank.EIGHT, "8" },
        { CardRank.NINE, "9" },
        { CardRank.TEN, "10" },
        { CardRank.JACK, "j" },
        { CardRank.QUEEN, "q" },
        { CardRank.KING, "k" }
    };

    /// <summary>
    /// Suit part of a card sprite name, one string for each of the four listed CardSuit values.
    /// </summary>
    public static Dictionary<CardSuit, string> CardSuitSprites = new Dictionary<CardSuit, string>()
    {
        { CardSuit.SPADE, "bich" },
        { CardSuit.CLUB, "chuon" },
        { CardSuit.DIAMOND, "ro" },
        { CardSuit.HEART, "co" }
    };

    /// <summary>
    /// Three fixed card positions for a BA_CAY hand, matching its three cards per player in
    /// NumCardsPerPlayer; index i here pairs with index i in BaCayCardRotations.
    /// </summary>
    public static Vector3[] BaCayCardPositions = new Vector3[] {
        new Vector3(-25, -3, 0),
        new Vector3(0, 0, 0),
        new Vector3(25, -10, 0),
    };

    /// <summary>
    /// Rotations about z that fan the three BA_CAY cards. The left card at x -25 turns 25 degrees
    /// counter-clockwise, the middle card stays upright and the right card at x 25 turns 20 degrees
    /// clockwise, since a positive z angle in Unity turns counter-clockwise in the usual 2D view.
    /// </summary>
    public static Quaternion[] BaCayCardRotations = new Quaternion[] {
        Quaternion.Euler(0, 0, 25),
        Quaternion.Euler(0, 0, 0),
        Quaternion.Euler(0, 0, -20)
    };
    #region POKER
    /// <summary>
    /// Two card positions for POKER, matching its two cards per player. The explicit size [2] makes
    /// the compiler reject an initialiser with any other count.
    /// </summary>
    public static Vector3[] PokerCardPositions = new Vector3[2] {
        new Vector3(-13, 0, 0),
        new Vector3(18, 0, 0),
    };

    /// <summary>
    /// Fan angles for those two cards: 20 degrees counter-clockwise for the left card at x -13 and
    /// 15 degrees clockwise for the right card at x 18, paired by index as in the BA_CAY arrays.
    /// </summary>
    public static Quaternion[] PokerCardRotations = new Quaternion[] {
        Quaternion.Euler(0, 0, 20),
        Quaternion.Euler(0, 0, -15)
    };
    #endregion
    /// <summary>
    /// Fixed step of 0.17 along x only. Its scale is far below that of the position tables, whose
    /// entries run into the hundreds.
    /// </summary>
    public static Vector3 CardOnHandOffset = new Vector3(0.17f, 0, 0);

    /// <summary>
    /// Step of 0.08 along x, under half of CardOnHandOffset, so it packs cards more tightly than
    /// that step.
    /// </summary>
    public static Vector3 CardOnBoardOffset = new Vector3(0.08f, 0, 0);
    /// <summary>
    /// A slightly narrower x step of 0.066 than CardOnBoardOffset.
    /// </summary>
    public static Vector3 CardOnBoardOffset2 = new Vector3(0.066f, 0, 0);
    /// <summary>
    /// Step of 0.12 along y with no x component, for spacing along the vertical axis rather than
    /// the horizontal one.
    /// </summary>
    public static Vector3 CardOnBoardOffsetY = new Vector3(0, 0.12f, 0);

    /// <summary>
    /// Cards per player for six games; XOC_DIA and CO_TUONG have no key, so looking them up throws.
    /// The counts for BA_CAY (3) and POKER (2) match the lengths of BaCayCardPositions and
    /// PokerCardPositions.
    /// </summary>
    public static Dictionary<GameCode, int> NumCardsPerPlayer = new Dictionary<GameCode, int>()
    {
        { GameCode.BA_CAY,  3 },
        { GameCode.TIEN_LEN_MIEN_NAM, 13 },
        { GameCode.TLMN_NEW, 13 },
        { GameCode.SAM, 10 },
        { GameCode.POKER, 2},
        { GameCode.PHOM, 26},
    };

    /// <summary>
    /// One position per game. BA_CAY and POKER keep the origin, while the other four put it left of
    /// centre at y -250, e.g. (-480, -250, 0) for the TLMN games against seat 0's (0, -230, 0) in
    /// PlayerUIPositions. Only these six games have keys.
    /// </summary>
    public static Dictionary<GameCode, Vector3> MinePlayerPositionWhenPlaying = new Dictionary<GameCode, Vector3>()
    {
        { GameCode.BA_CAY, new Vector3(0, 0, 0) },
        { GameCode.POKER, new Vector3(0, 0, 0) },
        { GameCode.TIEN_LEN_MIEN_NAM, new Vector3(-480, -250, 0) },
        { GameCode.TLMN_NEW, new Vector3(-480, -250, 0) },
        { GameCode.SAM, new Vector3(-360, -250, 0) },
        { GameCode.PHOM, new Vector3(-360, -250, 0) },
    };

    /// <summary>
    /// Opaque colour given as byte channels with alpha 255; Color32 converts implicitly wherever a
    /// Color is expected.
    /// </summary>
    public static Color32 KilledCardColor = new Color32(255, 215, 82, 255);
    /// <summary>
    /// Per-seat values, only ever 0 or 1, listed per game in seat order. In BA_CAY, seats 1 to 3
    /// (the two right seats and the top seat) hold 1, and the bottom and left seats hold 0. The
    /// four-seat games give 1 to seats 1 and 2 in the same way. CO_TUONG has no key in this table.
    /// </summary>
    public static Dictionary<GameCode, List<int>> PanelChatIndexs = new Dictionary<GameCode, List<int>>()
    {
        { GameCode.BA_CAY,  new List<int>{ 0, 1, 1, 1, 0, 0 }},
        { GameCode.POKER,  new List<int>{ 0, 1, 1, 0, 0 }},
        { GameCode.TIEN_LEN_MIEN_NAM, new List<int>{ 0, 1, 1, 0 }},
        { GameCode.TLMN_NEW, new List<int>{ 0, 1, 1, 0 }},
        { GameCode.SAM, new List<int>{ 0, 1, 1, 0 ,1} },
        { GameCode.PHOM, new List<int>{ 0, 1, 1, 0} },
        { GameCode.XOC_DIA, new List<int>{ 0, 1, 1, 1, 0, 0, 1, 1, 0, 0, 1 }},
    };

    /// <summary>
    /// Sprite name per gift code, seven entries, each formed as "icon_" plus the gift's name in
    /// lower case.
    /// </summary>
    public static Dictionary<GiftInBoardCode, string> GiftSprites = new Dictionary<GiftInBoardCode, string>()
    {
        { GiftInBoardCode.BEER, "icon_beer" },
        { GiftInBoardCode.BEAR, "icon_bear" },
        { GiftInBoardCode.CANDY, "icon_candy" },
        { GiftInBoardCode.COFFEE, "icon_coffee" },
        { GiftInBoardCode.CIGARETTE, "icon_cigarette" },
        { GiftInBoardCode.GRENADE, "icon_grenade" },
        { GiftInBoardCode.ROSE, "icon_rose" }
    };

    /// <summary>
    /// Game states of room
    /// </summary>
    public static Dictionary<RoomStatus, int> RoomStateWidths = new Dictionary<RoomStatus, int>()
    {
        { RoomStatus.EMPTY, 0 },
        { RoomStatus.LOW, 50 },
        { RoomStatus.MEDIUM, 100 },
        { RoomStatus.FULL, 150 }
    };

    /// <summary>
    /// Opaque colour per room status, keyed by the same four statuses as RoomStateWidths above,
    /// whose widths rise by 50 per level from 0 for EMPTY to 150 for FULL. One status therefore
    /// picks a width and colour pair, e.g. MEDIUM gives width 100 and colour (255, 161, 41).
    /// </summary>
    public static Dictionary<RoomStatus, Color32> RoomStateColors = new Dictionary<RoomStatus, Color32>()
    {
        { RoomStatus.EMPTY, new Color32(146, 146, 146, 255) },
        { RoomStatus.LOW, new Color32(164, 193, 82, 255) },
        { RoomStatus.MEDIUM, new Color32(255,161,41, 255) },
        { RoomStatus.FULL, new Color32(186,0,0, 255) }
    };

    /// <summary>
    /// Labels for three TLMN combination types; other TlmnCardType values have no key.
    /// Config.GetText runs only once, during static initialisation of GameConfigs, so these strings
    /// keep whatever it returned then and do not follow later changes to what it returns.
    /// </summary>
    public static Dictionary<TlmnCardType, string> TlmnCardTypeNames = new Dictionary<TlmnCardType, string>()
    {
        { TlmnCardType.FOUR_OF_KIND, Config.GetText("TXT_FOUR_OF_KIND") },
        { TlmnCardType.THREE_STRAIGHT_PAIR, Config.GetText("TXT_THREE_STRAIGHT_PAIR") },
        { TlmnCardType.FOUR_STRAIGHT_PAIR, Config.GetText("TXT_FOUR_STRAIGHT_PAIR") }
    };

    /// <summary>
    /// Five positions in a plain list not keyed by game, so every caller shares one set. The count
    /// matches the five SAM seats, and entries 0, 3 and 4 are equal.
    /// </summary>
    public static List<Vector3> ListIconRegisterKnockPositions = new List<Vector3>() {
        new Vector3(60, 60, 0),
        new Vector3(-60, 60, 0),
        new Vector3(-110, -50, 0),
        new Vector3(60, 60, 0),
        new Vector3(60, 60, 0),
    };
    /// <summary>
    /// Nine positions in a list not keyed by game, the same count as the POKER seat arrays.
    /// </summary>
    public static List<Vector3> ListIconDealerPositions = new List<Vector3>() {
        new Vector3(-65, 45, 0),
        new Vector3(-60, 45, 0),
        new Vector3(-75, 0, 0),
        new Vector3(-10, -70, 0),
        new Vector3(15, -80, 0),
        new Vector3(80, -30, 0),
        new Vector3(75, -10, 0),
        new Vector3(5, 75, 0),
        new Vector3(-70, 45, 0),
    };
}
