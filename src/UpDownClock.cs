/*
 * Counts whole seconds down and shows them as m:ss. StartCountDown cancels any running countdown
 * first, then runs the ticking coroutine on the board's parent behaviour and calls OnTimeOut when
 * it reaches zero. Stop cancels it before that, so no timeout call happens.
 */
using UnityEngine;
using System.Collections;
using System;

public class UpDownClock : MonoBehaviour
{
	public UILabel ClockLb;
	
	private int RemainTime;
	
	private int MaxTime;
	
	private Coroutine coroutine;
	
	public Action OnTimeOut;

	public UpDownBoard Board;
	
	public void StartCountDown (int timeSecond)
	{
		Stop ();
		
		RemainTime = MaxTime = timeSecond;
		
		setTimeLb ();

		coroutine = Board.getParentBehavior().StartCoroutine (_1sElapse ());
	}
	
	public void Stop ()
	{
		if (coroutine != null) {
			Board.getParentBehavior().StopCoroutine (coroutine);
			
			coroutine = null;
		}
	}
	
	IEnumerator _1sElapse ()
	{
		// A start of 0 skips the loop and calls OnTimeOut straight away.
		while (RemainTime > 0) {
			yield return new WaitForSeconds (1);
			
			RemainTime--;
			
			setTimeLb ();
		}
		
		if (OnTimeOut != null)
			OnTimeOut ();
		
		coroutine = null;
	}
	
	private void setTimeLb ()
	{
		// Example: 75 seconds shows "1:15", and 5 seconds shows "0:05".
		int m = RemainTime / 60;
		int s = RemainTime % 60;
		
		ClockLb.text = m + ":" + s.ToString ("00");
	}
}
