/*
 * Lazily created singleton client for ranking requests. Each Get method builds a RequestBase whose
 * codeRun names the list wanted and sends it through the inherited SendResquest. The base class
 * takes the message tag 401 from getMessageTag.
 */
using Assets.Kp.Base;
using Assets.Kp.Lobby.Fish;
using Assets.Kp.Shared;
using Assets.Kp.Shared.Controllers;
using Holoville.HOTween;
using Kp.Slot.Scripts;
using Photon.LoadBalancing.ObneLio.Games;
using SimpleJSON;
using UnityEngine;

public class Ranking : JsonServiceClient {
    private static Ranking instance;

    public static Ranking GetInstance() {
        if (instance == null) {
            instance = new Ranking();
        }
        return instance;
    }

    public void GetTopGold() {
        RequestBase rq = new RequestBase();
        rq.Data["codeRun"] = "topGold";
        SendResquest(rq);
    }

    public void GetTopZen() {
        RequestBase rq = new RequestBase();
        rq.Data["codeRun"] = "topZen";
        SendResquest(rq);
    }

    protected override int getMessageTag() {
        return 401;
    }
}
