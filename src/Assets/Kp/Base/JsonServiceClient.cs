/*
 * Base class for services that exchange JSON with the server over Photon. Each subclass supplies
 * its message tag. SendResquest stamps a reqId on each request and serializes it into the JSON
 * parameter. GotResponse deserializes the same parameter from a reply and hands the result to
 * OnGotResponse when a handler is attached.
 */
using ExitGames.Client.Photon;
using System;
using System.Collections.Generic;
using SimpleJSON;
using Photon.LoadBalancing.ObneLio.Games;

namespace Assets.Kp.Base
{
    public abstract class JsonServiceClient
    {
        public const bool DEBUG = false;
        public Action<ResponseBase> OnGotResponse;

        /// <summary>
        /// Static, so request ids keep increasing across every subclass and service; the first
        /// request sent gets 1.
        /// </summary>
        private static int nextReqId = 1;

        public virtual void GotResponse(OperationResponse opResponse)
        {
            ResponseBase _response = GetResponse(opResponse);
            if (OnGotResponse != null)
            {
                OnGotResponse(_response);
            }
        }

        protected void SendResquest(RequestBase request)
        {
            request.Data["reqId"] = new JSONData(nextReqId++);
            Dictionary<byte, object> _requestData = new Dictionary<byte, object>();
            _requestData[(byte)ParamterCode.JSON] = RequestBase.DoSeriallize(request);
            NetworkController.sendMessage(getMessageTag(), _requestData);
        }

        protected abstract int getMessageTag();

        //response la dang json
        protected ResponseBase GetResponse(OperationResponse operation_response)
        {
            byte[] _byteData = (byte[])operation_response[(byte)ParamterCode.JSON];
            return ResponseBase.DoDeseriallize(_byteData);
        }
    }
}
