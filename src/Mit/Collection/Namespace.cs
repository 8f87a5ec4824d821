// Imported by MiniPokerManager.cs, which uses none of its types.
namespace Mit.Collection
{
}
