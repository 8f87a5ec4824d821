namespace Photon.LoadBalancing.CommonData
{
    // Sub-operations of the mini-game operation; MiniGame carries a JSON "codeRun" message.
    public enum SubOperationCode
    {
        MiniGame = 1
    }
}
