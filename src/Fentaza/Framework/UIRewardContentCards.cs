/*
 * Builds the reward screens' cards. UIContentCardManager activates the one card that matches a
 * RewardViewState. List cards rebuild their rows from model lists, and detail cards render a
 * single reward item or transaction. Clicks go outward as C# events: catalogue and history cards
 * report through the static UIRewardEvents, and the other cards through their own events, so the
 * cards only display and report. The address card owns one row per address plus a form of input
 * fields; rows call back into the card by index, and the card turns the fields into a
 * TTAddressModel through a JsonData built from fixed part names.
 */
using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

namespace Fentaza.Framework
{
	/// <summary>
	/// The empty virtual Awake and OnEnable give subclasses Unity hooks they can override and chain
	/// with base calls.
	/// </summary>
	public class UIContentCard : MonoBehaviour
	{
		protected virtual void Awake()
		{
		}

		protected virtual void OnEnable()
		{
		}
	}

	// One card per RewardViewState, in the enum's order; only the current state's card is active.
	public class UIContentCardManager : MonoBehaviour
	{
		public GameObject[] contentCards;

		public void LoadContentCard(RewardViewState state)
		{
			for (int i = 0; i < contentCards.Length; i++)
			{
				// If the state's numeric value is at or past the array length, every card stays
				// inactive; for example, value 5 with three cards shows none.
				contentCards[i].SetActive(i == (int)state);
			}
		}
	}

	public class UIRewardNavigationButton : MonoBehaviour
	{
		public enum ButtonState
		{
			Active,
			InActive,
			Unused
		}

		public Button button;

		public event Action OnClickEvent;

		public ButtonState State { get; set; }

		void OnEnable()
		{
			// Adding the listener in OnEnable and removing it in OnDisable keeps exactly one
			// listener per enable cycle, so enabling again never doubles the click.
			button.onClick.AddListener(OnClick);
		}

		void OnDisable()
		{
			button.onClick.RemoveListener(OnClick);
		}

		void OnClick()
		{
			// Clicks raise OnClickEvent only while State is InActive; Active and Unused buttons
			// swallow them.
			if (State == ButtonState.InActive && OnClickEvent != null)
				OnClickEvent();
		}
	}

	public class UICatalogueCard : MonoBehaviour
	{
		public Text nameText;

		public TTRewardItemModel RewardItemModel { get; private set; }

		public void Render(TTRewardItemModel model)
		{
			RewardItemModel = model;
			nameText.text = model.RewardInfo.Name;
		}

		public void OnClick()
		{
			// The card passes itself, so a listener reads RewardItemModel from it; if Render has
			// not run, that property is null.
			UIRewardEvents.CatalogueCardClicked(this);
		}
	}

	public class UIHistoryCard : MonoBehaviour
	{
		public Text nameText;

		public TTRewardTransactionModel RewardTransactionModel { get; private set; }

		public void Render(TTRewardTransactionModel model)
		{
			RewardTransactionModel = model;
			nameText.text = model.RewardInfo.Name;
		}

		public void OnClick()
		{
			UIRewardEvents.HistoryCardClicked(this);
		}
	}

	public class UICatalogueContentCard : UIContentCard
	{
		public UICatalogueCard cardPrefab;
		public Transform container;

		readonly List<UICatalogueCard> cards = new List<UICatalogueCard>();

		public void ClearItems()
		{
			foreach (var card in cards)
				Destroy(card.gameObject);
			cards.Clear();
		}

		public void RenderContent(List<TTRewardItemModel> items)
		{
			// Old cards are destroyed before new ones are made, so calling RenderContent again
			// replaces the list instead of adding to it; an empty list leaves the container empty.
			ClearItems();
			foreach (var item in items)
			{
				var card = (UICatalogueCard)Instantiate(cardPrefab);
				// Passing false keeps the prefab's local position, rotation and scale under the
				// new parent instead of preserving its world transform.
				card.transform.SetParent(container, false);
				card.Render(item);
				cards.Add(card);
			}
		}
	}

	public class UIHistoryContentCard : UIContentCard
	{
		public UIHistoryCard cardPrefab;
		public Transform container;

		readonly List<UIHistoryCard> cards = new List<UIHistoryCard>();

		public void ClearItems()
		{
			foreach (var card in cards)
				Destroy(card.gameObject);
			cards.Clear();
		}

		public void RenderContent(List<TTRewardTransactionModel> items)
		{
			ClearItems();
			foreach (var item in items)
			{
				var card = (UIHistoryCard)Instantiate(cardPrefab);
				card.transform.SetParent(container, false);
				card.Render(item);
				cards.Add(card);
			}
		}
	}

	public class UIRedeemContentCard : UIContentCard
	{
		public Text nameText;
		public GameObject loginButton;
		public GameObject redeemButton;

		public event Action onLoginClickEvent;
		public event Action onRedeemClickEvent;

		public void Render(TTRewardItemModel model, bool isLogin, bool enoughFunds)
		{
			nameText.text = model.RewardInfo.Name;
			// The login button shows only when the player is logged out, and redeem shows only
			// when the player is logged in with enough funds, so a logged-in player without enough
			// funds sees neither button.
			loginButton.SetActive(!isLogin);
			redeemButton.SetActive(isLogin && enoughFunds);
		}

