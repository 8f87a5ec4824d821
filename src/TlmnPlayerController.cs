/*
 * Runs one seat's hand: it sorts cards, toggles selection with optional auto-selection, lays out a
 * revealed hand, and writes end-of-round text keys into the first UILabel under EndGameEffect.
 * Card data is held in ListCards and the visuals in ListCardItems. Each CCard's Index picks its
 * item, so every selection change sets both the Selected flag and the matching item. Revealing
 * cards uses up items through CardsUsedCount, which only increases here. RemainCardsArea is hidden
 * by setStatus and by the rank methods, and only setRemainCards can show it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class TlmnPlayerController : BasePlayerController
{
	public GameObject RemainCardsArea;
	public UILabel lblRemainCards;

	public bool StraightSorted { get; set; }

	public int CardsUsedCount { get; set; }

	public int RemainCard { get; set; }

	/// <summary>
	/// True only when RemainCard is exactly zero.
	/// </summary>
	public bool EmptyCards
	{
		get
		{
			return RemainCard == 0;
		}
	}

	public override void setStatus(PlayerStatus status)
	{
		base.setStatus(status);
		if (RemainCardsArea != null)
			RemainCardsArea.SetActive(false);
	}

	/// <summary>
	/// change_sort_type is not read. Cards are always sorted ascending by Value, and every
	/// selection is cleared.
	/// </summary>
	public void onSortCards(bool change_sort_type = false)
	{
		// After sorting, a card's position in ListCards gives its slot, while its Index still
		// names its item. For example, the card at new_index 3 gets depth 3 and moves to the area
		// position plus three CardOnHandOffset steps.
		Utils.Sort(ref ListCards, card => card.Value, Utils.Dir.ASCENDING);
		var card_area_position = CardsArea.transform.position;
		foreach (var card in ListCards)
		{
			card.Selected = false;
			var cc = ListCardItems[card.Index];
			var new_index = ListCards.IndexOf(card);
			cc.setDepth(new_index);
			cc.onMoveCard(cc.gameObject.transform.position, card_area_position + GameConfigs.CardOnHandOffset * new_index);
		}
	}

	/// <summary>
	/// Any exception, such as a bad card_index or no ListCards entry with that Index, is logged and
	/// swallowed, so a failed tap leaves the state as it was when the exception was thrown.
	/// </summary>
	public void onSelectCards(int card_index, bool guide = false)
	{
		try
		{
			var ci = ListCardItems[card_index];
			if (ci.Opened)
				return;
			if (GameController.CurrentBoard == null)
				return;

			SoundController.play(SoundController.Instance.ClickCard);

			var card = ListCards.FirstOrDefault(c => c.Index == card_index);
			var board = (TlmnBoardController)GameController.CurrentBoard;
			// Auto-selection only happens when guide is set and the tapped card is not yet
			// selected. Deselecting, or tapping without guide, is a plain toggle.
			if (guide == true && card.Selected == false)
			{
				if (board.BoardCards == null || board.BoardCards.Count == 0)
				{
					// List cards on hand are selecting
					card.Selected = !card.Selected;
					ci.onSelectCard(card.Selected);
					List<CCard> selected_cards = new List<CCard>();
					foreach (var c in ListCards)
					{
						if (!c.Selected) continue;
						selected_cards.Add(c);
					}
					// With only one card selected, the lone pick stays as it is. For example, a
					// second selected card asks the rule about both; a null answer resets to just
					// the tapped card.
					if (selected_cards.Count > 1)
					{
						var gamble_cards = TlmnRule.getCardsCanGamble2(ListCards, selected_cards, card);
						if (gamble_cards != null) // Auto select can gamble cards
						{
							doSelectGambleCards(gamble_cards);
							return;
						}
						else
						{
							// Unselect all & Select current card
							doUnSelectAllCards();
							card.Selected = !card.Selected;
							ci.onSelectCard(card.Selected);
						}
					}
				}
				else
				{
					// When the board has cards, the rule is given the board, the whole hand and
					// the tapped card instead of the current selection.
					var gamble_cards = TlmnRule.getCardsCanGamble(board.BoardCards, ListCards, card);
					if (gamble_cards != null) // Auto select can gamble cards
					{
						doSelectGambleCards(gamble_cards);
						return;
					}
					else
					{
						// Unselect all & Select current card
						doUnSelectAllCards();
						card.Selected = !card.Selected;
						ci.onSelectCard(card.Selected);
					}
				}
			}
			else
			{
				card.Selected = !card.Selected;
				ci.onSelectCard(card.Selected);
			}
		}
		catch (Exception ex)
		{
			Debug.LogError("onSelectCards: " + ex.ToString());
		}
	}

	/// <summary>
	/// Cards whose Value matches any card in unless keep their current state. Matching is by Value,
	/// not by Index.
	/// </summary>
	void doUnSelectAllCards(List<CCard> unless = null)
	{
		try
		{
			foreach (var card in ListCards)
			{
				if (unless != null)
				{
					var selected_card = unless.FirstOrDefault(c => c.Value == card.Value);
					if (selected_card != null) continue;
				}

				card.Selected = false;
				var ci = ListCardItems[card.Index];
				ci.onSelectCard(false);
			}
		}
		catch (Exception ex)
		{
			Debug.LogError("doUnSelectAllCards: " + ex.ToString());
		}
	}

	void doSelectGambleCards(List<CCard> can_gamble_cards)
	{
		// Unselect all & Select can gamble cards
		doUnSelectAllCards(can_gamble_cards);

		foreach (var can_gameble_card in can_gamble_cards)
		{
			// Each card from the rule is looked up in the hand by Value so the right item in
			// ListCardItems is marked.
			var card = ListCards.FirstOrDefault(c => c.Value == can_gameble_card.Value);
			card.Selected = true;
			var ci = ListCardItems[card.Index];
			ci.onSelectCard(true);
		}
	}

	public void setRankInBoard(bool is_win)
	{
		EndGameEffect.SetActive(true);
		RemainCardsArea.SetActive(false);
		if (is_win == true)
		{
			EndGameEffect.GetComponentInChildren<UILabel>().text = Config.GetText("TLMN_NHAT");
		}
		else if (is_win == false)
		{
			EndGameEffect.GetComponentInChildren<UILabel>().text = Config.GetText("TLMN_BET");
		}
	}

	/// <summary>
	/// rank_in_board 0 to 3 picks a key. If cant_gamble_any_card is set, the same key is used for
	/// every rank. Any other rank still shows the effect but leaves its label unchanged.
	/// </summary>
	public void onEmptyCard(int rank_in_board, bool cant_gamble_any_card)
	{
		EndGameEffect.SetActive(true);
		RemainCardsArea.SetActive(false);
		if (rank_in_board == 0)
		{
			EndGameEffect.GetComponentInChildren<UILabel>().text = cant_gamble_any_card ? Config.GetText("TLMN_CONG") : Config.GetText("TLMN_NHAT");
		}
		else if (rank_in_board == 1)
		{
			EndGameEffect.GetComponentInChildren<UILabel>().text = cant_gamble_any_card ? Config.GetText("TLMN_CONG") : Config.GetText("TLMN_NHI");
		}
		else if (rank_in_board == 2)
		{
			EndGameEffect.GetComponentInChildren<UILabel>().text = cant_gamble_any_card ? Config.GetText("TLMN_CONG") : Config.GetText("TLMN_BA");
		}
		else if (rank_in_board == 3)
		{
			EndGameEffect.GetComponentInChildren<UILabel>().text = cant_gamble_any_card ? Config.GetText("TLMN_CONG") : Config.GetText("TLMN_BET");
		}
	}

	public void setResultRemainCard(RemainCardType type)
	{
		// NONE leaves the effect and its label exactly as they were.
		if (type != RemainCardType.NONE)
			EndGameEffect.SetActive(true);

		if (type == RemainCardType.NONE)
		{
		}
		else if (type == RemainCardType.TWO)
		{
			EndGameEffect.GetComponentInChildren<UILabel>().text = Config.GetText("TLMN_THOI_2");
		}
		else if (type == RemainCardType.FOUR_OF_KIND)
		{
			EndGameEffect.GetComponentInChildren<UILabel>().text = Config.GetText("TLMN_THOI_TU_QUY");
		}
		else if (type == RemainCardType.STRAIGHT_PAIR)
		{
			EndGameEffect.GetComponentInChildren<UILabel>().text = Config.GetText("TLMN_THOI_DOI_THONG");
		}
	}

	public void setResultGambleAllCards(bool win)
	{
		EndGameEffect.SetActive(true);
		if (win)
		{
			EndGameEffect.GetComponentInChildren<UILabel>().text = Config.GetText("TLMN_TOI_TRANG");
		}
		else
		{
			EndGameEffect.GetComponentInChildren<UILabel>().text = Config.GetText("TLMN_CONG");
		}

		// Play animation
		var ts = EndGameEffect.GetComponent<TweenScale>();
		ts.ResetToBeginning();
		ts.PlayForward();
	}

	public void onOpenAllCards(int[] card_values, int client_position)
	{
		try
		{
			int depth = 0;
			var cards_start_position = CardsArea.transform.position;
			var offset = GameConfigs.CardOnBoardOffset2;
			// Position 1 starts one full row width left of CardsArea, so the row ends at the area.
			// Position 2 centres on CardsArea2: 6 cards start 3 offsets left. Any other position
			// starts at CardsArea. The z value always comes from CardsArea.
			if (client_position == 1)
			{
				var card_area_position = CardsArea.transform.position;
				cards_start_position = new Vector3(card_area_position.x - offset.x * card_values.Length, card_area_position.y, cards_start_position.z);
			}
			else if (client_position == 2)
			{
				var card_area_position = CardsArea2.transform.position;
				var half_length = card_values.Length / 2;
				cards_start_position = new Vector3(card_area_position.x - offset.x * half_length, card_area_position.y, cards_start_position.z);
			}

			for (var i = 0; i < card_values.Length; i++)
			{
				var card = new CCard(GameId, card_values[i], i);
				// Items are taken in order from CardsUsedCount, so a later call continues from
				// where the previous one stopped.
				var card_item = ListCardItems[CardsUsedCount++];
				card_item.show(card.SpriteName, true);
				card_item.onMoveCard(card_item.gameObject.transform.position, cards_start_position);
				cards_start_position += offset;
				card_item.setDepth(depth++);
			}
		}
		catch (Exception ex)
		{
			Debug.LogError("onOpenAllCards: " + ex.ToString());
		}
	}

	public void setRemainCards(bool active)
	{
		// Shown only for another player who still has cards, yet the label is updated even while
		// it is hidden.
		RemainCardsArea.SetActive(active && RemainCard > 0 && Id != Mine.Id);

		lblRemainCards.text = RemainCard.ToString();
	}
}
