/*
 * Creates the SDK screen resources: alerts, loading, toasts, the reward view, leaderboard, inbox,
 * match modals and login modals. Each is rooted by SdkScreen at a Resources path and given its
 * view component plus the Text, Button, InputField and Image parts it references. UiText and
 * UiButton are the shared builders: a named child Text with its string, and a named child Button
 * carrying such a Text as its caption. LeaderboardRow, MatchModal and LoginModal build the row
 * templates and modal variants, with the differences between variants passed as arguments.
 */
using Fentaza.Framework;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
	// The SDK's screens as TTNavigationController loads them from Resources: uGUI objects with the parts their views bind (blank images).
	public static partial class Boot
	{
		static void BuildSdkViews()
		{
			GameObject alert = SdkScreen("Modals/Notification/TT Alert");
			TTAlertView alertView = alert.AddComponent<TTAlertView>();
			alertView.messageText = UiText(alert, "Message");
			alertView.OKbutton = UiButton(alert, "BtnOK", "OK");

			GameObject loading = SdkScreen("Modals/Notification/TT Loading");
			loading.AddComponent<TTLoadingView>().loadingText = UiText(loading, "Message");

			GameObject toast = SdkScreen("Modals/Notification/TT Toast");
			TTToastView toastView = toast.AddComponent<TTToastView>();
			// The toast's Button sits on the root object itself rather than on a child.
			toastView.button = toast.AddComponent<Button>();
			toastView.messageText = UiText(toast, "Message");

			BuildRewardView();

			GameObject leaderboard = SdkScreen("Views/TT Leaderboard");
			UiText(leaderboard, "Title", "Leaderboard");
			GameObject scroll = Build.Child(leaderboard, "ScrollView");
			// Content is a bare RectTransform child, and the six row templates are built beside it
			// under ScrollView.
			Build.Child<RectTransform>(scroll, "Content");
			// Six row templates, one per row kind. LeaderboardRow gives only EndMatch and
			// ArchiveMatch the win and lose icons.
			UILeaderboardItem score = LeaderboardRow(scroll, "Score"), open = LeaderboardRow(scroll, "OpenForChallenge"), play = LeaderboardRow(scroll, "PlayMatch"),
				waiting = LeaderboardRow(scroll, "WaitingMatch"), end = LeaderboardRow(scroll, "EndMatch"), archive = LeaderboardRow(scroll, "ArchiveMatch");
			UILeaderboardScrollView scrollView = scroll.AddComponent<UILeaderboardScrollView>();
			scrollView.scorePrefab = score;
			scrollView.openForChallengePrefab = open;
			scrollView.playMatchPrefab = play;
			scrollView.waitingMatchPrefab = waiting;
			scrollView.endMatchPrefab = end;
			scrollView.archiveMatchPrefab = archive;

			GameObject inbox = SdkScreen("Views/TT Notification");
			UiText(inbox, "Title", "Inbox");
			GameObject list = Build.Child(inbox, "ScrollView");
			Build.Child<RectTransform>(list, "Content");
			GameObject row = Build.Child(list, "Item");
			row.AddComponent<RectTransform>();
			GameObject main = Build.Child(row, "Main");
			UINotificationItem item = row.AddComponent<UINotificationItem>();
			item.mainButtonTransform = main.AddComponent<RectTransform>();
			main.AddComponent<Button>();
			item.title = UiText(main, "Title");
			item.description = UiText(main, "Description");
			// Each caption joins two words with "|", matching the four sprites below: OK or Redeem
			// for button A, Deny or Info for button B.
			item.subButtonA = UiButton(row, "BtnA", "OK|Redeem");
			item.subButtonB = UiButton(row, "BtnB", "Deny|Info");
			item.imageSubButtonA = item.subButtonA.gameObject.AddComponent<Image>();
			item.imageSubButtonB = item.subButtonB.gameObject.AddComponent<Image>();
			item.okSprite = Build.Sprite("OK");
			item.denySprite = Build.Sprite("Deny");
			item.redeemSprite = Build.Sprite("Redeem");
			item.infoSprite = Build.Sprite("Info");
			item.itemImage = Build.Child<UIImageLoader>(row, "Image");
			item.itemImage.image = item.itemImage.gameObject.AddComponent<Image>();
			// The scroll view is added before the notification view, so the GetComponent call on
			// the next line finds it. Otherwise GetComponent returns null.
			list.AddComponent<UINotificationScrollView>().itemPrefab = item;
			inbox.AddComponent<TTNotificationView>().scrollView = list.GetComponent<UINotificationScrollView>();

			TTStartMatchView start = MatchModal<TTStartMatchView>("TT Start Match");
			start.startButton = UiButton(start.gameObject, "BtnStart", "Start");
			start.cancelButton = UiButton(start.gameObject, "BtnCancel", "Cancel");
			// These four modals share TTMatchInfoView with only a close button, while TT Start
			// Match has start and cancel buttons.
			foreach (string name in new[] { "TT Match Sent", "TT Play Match", "TT Archive Match", "TT End Match" })
			{
				TTMatchInfoView info = MatchModal<TTMatchInfoView>(name);
				info.closeButton = UiButton(info.gameObject, "BtnClose", "X");
			}

			// The arguments are the title, whether to show email and password inputs, the submit
			// caption (null for none), the go caption and its target, then an optional other
			// caption and target. For example, TT Social Login has no inputs and only an Email
			// button that leads to CHECK_USER.
			LoginModal("TT Social Login", "Sign in to play with your friends", false, false, null, "Email", TTLoginModal.CHECK_USER);
			LoginModal("TT Insert Email", "Your e-mail", true, false, null, "Next", TTLoginModal.LOGIN_FENTAZA, "SignUp", TTLoginModal.SIGNUP_FENTAZA);
			LoginModal("TT Login Fentaza", "Log in", true, true, "Login", "ForgotPassword", TTLoginModal.FORGOT_PASSWORD, "SignUp", TTLoginModal.SIGNUP_FENTAZA);
			LoginModal("TT SignUp Fentaza", "Sign up", true, true, "SignUp", "Login", TTLoginModal.LOGIN_FENTAZA);
			LoginModal("TT Request Code", "Get a reset code", true, false, null, "SendCode", TTLoginModal.RESET_PASSWORD);
			LoginModal("TT Reset Password", "New password", false, true, null, "ChangePassword", TTLoginModal.LOGIN_FENTAZA);
			// The success modal has no go button and goModal 0, and it is the only one with
			// closeCancels turned off.
			LoginModal("TT Login Success", "Welcome!", false, false, null, null, 0).closeCancels = false;
		}

		// A match modal: the leaderboard's name and both players with their scores.
		static T MatchModal<T>(string name) where T : TTMatchModalView
		{
			GameObject modal = SdkScreen("Modals/Match/" + name);
			// Substring(3) drops the first three characters, so TT Start Match is titled Start
			// Match.
			UiText(modal, "Title", name.Substring(3));
			Text description = UiText(modal, "Description");
			TTMatchAvatarView attacker = Build.Child<TTMatchAvatarView>(modal, "Attacker"), defender = Build.Child<TTMatchAvatarView>(modal, "Defender");
			// Both avatars get the same Name and Score children.
			foreach (TTMatchAvatarView avatar in new[] { attacker, defender })
			{
				avatar.nameText = UiText(avatar.gameObject, "Name");
				avatar.scoreText = UiText(avatar.gameObject, "Score");
			}
			// The view is added after its parts exist and is then pointed at them.
			T view = modal.AddComponent<T>();
			view.descriptionText = description;
			view.attackerAvatar = attacker;
			view.defenderAvatar = defender;
			return view;
		}

		// A login modal: its title, inputs and buttons; submit signs in, go and other move to those modals.
		static TTLoginModalView LoginModal(string name, string title, bool email, bool password, string submit, string go, TTLoginModal goModal, string other = null, TTLoginModal otherModal = 0)
		{
			GameObject modal = SdkScreen("Modals/Authentication/" + name);
			TTLoginModalView view = modal.AddComponent<TTLoginModalView>();
			UiText(modal, "Title", title);
			// Inputs and the submit, go and other buttons are created only when asked for,
			// otherwise their fields stay null. Each button is named Btn plus its caption, e.g.
			// BtnSignUp.
			if (email) view.emailInput = Build.Child<InputField>(modal, "Email");
			if (password) view.passwordInput = Build.Child<InputField>(modal, "Password");
			if (submit != null) view.submitButton = UiButton(modal, "Btn" + submit, submit);
			if (go != null) view.goButton = UiButton(modal, "Btn" + go, go);
			view.goModal = goModal;
			if (other != null) view.otherButton = UiButton(modal, "Btn" + other, other);
			// otherModal is assigned even when there is no other button, and defaults to 0.
			view.otherModal = otherModal;
			view.closeButton = UiButton(modal, "BtnClose", "X");
			return view;
		}

		// A leaderboard row: name and score; a match's outcome rows also hold the win and lose icons.
		static UILeaderboardItem LeaderboardRow(GameObject scroll, string name)
		{
			GameObject row = Build.Child(scroll, name);
			row.AddComponent<RectTransform>();
			UILeaderboardItem item = row.AddComponent<UILeaderboardItem>();
			item.nameText = UiText(row, "Name");
			item.scoreText = UiText(row, "Score");
			// Only the two outcome rows get UILeaderboardItemInfo, and both of their icons start
			// inactive.
			if (name == "EndMatch" || name == "ArchiveMatch")
			{
				UILeaderboardItemInfo info = row.AddComponent<UILeaderboardItemInfo>();
				info.winIcon = UiText(row, "Win", "WIN").gameObject;
				info.loseIcon = UiText(row, "Lose", "LOSE").gameObject;
				info.winIcon.SetActive(false);
				info.loseIcon.SetActive(false);
			}
			return item;
		}

		// A screen's root: a RectTransform the controller stretches, and the CanvasGroup it locks.
		static GameObject SdkScreen(string path)
		{
			GameObject screen = Build.Resource(path);
			screen.AddComponent<RectTransform>();
			screen.AddComponent<CanvasGroup>();
			return screen;
		}

		/// <summary>
		/// Creates a named child Text. With no text argument it starts as an empty string.
		/// </summary>
		static Text UiText(GameObject parent, string name, string text = "")
		{
			Text t = Build.Child<Text>(parent, name);
			t.text = text;
			return t;
		}

		/// <summary>
		/// The caption is a child Text named Text under the button.
		/// </summary>
		static Button UiButton(GameObject parent, string name, string text)
		{
			Button button = Build.Child<Button>(parent, name);
			UiText(button.gameObject, "Text", text);
			return button;
		}
	}
}
