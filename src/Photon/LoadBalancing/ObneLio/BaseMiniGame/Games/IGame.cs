/*
 * Mini-game contract: code, name, enabled flag, sort key and icon, plus hooks for Photon events,
 * sub-coded operation responses and closing.
 */
using ExitGames.Client.Photon;

namespace Photon.LoadBalancing.ObneLio.BaseMiniGame.Games
{
	public interface IGame
	{
		int Code { get; set; }
		string Name { get; set; }
		bool Enable { get; set; }
		int Sort { get; set; }
		string Icon { get; set; }

		void OnEvent(EventData photonEvent);

		void OnOperationResponse(int subOperationCode, OperationResponse operationResponse);

		void OnCloseGame();
	}
}
