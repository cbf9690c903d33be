/*
 * MonoBehaviours that write player names and scores into UI Text fields, switch between a win icon
 * and a lose icon, and show an image's placeholder sprite. UILeaderboardItem keeps the model
 * passed to SetData and passes it to OnLeaderboardItemClick when OnClick runs. SetData must
 * therefore run first, or listeners receive null.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Fentaza.Framework
{
	public class UILeaderboardItem : MonoBehaviour
	{
		public Text nameText;
		public Text scoreText;

		public event Action<UILeaderboardItemModel> OnLeaderboardItemClick;

		UILeaderboardItemModel model;

		public void SetData(UILeaderboardItemModel itemModel)
		{
			model = itemModel;
			// A missing player shows an empty name instead of throwing, and the score is still
			// shown.
			nameText.text = itemModel.ScoreModel.Player != null ? itemModel.ScoreModel.Player.Name : string.Empty;
			scoreText.text = itemModel.ScoreModel.Score.ToString();
		}

		public void OnClick()
		{
			if (OnLeaderboardItemClick != null)
				OnLeaderboardItemClick(model);
		}
	}

	public class UILeaderboardItemInfo : MonoBehaviour
	{
		public GameObject winIcon;
		public GameObject loseIcon;

		public void SetWinIcon()
		{
			winIcon.SetActive(true);
			loseIcon.SetActive(false);
		}

		public void SetLoseIcon()
		{
			winIcon.SetActive(false);
			loseIcon.SetActive(true);
		}
	}

	public class TTMatchAvatarView : MonoBehaviour
	{
		public Text nameText;
		public Text scoreText;

		public void SetAvatarData(TTPlayerModel player, int score)
		{
			nameText.text = player != null ? player.Name : string.Empty;
			scoreText.text = score.ToString();
		}
	}

	// No image is fetched (there is no network): the placeholder is shown.
	public class UIImageLoader : MonoBehaviour
	{
		public Image image;

		public void Load(string url, Sprite placeholder)
		{
			image.sprite = placeholder;
		}
	}
}
