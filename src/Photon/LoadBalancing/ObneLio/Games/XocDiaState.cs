/*
 * Round phases numbered 0 to 16; between Empty and EndMatch, five stages each come as a Pre, main
 * and Post triple.
 */
namespace Photon.LoadBalancing.ObneLio.Games
{
	public enum XocDiaState
    {
		Empty = 0,
		PreShakeDish = 1,
		ShakeDish = 2,
		PostShakeDish = 3,
		PreBet = 4,
		Bet = 5,
		PostBet = 6,
		PreDealerSellSlot = 7,
		DealerSellSlot = 8,
		PostDealerSellSlot = 9,
		PreOpenDish = 10,
		OpenDish = 11,
		PostOpenDish = 12,
		PreMatchResult = 13,
		MatchResult = 14,
		PostMatchResult = 15,
		EndMatch = 16,
	}
}
