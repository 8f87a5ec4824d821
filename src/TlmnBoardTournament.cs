/// <summary>
/// Same table, registered under the tournament game id instead.
/// </summary>
public class TlmnBoardTournament : TlmnBoardController {

	protected override void Awake() {
		GameId = GameCode.TLMN_NEW;
	}
}
