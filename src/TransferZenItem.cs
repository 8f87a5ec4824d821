/*
 * Holds an id, zen amount, reason and OTP code for one transfer.
 */
using UnityEngine;

public class TransferZenItem
{
	public string	Id;
	public long		Zen;
	public string	Reason;
	public string	OTPCode;

	public TransferZenItem ()
	{

	}
}
