/*
 * Builds a scrolling list of leaderboard rows from a list of models, choosing one of six prefab
 * templates for each row by the model's category. Awake finds the "Content" child, sets up a pool
 * for each template and hides the templates. Each refresh recycles the current rows, spawns new
 * ones in list order, parents them under the content and passes their clicks on through this
 * view's own event. Rows are kept in leaderboardItems so they can be unsubscribed and recycled on
 * the next refresh or when the view is disabled.
 */
using System.Collections.Generic;
using DG.Tweening;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace Fentaza.Framework
{
    public class UILeaderboardScrollView : View
    {
        public UILeaderboardItem scorePrefab;
        public UILeaderboardItem openForChallengePrefab;
        public UILeaderboardItem playMatchPrefab;
        public UILeaderboardItem waitingMatchPrefab;
        public UILeaderboardItem endMatchPrefab;
        public UILeaderboardItem archiveMatchPrefab;

        /// <summary>
        /// Parent for every spawned row, found in Awake; if no child named "Content" exists, Find
        /// returns null and the GetComponent call throws.
        /// </summary>
        private RectTransform contentView;

        /// <summary>
        /// Rows currently shown, in display order; each stays subscribed to OnItemClick until
        /// ClearItems runs.
        /// </summary>
        private List<UILeaderboardItem> leaderboardItems = new List<UILeaderboardItem>();

        [Inject] public ITTLocalization localization { get; set; }

        /// <summary>
        /// Raised with the model of whichever shown row was clicked, relayed through OnItemClick.
        /// </summary>
        public event System.Action<UILeaderboardItemModel> OnLeaderboardItemClick;

        protected override void Awake()
        {
            base.Awake();

            contentView = transform.Find("Content").GetComponent<RectTransform>();

            Init();
        }

        /// <summary>
        /// Called from Awake so the pools are set up before RefreshScrollViewContent spawns from
        /// them; the templates are hidden so they never appear as rows.
        /// </summary>
        private void Init()
        {
            scorePrefab.CreatePool();
            openForChallengePrefab.CreatePool();
            playMatchPrefab.CreatePool();
            waitingMatchPrefab.CreatePool();
            endMatchPrefab.CreatePool();
            archiveMatchPrefab.CreatePool();

            scorePrefab.gameObject.SetActive(false);
            openForChallengePrefab.gameObject.SetActive(false);
            playMatchPrefab.gameObject.SetActive(false);
            waitingMatchPrefab.gameObject.SetActive(false);
            endMatchPrefab.gameObject.SetActive(false);
            archiveMatchPrefab.gameObject.SetActive(false);
        }

        /// <summary>
        /// Rows are recycled whenever the view is disabled, so a re-enabled view stays empty until
        /// the next refresh.
        /// </summary>
        private void OnDisable()
        {
            ClearItems();
        }

        /// <summary>
        /// Replaces every row; because each row is reparented in turn and becomes the last child,
        /// list order is display order. An empty list just clears the view.
        /// </summary>
        public void RefreshScrollViewContent(List<UILeaderboardItemModel> leaderboardItemModels)
        {
            ClearItems();

            for (int i = 0; i < leaderboardItemModels.Count; i++)
            {
                var leaderboardItem = AddLeaderboardItem(leaderboardItemModels[i]);
                SetPosition(leaderboardItem, i);
            }
        }

        private void SetPosition(UILeaderboardItem leaderboardItem, int index)
        {
            var rect = leaderboardItem.GetComponent<RectTransform>();

            rect.SetParent(contentView);
            // Reparenting can change the scale, so it is reset to one afterwards.
            rect.localScale = Vector3.one;

            // Spawned copies come from hidden templates, so each row is shown only after it has
            // been placed.
            rect.gameObject.SetActive(true);
        }

        public void ClearItems()
        {
            // Unsubscribing stops a recycled row that is spawned again later from also raising
            // this view's event. The list is then emptied, so no row is released twice.
            for (int i = 0; i < leaderboardItems.Count; i++)
            {
                leaderboardItems[i].Recycle();
                leaderboardItems[i].OnLeaderboardItemClick -= OnItemClick;
            }

            leaderboardItems.Clear();
        }

        private UILeaderboardItem AddLeaderboardItem(UILeaderboardItemModel itemModel)
        {
            UILeaderboardItem leaderboardItem;

            // Any category without its own case falls back to the score prefab.
            switch (itemModel.Category)
            {
                case TTUILeaderboardItemCategory.MatchOpenForChallenge:
                    leaderboardItem = AddOpenForChallenge();
                    break;
                case TTUILeaderboardItemCategory.MatchCreated:
                    leaderboardItem = AddPlayMatch();
                    break;
                case TTUILeaderboardItemCategory.MatchSent:
                    leaderboardItem = AddWaitingMatch();
                    break;
                case TTUILeaderboardItemCategory.MatchEnded:
                    leaderboardItem = AddEndMatch(itemModel);
                    break;
                case TTUILeaderboardItemCategory.MatchReadyToArchive:
                    leaderboardItem = AddArchiveMatch(itemModel);
                    break;
                default:
                    leaderboardItem = AddScore();
                    break;
            }

            // Added here and removed in ClearItems, which keeps exactly one subscription per shown
            // row.
            leaderboardItem.OnLeaderboardItemClick += OnItemClick;
            leaderboardItem.SetData(itemModel);

            leaderboardItems.Add(leaderboardItem);

            return leaderboardItem;
        }

        private UILeaderboardItem AddScore()
        {
            var leaderboardItem = scorePrefab.Spawn();

            return leaderboardItem;
        }

        private UILeaderboardItem AddOpenForChallenge()
        {
            var leaderboardItem = openForChallengePrefab.Spawn();

            return leaderboardItem;
        }

        private UILeaderboardItem AddPlayMatch()
        {
            var leaderboardItem = playMatchPrefab.Spawn();

            return leaderboardItem;
        }

        private UILeaderboardItem AddWaitingMatch()
        {
            var leaderboardItem = waitingMatchPrefab.Spawn();

            return leaderboardItem;
        }

        /// <summary>
        /// The winner string picks the icon: the first case sets the win icon and the second the
        /// lose icon. Any other value, null included, leaves the icon untouched.
        /// </summary>
        private UILeaderboardItem AddEndMatch(UILeaderboardItemModel itemModel)
        {
            var leaderboardItem = endMatchPrefab.Spawn();
            var leaderboardItemInfo = leaderboardItem.GetComponent<UILeaderboardItemInfo>();

            var result = itemModel.MatchModel.Winner;
            switch (result)
            {
                case "attacker":
                    leaderboardItemInfo.SetWinIcon();
                    break;
                case "defender":
                    leaderboardItemInfo.SetLoseIcon();
                    break;
            }

            return leaderboardItem;
        }

        /// <summary>
        /// Chooses the icon in the same way as AddEndMatch, but spawns from the archive prefab.
        /// </summary>
        private UILeaderboardItem AddArchiveMatch(UILeaderboardItemModel itemModel)
        {
            var leaderboardItem = archiveMatchPrefab.Spawn();
            var leaderboardItemInfo = leaderboardItem.GetComponent<UILeaderboardItemInfo>();

            var result = itemModel.MatchModel.Winner;
            switch (result)
            {
                case "attacker":
                    leaderboardItemInfo.SetWinIcon();
                    break;
                case "defender":
                    leaderboardItemInfo.SetLoseIcon();
                    break;
            }

            return leaderboardItem;
        }

        private void OnItemClick(UILeaderboardItemModel itemModel)
        {
            // The null check skips raising the event when nothing is subscribed.
            if (OnLeaderboardItemClick != null)
            {
                OnLeaderboardItemClick(itemModel);
            }
        }
    }
}
