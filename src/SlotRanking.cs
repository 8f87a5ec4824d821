/*
 * Shows a ranking panel with Zen and Gold tabs. Picking a tab disables that tab's button and sends
 * a ranking request for that money type through MiniGameManager. loadItemsRank then fills rows
 * from the reply, reusing the row objects pooled in RankingItems. Opening the panel hides the slot
 * machine's line-effect camera, and closing it by button or Escape restores it.
 */
using UnityEngine;
using System.Collections.Generic;

public class SlotRanking : MonoBehaviour {

	#region Const Defines

	const int MAX_RANKING_ITEMS	= 20;

	#endregion

	#region Attributes

	public UIButton TabZen;
	public UIButton TabGold;
	public GameObject RankingItemPrefab;
	public UIGrid Grid;
	public UIScrollView ScrollView;


	List<RankingItem> RankingItems = new List<RankingItem>(MAX_RANKING_ITEMS);

	#endregion 

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			closeRanking();
		}
	}

	public void onRankingButtonClick(TypeMoney type)
	{
		Dictionary<byte, object> dic = new Dictionary<byte, object>();
		dic[(byte)Commons.ParameterCode.UserID] = SlotMachine.Instance.Code;
		dic[(byte)Commons.ParameterCode.OperationCode] = 513;
		dic[(byte)Commons.ParameterCode.TypeRank] = type;
		
		MiniGameManager.SendMessage(dic);
	}

	void onTabHeaderClick(int index)
	{
		if (index == 0)
		{
			TabZen.isEnabled = false;
			TabGold.isEnabled = true;
			onRankingButtonClick(TypeMoney.Zen);
		}
		else
		{
			TabZen.isEnabled = true;
			TabGold.isEnabled = false;
			onRankingButtonClick(TypeMoney.Gold);
		}
	}

	public void loadItemsRank(object[][] data)
	{
		// Hide every pooled row first so rows beyond the new data's length stay hidden.
		ClearList();
		for (int i = 0, length = data.Length; i < length; i++)
		{
			// Reuse the pooled row at this index if there is one; otherwise create a row under the
			// grid and add it to the pool.
			if (RankingItems.Count > i)
			{
				var item = RankingItems[i];
				item.gameObject.SetActive(true);
				// Rank is the 1-based position; column 1 is shown as text and column 2 must unbox
				// to long.
				item.SetContent(i + 1, data[i][1].ToString(), (long)data[i][2]);
			}
			else
			{
				GameObject go = NGUITools.AddChild(Grid.gameObject, RankingItemPrefab);
				RankingItem ri = go.GetComponent<RankingItem>();
				ri.SetContent(i + 1, data[i][1].ToString(), (long)data[i][2]);
				RankingItems.Add(ri);
			}
		}

		Grid.Reposition();
		ScrollView.ResetPosition();
	}

	public void show()
	{
		gameObject.SetActive(true);
		SlotMachine.Instance.cameraEffectLine.gameObject.SetActive(false);
		onTabHeaderClick(0);
	}
	public void TabZenClick()
	{
		onTabHeaderClick(0);
	}
	public void TabGoldClick()
	{
		onTabHeaderClick(1);
	}
	public void closeRanking()
	{
		gameObject.SetActive(false);
		SlotMachine.Instance.cameraEffectLine.gameObject.SetActive(true);
	}

	public void ClearList()
	{
		foreach (var item in RankingItems)
		{
			item.gameObject.SetActive(false);
		}
	}

}