		public void OnLoginClick()
		{
			if (onLoginClickEvent != null)
				onLoginClickEvent();
		}

		public void OnRedeemClick()
		{
			if (onRedeemClickEvent != null)
				onRedeemClickEvent();
		}
	}

	public class UIClaimContentCard : UIContentCard
	{
		public Text nameText;
		public Text codeText;
		public Text statusText;

		public event Action onClaimClickedEvent;
		public event Action onLinkClickedEvent;

		public void Render(TTRewardTransactionModel model)
		{
			nameText.text = model.RewardInfo.Name;
			codeText.text = model.Code;
			statusText.text = model.Status.ToString();
		}

		public void OnClaimClick()
		{
			if (onClaimClickedEvent != null)
				onClaimClickedEvent();
		}

		public void OnLinkClick()
		{
			if (onLinkClickedEvent != null)
				onLinkClickedEvent();
		}
	}

	public class UIAddressContentCard : UIContentCard
	{
		public event Action<TTAddressModel> onSubmitClickedEvent;
		public event Action<TTAddressModel> onUpdateAndSubmitClickedEvent;
		public event Action<TTAddressModel> onCreateAndSubmitClickedEvent;
		public event Action<TTAddressModel> onDeleteClickedEvent;

		public UIAddressRow rowPrefab;
		public Transform container;
		// The address's parts, in the order of parts (TTAddressModel.ToRequest's keys).
		public InputField[] fields;

		/// <summary>
		/// These fixed keys are shared by OnEditClick and FieldsAddress, and entry i pairs with
		/// fields[i], so fields must not be longer than this array.
		/// </summary>
		static readonly string[] parts = { "address1", "address2", "city", "state", "country", "phone" };
		List<TTAddressModel> addresses;
		TTAddressModel edited;
		readonly List<UIAddressRow> rows = new List<UIAddressRow>();

		public void Render(List<TTAddressModel> addressList, TTRewardItemModel rewardItem)
		{
			Render(addressList);
		}

		public void Render(List<TTAddressModel> addressList, TTRewardTransactionModel rewardTransaction)
		{
			Render(addressList);
		}

		// One row per address, to send the reward there or to delete it.
		void Render(List<TTAddressModel> addressList)
		{
			// The list is stored, not copied, so row indexes resolve against it; changing the list
			// after Render shifts what each row's index points to.
			addresses = addressList;
			foreach (var row in rows)
				Destroy(row.gameObject);
			rows.Clear();
			for (int i = 0; i < addressList.Count; i++)
			{
				var row = (UIAddressRow)Instantiate(rowPrefab);
				row.transform.SetParent(container, false);
				// Each row gets its index i, which it hands back to OnSubmitClick, OnDeleteClick
				// or OnEditClick.
				row.Render(this, i, addressList[i]);
				rows.Add(row);
			}
		}

		public void OnSubmitClick(int index)
		{
			if (onSubmitClickedEvent != null)
				onSubmitClickedEvent(addresses[index]);
		}

		public void OnDeleteClick(int index)
		{
			if (onDeleteClickedEvent != null)
				onDeleteClickedEvent(addresses[index]);
		}

		// A row's address into the fields, to be edited and sent with its id.
		public void OnEditClick(int index)
		{
			// OnUpdateAndSubmitClick copies its ObjectID from edited, so an edit click must come
			// first.
			edited = addresses[index];
			// Each value from ToRequest is cast to string, so every part key must hold a string
			// there.
			var values = edited.ToRequest();
			for (int i = 0; i < fields.Length; i++)
				fields[i].text = (string)values[parts[i]];
		}

		public void OnCreateAndSubmitClick()
		{
			if (onCreateAndSubmitClickedEvent != null)
				onCreateAndSubmitClickedEvent(FieldsAddress());
		}

		public void OnUpdateAndSubmitClick()
		{
			var address = FieldsAddress();
			// Taking the id of the address last loaded by OnEditClick marks the new values as an
			// update of that address.
			address.ObjectID = edited.ObjectID;
			if (onUpdateAndSubmitClickedEvent != null)
				onUpdateAndSubmitClickedEvent(address);
		}

		TTAddressModel FieldsAddress()
		{
			// Each field's text goes under its part key (for example, fields[2] goes under
			// "city"), and the TTAddressModel is then built from that object.
			var data = new JsonData();
			for (int i = 0; i < fields.Length; i++)
				data[parts[i]] = fields[i].text;
			return new TTAddressModel(data);
		}
	}

	public class UIAddressRow : MonoBehaviour
	{
		public Text addressText;

		UIAddressContentCard card;
		int index;

		public void Render(UIAddressContentCard card, int index, TTAddressModel address)
		{
			this.card = card;
			this.index = index;
			addressText.text = address.ToString();
		}

		public void OnUseClick()
		{
			card.OnSubmitClick(index);
		}

		public void OnDeleteClick()
		{
			card.OnDeleteClick(index);
		}

		public void OnEditClick()
		{
			card.OnEditClick(index);
		}
	}

	public class UIPlayerProfileContentCard : UIContentCard
	{
		public Text nameText;
		public Text creditsText;

		public void Render(ITTPlayerProfile playerProfile)
		{
			nameText.text = playerProfile.Name;
			creditsText.text = playerProfile.Credits.ToString();
		}
	}
}
