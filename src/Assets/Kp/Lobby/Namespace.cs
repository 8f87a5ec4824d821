// Imported by RankingItem.cs, which uses none of its types.
namespace Assets.Kp.Lobby
{
}
