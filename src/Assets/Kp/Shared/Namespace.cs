// Imported by Ranking.cs, which uses none of its types.
namespace Assets.Kp.Shared
{
}
