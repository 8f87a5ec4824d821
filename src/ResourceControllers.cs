/*
 * Static slots for prefabs: shared items such as cards and list rows, then one player prefab per
 * game; being static, every scene reads the same values until reassigned.
 */
using UnityEngine;

// The prefabs the game instantiates; the scene sets them before GameConfigs is first read.
public class ResourceControllers
{
	public static GameObject prefabBoardItem;
	/// <summary>
	/// Poker builds both its seat and board card items from this prefab.
	/// </summary>
	public static GameObject prefabCardItem;
	public static GameObject prefabInviteToPlayItem;
	public static GameObject prefabItemMessage;
	public static GameObject prefabFriendItem;
	public static GameObject prefabAdItem;
	public static GameObject prefabBetBalanceItem;
	public static GameObject prefabCotuongCanMove;

	public static GameObject prefabBacayPlayer;
	public static GameObject prefabTlmnPlayer;
	public static GameObject prefabSamPlayer;
	public static GameObject prefabPhomPlayer;
	public static GameObject prefabPokerPlayer;
	public static GameObject prefabXocDiaPlayer;
	public static GameObject prefabCotuongPlayer;
}
