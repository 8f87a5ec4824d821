// Imported by TaiXiuBoardController.cs, which uses none of its types.
namespace photonChat
{
}
