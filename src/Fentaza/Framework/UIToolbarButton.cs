/*
 * Toolbar button that swaps between two child backgrounds to show selection and reports its own
 * clicks to listeners.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
namespace Fentaza.Framework
{
	public class UIToolbarButton : MonoBehaviour
	{
		private bool _isSelected;
		private Button uiItem;
		private GameObject backgroundNormal;
		private GameObject backgroundSelected;

		public event Action<UIToolbarButton> OnButtonSelected;

		public string ButtonName = string.Empty;

		public bool isSelected {
			get {
				return _isSelected;
			}
			set{
				// Exactly one of the two backgrounds is active at a time.
				backgroundSelected.SetActive( value );
				backgroundNormal.SetActive( !value );
				_isSelected = value;
			}
		}

		void Awake()
		{
			uiItem = GetComponent<Button>();
			// Children must have exactly these names, or Find returns null and this line throws.
			backgroundNormal = transform.Find( "Background Default" ).gameObject;
			backgroundSelected = transform.Find( "Background Selected" ).gameObject;
		}
		
		void OnEnable()
		{
			// The listener exists only while enabled, so a disabled button never raises
			// OnButtonSelected.
			uiItem.onClick.AddListener( OnClick );
		}
		
		void OnDisable()
		{
			uiItem.onClick.RemoveListener( OnClick );
		}

		private void OnClick()
		{
			if( OnButtonSelected != null ) {
				OnButtonSelected( this );
			}
		}
	}
}
