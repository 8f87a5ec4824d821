/*
 * Wraps the Photon peer. sendMessage puts the tag into the given dictionary under key 100 and
 * sends it as custom operation 200, logging it first when isDebug is set. Connect stores one
 * callback, subscribes onJoinedRoom and starts NetworkManager's connection.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ExitGames.Client.Photon;
using UnityEngine;

// Sends the game's requests to the server: operation 200, the request tag at key 100.
public class NetworkController : MonoBehaviour
{
	public const byte OPERATION_CODE = 200;
	public const byte TAG_KEY = 100;

	public static NetworkController Instance;
	public static bool isLoggedByAnother = false;

	public bool isDebug;

	private EndCallback onConnected;

	void Awake ()
	{
		Instance = this;
	}

	// Connects to the lobby room (NetworkManager), then calls onConnected once.
	public void Connect (EndCallback onConnected)
	{
		this.onConnected = onConnected;
		// Removing the handler before adding it keeps repeated Connect calls from stacking
		// handlers.
		NetworkManager.Instance.onJoinedRoom -= onJoinedRoom;
		NetworkManager.Instance.onJoinedRoom += onJoinedRoom;
		NetworkManager.Instance.Connect ();
	}

	private void onJoinedRoom ()
	{
		EndCallback callback = onConnected;
		// The callback is cleared before the call, so a later room join does not run it again.
		onConnected = null;
		if (callback != null) {
			callback ();
		}
	}

	public static void sendMessage (int tag, Dictionary<byte, object> data)
	{
		data [TAG_KEY] = tag;
		if (Instance != null && Instance.isDebug) {
			Debug.Log ("Send tag: " + tag + " " + printData (data));
		}
		PhotonNetwork.networkingPeer.OpCustom (OPERATION_CODE, data, true);
	}

	public static string printData (OperationResponse operation_response)
	{
		return printData (operation_response.Parameters);
	}

	private static string printData (Dictionary<byte, object> data)
	{
		return "{" + string.Join (", ", data.Select (pair => pair.Key + ": " + printValue (pair.Value))) + "}";
	}

	private static string printValue (object value)
	{
		// Strings are IEnumerable too, so they are printed whole. Other sequences print as [a, b],
		// recursively, and null prints as "null".
		if (value is string || !(value is IEnumerable)) {
			return value == null ? "null" : value.ToString ();
		}
		return "[" + string.Join (", ", ((IEnumerable)value).Cast<object> ().Select (printValue)) + "]";
	}
}
