/*
 * Queues notification messages and shows the head of the queue by writing its text into Content
 * and tweening this object's transform into view and back out. Messages arrive through
 * ShowNotification or through server responses that GotResponse parses as JSON. Messages that are
 * waiting to be shown, whether scheduled or repeating, sit in RepeatMessages. Each frame, Update
 * counts down the head's display time and advances the queue when it runs out, then moves any due
 * waiting message back into the queue. Both collections are static and shared across instances.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Photon.LoadBalancing.ObneLio.Games;
using SimpleJSON;
using UnityEngine;

public class Notification : MonoBehaviour {
    public UILabel Content;
    private static Notification instance;
    private static LinkedList<NotiMsg> MessageQueue = new LinkedList<NotiMsg>();
    private static List<NotiMsg> RepeatMessages = new List<NotiMsg>();

    public static Notification GetInstance()  {
        return instance;
    }

    // Use this for initialization
    void Start() {
        instance = this;
        Content.text = string.Empty;
    }

    void OnDestroy() {
        instance = null;
    }

    IEnumerator test() {
        yield return new WaitForSeconds(5.0f);
        ShowNotification("This is a notification", 1, 999999, 1);
    }

    public void GotResponse(ExitGames.Client.Photon.OperationResponse operation_response) {
        // Parameter 1 of the response must be a JSON string with Type, Message, DisplayDuration,
        // RepeatTimes, RepeatDuration and optionally DisplayTime.
        string json = (string)operation_response.Parameters[1];

        JSONNode data = JSON.Parse(json);
        MessageType type = (MessageType)data["Type"].AsInt;
        if (type == MessageType.SCHEDULE && !String.IsNullOrEmpty((string) data["DisplayTime"])) {
            DateTime time = Convert.ToDateTime((string) data["DisplayTime"]);
            double span = (time - DateTime.Now).TotalSeconds;
            // A DisplayTime 30 s ahead parks the message with repeatCount 30, so Update queues it
            // about 30 s later. Past or missing times fall through to immediate display.
            if (span > 0) {
                RepeatMessages.Add(new NotiMsg((string)data["Message"], data["DisplayDuration"].AsFloat, data["RepeatTimes"].AsInt, data["RepeatDuration"].AsInt, (float)span));
                return;
            }
        }
        ShowNotification((string)data["Message"], data["DisplayDuration"].AsFloat, data["RepeatTimes"].AsInt, data["RepeatDuration"].AsInt);
    }
    public enum MessageType : byte{
		DIRECT,
		SCHEDULE
	}
    public void ShowNotification(string msg, float time = 3, int repeat = 1, int repeatInterval = 0) {
        MessageQueue.AddLast(new NotiMsg(msg, time, repeat, repeatInterval));
        // Animation starts only when the queue goes from empty to one. Later messages wait until
        // Update times out the head.
        if (MessageQueue.Count == 1) {
            startAnimation();
        }
    }

    void ShowNotification(NotiMsg msg) {
        MessageQueue.AddLast(msg);
        if (MessageQueue.Count == 1) {
            startAnimation();
        }
    }

    public void HideCurrentNotification() {
        if (MessageQueue.Count > 0) {
            Holoville.HOTween.HOTween.Kill(gameObject.transform);
            // Put back at y 110, where the fly-out tween ends, so the next message flies in from
            // the hidden position.
            gameObject.transform.localPosition = new Vector3(0f, 110f, 0f);
            showNextMessage();
        } else {
            Content.text = string.Empty;
        }
    }

    void showNextMessage() {
        if (MessageQueue.Count > 0) {
            var msg = MessageQueue.First.Value;
            // Repeat counts total showings. With Repeat 3, the first two showings park the message
            // for RepeatInterval seconds, and the third drops it.
            msg.Repeat--;
            if (msg.Repeat > 0) {
                msg.SetRepeatTime();
                RepeatMessages.Add(msg);
            }
            MessageQueue.RemoveFirst();
        }
        startAnimation();
    }

    void startAnimation() {
        if (MessageQueue.Count > 0) {
            var msg = MessageQueue.First.Value;
            // Both tweens start now, and the fly-out is delayed by stayTime. For Time 3, the
            // message arrives at 0.5 s, leaves at 2 s and is hidden by 2.5 s, before Update's 3 s
            // countdown ends.
            float flyInTime = msg.Time / 6;
            float stayTime = 4f * msg.Time / 6;
            float flyOutTime = msg.Time / 6;
            Content.text = msg.Message;

            Holoville.HOTween.HOTween.To(gameObject.transform, flyInTime,
                new Holoville.HOTween.TweenParms().Prop("localPosition", new Vector3(0f, 0f, 0f)));

            Holoville.HOTween.HOTween.To(gameObject.transform, flyOutTime,
                new Holoville.HOTween.TweenParms().Prop("localPosition", new Vector3(0f, 110f, 0f)).Delay(stayTime));
        } else {
            Content.text = string.Empty;
        }
    }

    void Update() {
        float delta = Time.deltaTime;

        //Wait for current message to end
        if (MessageQueue.Count > 0) {
            var msg = MessageQueue.First.Value;
            msg.SpendTime(delta);
            if (msg.IsTimeOut()) {
                showNextMessage();
            }
        }

        //Check repeat messages
        for (int i = 0; i < RepeatMessages.Count; i++ ) {
            var msg = RepeatMessages[i];
            msg.WaitForRepeat(delta);
            if (msg.IsRepeatTimeOut()) {
                msg.Revive();
                ShowNotification(msg);
                // Swap-with-last removal keeps this O(1) but reorders the list. The i-- makes the
                // swapped-in message get checked in this same pass.
                RepeatMessages[i] = RepeatMessages[RepeatMessages.Count - 1];
                RepeatMessages.RemoveAt(RepeatMessages.Count - 1);
                i--;
            }
        }
    }
}
