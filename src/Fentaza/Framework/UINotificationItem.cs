/*
 * Displays one notification. It fills the title and description from a model and picks the action
 * and sprite of two sub buttons from the model's category. It also slides its main button sideways
 * when selected. Clicks are not handled here: the main button raises OnNotifItemClick, and each
 * sub button raises OnSubButtonClicked with its assigned action, leaving the owner to decide what
 * happens. Selection goes through the isSelected setter, which repositions the main button every
 * time it is set.
 */
using TT.Utilities;
using UnityEngine;
using UnityEngine.UI;

namespace Fentaza.Framework
{
    public class UINotificationItem : MonoBehaviour
    {
        /// <summary>
        /// Horizontal shift, in anchored-position units, applied to the main button while the item
        /// is selected.
        /// </summary>
        private const int mainButtonOffset = 250;
        
        public RectTransform mainButtonTransform;
        public Text title;
        public Text description;
        
        public Image imageSubButtonA;
        public Image imageSubButtonB;

        public Sprite okSprite;
        public Sprite denySprite;
        public Sprite redeemSprite;
        public Sprite infoSprite;

        public Button subButtonA;
        public Button subButtonB;

        public UIImageLoader itemImage;

        private bool _isSelected;
        private Button mainButton;
        private float defaultWidth;

        private SubButtonAction _buttonActionA;
        private SubButtonAction _buttonActionB;

        public event System.Action<UINotificationItem> OnNotifItemClick;
        public event System.Action<UINotificationItem, SubButtonAction> OnSubButtonClicked;
        
        public bool isSelected
        {
            get
            {
                return _isSelected;
            }
            set
            {
                _isSelected = value;
                UpdateMainButtonPosition();
            }
        }

        public TTNotificationItemModel Model { get; private set; }

        void Awake()
        {
            // Runs the setter as well, so the main button starts at the zero anchored position.
            isSelected = false;
            mainButton = mainButtonTransform.GetComponent<Button>();
        }

        void OnEnable()
        {
            // mainButton is fetched in Awake, which Unity runs before the first OnEnable, so it is
            // set by the time this line runs.
            mainButton.onClick.AddListener(OnCLick);
            subButtonA.onClick.AddListener(OnSubButtonA_CLick);
            subButtonB.onClick.AddListener(OnSubButtonB_Click);
        }

        void OnDisable()
        {
            // Clears the selection on disable, so a recycled item comes back with its main button
            // in the resting position.
            isSelected = false;

            mainButton.onClick.RemoveListener(OnCLick);
            subButtonA.onClick.RemoveListener(OnSubButtonA_CLick);
            subButtonB.onClick.RemoveListener(OnSubButtonB_Click);
        }

        public void SetData(TTNotificationItemModel model)
        {
            title.text = model.Title;
            description.text = model.Description;
            Model = model;

            // REWARD items get redeem and more-info actions. Every other category gets ok and
            // deny. The properties also swap the button sprites.
            switch (model.NotifCategory)
            {
                case TTNotificationItemCategory.REWARD:
                    buttonActionA = SubButtonAction.NOTIF_REDEEM;
                    buttonActionB = SubButtonAction.NOTIF_MORE_INFO;
                    break;

                default:
                    buttonActionA = SubButtonAction.NOTIF_OK;
                    buttonActionB = SubButtonAction.NOTIF_DENY;
                    break;
            }

            // The URL is passed together with a placeholder sprite loaded from Resources by its
            // path.
            itemImage.Load(model.ImageURL, Resources.Load<Sprite>("TT Placeholder Image/Avatar Placeholder Image"));
        }

        void OnCLick()
        {
            if (OnNotifItemClick != null)
            {
                OnNotifItemClick(this);
            }
        }

        void OnSubButtonA_CLick()
        {
            if (OnSubButtonClicked != null)
            {
                OnSubButtonClicked(this, buttonActionA);
            }
        }

        void OnSubButtonB_Click()
        {
            if (OnSubButtonClicked != null)
            {
                OnSubButtonClicked(this, buttonActionB);
            }
        }

        void UpdateMainButtonPosition()
        {
            if (_isSelected)
            {
                // For example, a selected item sits at anchored position (250, 0) and an
                // unselected one at (0, 0).
                mainButtonTransform.anchoredPosition = Vector2.right * mainButtonOffset;
            }
            else
            {
                mainButtonTransform.anchoredPosition = Vector2.zero;
            }
        }

        SubButtonAction buttonActionA
        {
            get
            {
                return _buttonActionA;
            }
            set
            {
                _buttonActionA = value;
                // Keeps the button image matched to the stored action on every assignment.
                imageSubButtonA.sprite = SetSubButtonSprite(value);
            }
        }

        SubButtonAction buttonActionB
        {
            get
            {
                return _buttonActionB;
            }
            set
            {
                _buttonActionB = value;
                imageSubButtonB.sprite = SetSubButtonSprite(value);
            }
        }

        Sprite SetSubButtonSprite(SubButtonAction bt)
        {
            // Starts from okSprite, so any action that is not listed below falls back to the ok
            // image.
            Sprite spriteHolder = okSprite;

            switch (bt)
            {
                case SubButtonAction.NOTIF_OK:
                    spriteHolder = okSprite;
                    break;

                case SubButtonAction.NOTIF_DENY:
                    spriteHolder = denySprite;
                    break;

                case SubButtonAction.NOTIF_REDEEM:
                    spriteHolder = redeemSprite;
                    break;

                case SubButtonAction.NOTIF_MORE_INFO:
                    spriteHolder = infoSprite;
                    break;
            }

            return spriteHolder;
        }

        public override string ToString()
        {
            return string.Format("[UINotificationItem: isSelected={0}, Model={1}]", isSelected, Model);
        }
    }
}
