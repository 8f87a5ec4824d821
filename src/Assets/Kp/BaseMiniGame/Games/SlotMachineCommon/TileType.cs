/*
 * Slot tiles are numbered from 0, with UNKNOW (-2) and RANDOM (-1) below them.
 */
namespace Assets.Kp.BaseMiniGame.Games.SlotMachineCommon
{
	public enum TileType
	{
		UNKNOW = -2,
		RANDOM = -1,
		SILVER = 0,
		GOLD,
		DIAMOND,
		JEREMEJEVITE,
		RED_BERYL_EMERALD,
		MUSGRAVITE,
		PAINITE,
		BLUE_GARNET,
		RED_DIAMOND,
		WILD,
		SCATTER,
		BONUS
	}
}
