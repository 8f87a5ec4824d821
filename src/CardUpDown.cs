/*
 * Drives one card of a falling card strip. While DoFall is set, Update moves the card down each
 * frame, building speed by Acceleration up to FallSpeed. Once it drops below ToY, a coroutine run
 * on the board's parent behaviour places it 222 units above FrontCard, gives it a random face that
 * differs from FrontCard's, and calls OnRestart. SetCard turns a number and a type into the sprite
 * name, and a number of 0 means a random face.
 */
using UnityEngine;
using System.Collections;
using System;

public class CardUpDown : MonoBehaviour
{
	
	public int Number;

	public int Type;

	public UISprite CardSprite;

	public bool RandomNext = true;

	bool doFall = false;

	public float FromY;

	public float ToY;

	public CardUpDown FrontCard;

	private static Vector3 Center = new Vector3(0, -2.75f, 0);

	public Action OnRestart;

	public UpDownBoard Board;

	[Range(100, 200)]
	private float Acceleration = 3000;

	private float cSpeed;

	[Range(2000, 5000)]
	public float FallSpeed = 10;

	public bool DoFall {
		get {
			return doFall;
		}
		set {
			doFall = value;
		}
	}

	void Awake ()
	{
		RandomCard ();
	}

	public void SetAccelerate (bool faster)
	{
		// Only the sign of Acceleration changes. Faster makes speed grow each frame; otherwise
		// speed shrinks toward the floor applied in Update.
		Acceleration = faster ? Mathf.Abs (Acceleration) : -Mathf.Abs (Acceleration);
	}

	public void SetCard (int number, int cardType)
	{
		Number = number;
		Type = cardType;
		// A number of 0 hands off to RandomCard, which calls back here with a drawn face, so
		// Number and Type end up overwritten. Example: SetCard(12, 2) builds "q_bich".
		if (number == 0) {
			RandomCard ();
			return;
		}
		string shortnumer = null;
		string shotstype = null;
		switch (number) {
		case 11 :
			shortnumer = "j";
			break;
		case 12 :
			shortnumer = "q";
			break;
		case 13 :
			shortnumer = "k";
			break;
		default :
			shortnumer = number.ToString ();
			break;
		}
		switch (cardType) {
		case 0 :
			shotstype = "_co";
			break;
		case 1 :
			shotstype = "_ro";
			break;
		case 2 :
			shotstype = "_bich";
			break;
		default :
			shotstype = "_chuon";
			break;
		}
		CardSprite.spriteName = shortnumer + shotstype;
	}

	public void ForceCenter ()
	{
		transform.localPosition = Center;
	}

	public void ForceStart ()
	{
		transform.localPosition = new Vector3 (0, FromY, 0);
	}

	public void ForceEnd ()
	{
		transform.localPosition = new Vector3 (0, ToY);
	}
	
	IEnumerator ToBehindFrontCard ()
	{
		// chờ đến cuối frame trước khi thay đổi nội dung thẻ mới
		yield return new WaitForEndOfFrame ();
		// chuyển thẻ bắt đầu rơi lên trên thẻ đang rơi
		transform.localPosition = FrontCard.transform.localPosition + new Vector3 (0, 222, 0);
		// gán giá trị ngẫu nhiên cho thẻ
		RandomCard ();
		if (OnRestart != null) {
			OnRestart ();
		}
	}

	public void RandomCard ()
	{
		// Random.Range's integer upper bound is exclusive, so numbers run 1–13 and types 0–3. Up
		// to five redraws try to avoid FrontCard's exact face; if the fifth still matches, it is
		// kept.
		int randNumber = UnityEngine.Random.Range (1, 14);
		int randType = UnityEngine.Random.Range (0, 4);

		// random đến khi nào khác giá trị thẻ hiện tại
		int it = 0;
		while (randNumber == FrontCard.Number && randType == FrontCard.Type) {
			randNumber = UnityEngine.Random.Range (1, 14);
			randType = UnityEngine.Random.Range (0, 4);
			++it;
			if (it >= 5)
				break;
		}

		SetCard (randNumber, randType);
	}
	
	void Update ()
	{
		if (doFall) {
			float dt = Time.deltaTime;
			Vector3 localPos = transform.localPosition;
			
			// Example: Acceleration 3000 at dt 0.02 adds 60 per frame, capped at FallSpeed. While
			// slowing down, speed is held at no less than FallSpeed/6, so the card keeps moving.
			cSpeed += Acceleration * dt;
			if (cSpeed > FallSpeed) {
				cSpeed = FallSpeed;
			}

			if (Acceleration < 0) {
				float minSpeed = FallSpeed / 6f;
				if (cSpeed < minSpeed) {
					cSpeed = minSpeed;
				}
			}
			
			localPos.y -= cSpeed * dt;
			transform.localPosition = localPos;
			
			// đến dưới cùng
			if (localPos.y < ToY) {
				Board.getParentBehavior ().StartCoroutine (ToBehindFrontCard ());
			}
		}
	}
}
