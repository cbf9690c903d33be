/*
 * Builds the reward screen resource. A Cards object's UIContentCardManager holds seven content
 * cards, each stored at the index of its RewardViewState, and each card gets its view component
 * and a Content part wired to texts, buttons and list templates. After the cards come the
 * navigation header and, on the root, a TTRewardView that points at both the header and the
 * manager. RewardCard and CardButton make list-item templates and content buttons whose clicks are
 * registered by method name on a card component. NavigationButton wraps a header button for
 * navigation.
 */
using Fentaza.Framework;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
	// The SDK's reward view: its header and one content card per RewardViewState, in the enum's order, with the parts their views bind.
	public static partial class Boot
	{
		static void BuildRewardView()
		{
			GameObject reward = SdkScreen("Views/TT Reward");
			GameObject cards = Build.Child(reward, "Cards");
			UIContentCardManager manager = cards.AddComponent<UIContentCardManager>();
			// Seven slots, one per state. Each card is stored at its state cast to int, so a state
			// outside 0 to 6 has no card.
			manager.contentCards = new GameObject[7];

			// The chained assignment stores the card in the manager's array and keeps it in a
			// local at the same time.
			GameObject catalogue = manager.contentCards[(int)RewardViewState.Catalogue] = Build.Child(cards, "Catalogue");
			GameObject toolbar = Build.Child(catalogue, "Toolbar");
			toolbar.AddComponent<HorizontalLayoutGroup>();
			foreach (string category in new[] { "Featured", "Digital Goods", "Beauty Fashion" })
			{
				// A tab is named Tab plus the category without spaces, e.g. TabDigitalGoods.
				// ButtonName keeps the spaced text, and the two background children give its
				// default and selected looks.
				Button tab = UiButton(toolbar, "Tab" + category.Replace(" ", ""), category);
				tab.gameObject.AddComponent<UIToolbarButton>().ButtonName = category;
				Build.Child(tab.gameObject, "Background Default");
				Build.Child(tab.gameObject, "Background Selected");
			}
			TTRewardCatalogueView catalogueView = catalogue.AddComponent<TTRewardCatalogueView>();
			// The UIToolbar is added to the toolbar object after the tabs under it exist.
			catalogueView.toolbar = toolbar.AddComponent<UIToolbar>();
			UICatalogueContentCard catalogueCard = catalogueView.content = Build.Child<UICatalogueContentCard>(catalogue, "Content");
			// The content card uses its own transform as its container.
			catalogueCard.container = catalogueCard.transform;
			// The card template is a separate prefab from Prefab.Create, not a child of the
			// catalogue.
			catalogueCard.cardPrefab = RewardCard<UICatalogueCard>("Reward Card");
			catalogueView.loading = UiText(catalogue, "Loading", "Loading...").gameObject;
			catalogueView.retryButton = UiButton(catalogue, "BtnRetry", "Retry");
			catalogueView.noItemIcon = UiText(catalogue, "NoItem", "No rewards").gameObject;

			GameObject profile = manager.contentCards[(int)RewardViewState.PlayerProfile] = Build.Child(cards, "PlayerProfile");
			// One chained statement adds the profile view, creates its Content child and stores
			// that as the view's content.
			UIPlayerProfileContentCard profileCard = profile.AddComponent<TTRewardPlayerProfileView>().content = Build.Child<UIPlayerProfileContentCard>(profile, "Content");
			profileCard.nameText = UiText(profileCard.gameObject, "Name");
			profileCard.creditsText = UiText(profileCard.gameObject, "Credits");

			GameObject history = manager.contentCards[(int)RewardViewState.History] = Build.Child(cards, "History");
			TTRewardHistoryView historyView = history.AddComponent<TTRewardHistoryView>();
			UIHistoryContentCard historyCard = historyView.content = Build.Child<UIHistoryContentCard>(history, "Content");
			historyCard.container = historyCard.transform;
			historyCard.cardPrefab = RewardCard<UIHistoryCard>("History Card");
			historyView.loading = UiText(history, "Loading", "Loading...").gameObject;
			historyView.retryButton = UiButton(history, "BtnRetry", "Retry");

			GameObject redeem = manager.contentCards[(int)RewardViewState.Redeem] = Build.Child(cards, "Redeem");
			UIRedeemContentCard redeemCard = redeem.AddComponent<TTRewardRedeemView>().redeemContentCard = Build.Child<UIRedeemContentCard>(redeem, "Content");
			redeemCard.nameText = UiText(redeemCard.gameObject, "Name");
			// The redeem card's login and redeem buttons call that card's OnLoginClick and
			// OnRedeemClick.
			redeemCard.loginButton = CardButton(redeemCard, "BtnLogin", "Login", "OnLoginClick");
			redeemCard.redeemButton = CardButton(redeemCard, "BtnRedeem", "Redeem", "OnRedeemClick");

			GameObject survey = manager.contentCards[(int)RewardViewState.Survey] = Build.Child(cards, "Survey");
			UISurveyContentCard surveyCard = survey.AddComponent<TTRewardSurveyView>().surveyContentCard = Build.Child<UISurveyContentCard>(survey, "Content");
			surveyCard.itemName = UiText(surveyCard.gameObject, "Name");
			surveyCard.cardLayoutGroup = Build.Child<RectTransform>(surveyCard.gameObject, "Questions");
			UISurveyText question = Build.Child<UISurveyText>(surveyCard.gameObject, "Text Question");
			surveyCard.surveyTextPrefab = question;
			// AddComponent turns the question's transform into a RectTransform. The checkbox and
			// dropdown prefabs below are not given one here.
			question.gameObject.AddComponent<RectTransform>();
			question.questionLabel = UiText(question.gameObject, "Question");
			question.inputField = Build.Child<InputField>(question.gameObject, "Answer");
			surveyCard.surveyCheckboxPrefab = Build.Child<UISurveyCheckbox>(surveyCard.gameObject, "Checkbox Question");
			surveyCard.surveyDropdownPrefab = Build.Child<UISurveyDropdown>(surveyCard.gameObject, "Dropdown Question");
			surveyCard.itemImage = Build.Child<UIImageLoader>(surveyCard.gameObject, "Image");
			// The image loader draws into an Image on its own object.
			surveyCard.itemImage.image = surveyCard.itemImage.gameObject.AddComponent<Image>();
			surveyCard.submitButton = UiButton(surveyCard.gameObject, "BtnSubmit", "Submit");

			GameObject claim = manager.contentCards[(int)RewardViewState.Claim] = Build.Child(cards, "Claim");
			UIClaimContentCard claimCard = claim.AddComponent<TTRewardClaimView>().claimContentCard = Build.Child<UIClaimContentCard>(claim, "Content");
			claimCard.nameText = UiText(claimCard.gameObject, "Name");
			claimCard.codeText = UiText(claimCard.gameObject, "Code");
			claimCard.statusText = UiText(claimCard.gameObject, "Status");
			// The claim card's buttons are wired to its click methods but are not stored in any
			// field.
			CardButton(claimCard, "BtnClaim", "Claim", "OnClaimClick");
			CardButton(claimCard, "BtnLink", "Open", "OnLinkClick");

			GameObject address = manager.contentCards[(int)RewardViewState.Address] = Build.Child(cards, "Address");
			UIAddressContentCard addressCard = address.AddComponent<TTRewardAddressView>().addressContentCard = Build.Child<UIAddressContentCard>(address, "Content");
			addressCard.container = addressCard.transform;
			// ConvertAll keeps the order of the names, so fields[0] is Address1 and fields[5] is
			// Phone.
			addressCard.fields = System.Array.ConvertAll(new[] { "Address1", "Address2", "City", "State", "Country", "Phone" },
				part => Build.Child<InputField>(addressCard.gameObject, part));
			CardButton(addressCard, "BtnNew", "Send to this address", "OnCreateAndSubmitClick");
			CardButton(addressCard, "BtnSave", "Save and send", "OnUpdateAndSubmitClick");
			// The address row is a standalone prefab set as rowPrefab. Its three buttons call
			// OnUseClick, OnDeleteClick and OnEditClick on the row component.
			GameObject row = Prefab.Create("Address");
			UIAddressRow addressRow = addressCard.rowPrefab = row.AddComponent<UIAddressRow>();
			addressRow.addressText = UiText(row, "Text");
			CardButton(addressRow, "BtnUse", "Send here", "OnUseClick");
			CardButton(addressRow, "BtnDelete", "Delete", "OnDeleteClick");
			CardButton(addressRow, "BtnEdit", "Edit", "OnEditClick");

			// The header goes last: its buttons work once the cards are in place.
			GameObject header = Build.Child(reward, "Header");
			TTRewardNavigationHeaderView headerView = header.AddComponent<TTRewardNavigationHeaderView>();
			headerView.gameName = UiText(header, "GameName");
			headerView.playerCredits = UiText(header, "Credits");
			headerView.backButton = UiButton(header, "BtnBack", "<");
			headerView.catalogueButton = NavigationButton(header, "BtnCatalogue", "Catalogue");
			headerView.playerProfileButton = NavigationButton(header, "BtnProfile", "Profile");
			headerView.historyButton = NavigationButton(header, "BtnHistory", "History");
			headerView.loginButton = UiButton(header, "BtnLogin", "Login");
			// The root view is added last and receives the header view and the card manager
			// directly.
			TTRewardView view = reward.AddComponent<TTRewardView>();
			view.navigationHeader = headerView;
			view.contentCardManager = manager;
		}

		// A card of a list (a reward, a transaction), registered as the list's template: its name, and a tap on it opens it.
		static T RewardCard<T>(string name) where T : MonoBehaviour
		{
			// T must be UICatalogueCard or UIHistoryCard, because any other type takes the else
			// branch and the cast to UIHistoryCard throws. The cast through object lets the
			// generic component reach either type's nameText.
			GameObject card = Prefab.Create(name);
			T component = card.AddComponent<T>();
			Text text = UiText(card, "Name");
			if (component is UICatalogueCard) ((UICatalogueCard)(object)component).nameText = text;
			else ((UIHistoryCard)(object)component).nameText = text;
			// The card object itself is the button, and its click calls OnClick on the card
			// component.
			card.AddComponent<Button>().onClick.AddPersistentListener(component, "OnClick");
			return component;
		}

		// A content card's button, wired to one of its methods as the inspector does.
		static GameObject CardButton(Component card, string name, string text, string method)
		{
			// Returns the button's GameObject, which is what the redeem card's button fields take.
			Button button = UiButton(card.gameObject, name, text);
			button.onClick.AddPersistentListener(card, method);
			return button.gameObject;
		}

		/// <summary>
		/// Creates a header button whose UIRewardNavigationButton sits on the same object and
		/// refers back to that Button.
		/// </summary>
		static UIRewardNavigationButton NavigationButton(GameObject header, string name, string text)
		{
			Button button = UiButton(header, name, text);
			UIRewardNavigationButton navigation = button.gameObject.AddComponent<UIRewardNavigationButton>();
			navigation.button = button;
			return navigation;
		}
	}
}
