/*
 * Plain response record with result code, message, data, time, signature and request number.
 */
using UnityEngine;

public class CheckOTPResponseData
{
	public int code;
	public string message;
	public string data;
	public string response_time;
	public string sign;
	public string requestNo;
}
