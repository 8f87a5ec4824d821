/*
 * Sub-operation codes for the game's messages, sent under PARAM.SUB_OP; TccHistory sends HISTORY
 * and TccRanking sends RANKING. Values run from 0x00 to 0x0A without gaps.
 */
namespace Photon.LoadBalancing.ObneLio.BaseMiniGame.Games.Tcc
{

    public class TccTag
    {
        
        public const int ERROR = 0x00;
        public const int JOIN_GAME = 0x01;
        public const int START = 0x02;
        public const int GAMBLE = 0x03;
        public const int CHANGE_STATUS_BOARD = 0x04;
        public const int CONFIRM = 0x05;
        public const int OPEN_BOWL = 0x06;
        public const int EXIT_GAME = 0x07;
        public const int RANKING = 0x08;
        public const int HISTORY = 0x09;
        public const int ANOTHER_BET = 0x0A;
    }
}
