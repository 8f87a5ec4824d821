// Imported by Ranking.cs, which uses none of its types.
namespace Kp.Slot.Scripts
{
}
