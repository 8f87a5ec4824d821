// Imported by ChiTietPhien.cs, which uses none of its types.
namespace Photon.LoadBalancing.ObneLio.BaseMiniGame.Games.TaiXiu
{
}
