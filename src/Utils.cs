/*
 * Static helpers for the game's UI and data: creating and removing child objects, MD5 and Triple
 * DES text encoding, rounding, sorting, a rolling-number label effect, and a bad-word filter that
 * either detects and masks whole words or finds them anywhere in a string.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;

public class Utils
{
	public enum Dir
	{
		ASCENDING,
		DECENDING
	}

	private static string[] BadWords = { "dm", "dmm", "dcm", "đm", "đcm", "vcl", "vkl", "clgt" };
	private const string BAD_WORD_MASK = "***";

	public static void cleanAllChilds (GameObject parent)
	{
		// The children are copied to a list so that detaching them does not disturb the loop;
		// detaching takes effect at once, while Unity's Destroy waits until the end of the frame.
		foreach (Transform child in parent.transform.Cast<Transform> ().ToList ()) {
			child.parent = null;
			GameObject.Destroy (child.gameObject);
		}
	}

	// A zero scale keeps the prefab's own scale.
	public static GameObject createGO (GameObject prefab, GameObject parent, Vector3 scale, Vector3 pos)
	{
		GameObject go = NGUITools.AddChild (parent, prefab);
		if (scale != Vector3.zero)
			go.transform.localScale = scale;
		go.transform.localPosition = pos;
		return go;
	}

	public static GameObject createGO (GameObject prefab, GameObject parent)
	{
		return NGUITools.AddChild (parent, prefab);
	}

	public static string Md5 (string text)
	{
		using (MD5 md5 = MD5.Create ()) {
			byte[] hash = md5.ComputeHash (Encoding.UTF8.GetBytes (text));
			// Each byte becomes two lowercase hex digits, giving 32 characters.
			return string.Concat (hash.Select (b => b.ToString ("x2")));
		}
	}

	public static string MD5Hash (string text)
	{
		return Md5 (text);
	}

	public static string EncryptTripleDes (string key, string data, bool use_hashing, CipherMode mode)
	{
		// With hashing, the key is the 16-byte MD5 of the text. Without it, the UTF-8 key must
		// already be a length TripleDES accepts, 16 or 24 bytes, or setting Key throws.
		byte[] keyBytes = Encoding.UTF8.GetBytes (key);
		if (use_hashing) {
			using (MD5 md5 = MD5.Create ())
				keyBytes = md5.ComputeHash (keyBytes);
		}
		using (TripleDES des = TripleDES.Create ()) {
			des.Key = keyBytes;
			des.Mode = mode;
			des.Padding = PaddingMode.PKCS7;
			byte[] input = Encoding.UTF8.GetBytes (data);
			return Convert.ToBase64String (des.CreateEncryptor ().TransformFinalBlock (input, 0, input.Length));
		}
	}

	public static int getRandom (int min, int max)
	{
		// Unity's integer Range never returns max.
		return UnityEngine.Random.Range (min, max);
	}

	public static long getApproximateNumber (long value, int step)
	{
		// Rounds to the nearest multiple of step, halves going up: 1250 with step 100 gives
		// (1250+50)/100*100 = 1300, and 1249 gives 1200. Integer division truncates toward zero,
		// so −1250 gives −1200. A step of 0 throws.
		return (value + step / 2) / step * step;
	}

	public static string convertEnum (Enum value)
	{
		return Localization.Get (value.ToString ());
	}

	/// <summary>
	/// When an array is given, size is ignored and every element of that array is overwritten.
	/// </summary>
	public static T[] PopulateOneDimension<T> (T value, T[] array, int size)
	{
		if (array == null)
			array = new T[size];
		for (int i = 0; i < array.Length; i++)
			array [i] = value;
		return array;
	}

	public static void Sort<TKey, T> (ref List<T> list, Func<T, TKey> key, Dir dir)
	{
		// OrderBy is stable, and the caller's variable receives a new list.
		list = dir == Dir.ASCENDING ? list.OrderBy (key).ToList () : list.OrderByDescending (key).ToList ();
	}

	public static void effectChangeNumber (long from, long to, UILabel label)
	{
		GameController.RunCoroutine (changeNumber (from, to, label));
	}

	private static IEnumerator changeNumber (long from, long to, UILabel label)
	{
		const float duration = 0.5f;
		// The label moves in a straight line from from toward to over half a second, one step per
		// frame, and the last line sets it exactly to to.
		for (float t = 0; t < duration; t += Time.deltaTime) {
			label.text = AppUtils.FormatMoney (from + (long)((to - from) * (t / duration)), true);
			yield return null;
		}
		label.text = AppUtils.FormatMoney (to, true);
	}

	public static bool DetectBadWord (string text)
	{
		// Matches only whole words: "dm" is found in "dm!" but not in "admin".
		return BadWords.Any (word => Regex.IsMatch (text, BadWordPattern (word), RegexOptions.IgnoreCase));
	}

	// A name is one run of letters, digits and _: a listed word anywhere in it.
	public static bool FilterBadWord (string text)
	{
		return BadWords.Any (word => text.IndexOf (word, StringComparison.OrdinalIgnoreCase) >= 0);
	}

	public static string CheckBadWord (string text)
	{
		foreach (string word in BadWords)
			text = Regex.Replace (text, BadWordPattern (word), BAD_WORD_MASK, RegexOptions.IgnoreCase);
		return text;
	}

	private static string BadWordPattern (string word)
	{
		// In .NET, \w includes Unicode letters, so "đ" also counts as part of a word.
		return @"(?<!\w)" + Regex.Escape (word) + @"(?!\w)";
	}
}
