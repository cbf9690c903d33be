/*
 * Keeps one active tab selected in a horizontal toolbar of child buttons and reports each
 * selection by index and by name. Buttons are gathered once in Awake and wired in OnEnable; Start
 * forces a layout rebuild and selects the default. A click deselects the active buttons, selects
 * the clicked one and raises both events.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
namespace Fentaza.Framework
{
	public class UIToolbar : MonoBehaviour
	{
		public delegate void ToolbarButtonIndexEventHandler( int toolbarButtonIndex );
		public delegate void ToolbarButtonNameEventHandler( string toolbarButtonName );
		public event ToolbarButtonIndexEventHandler OnToolbarButtonSelectedIndex;
		public event ToolbarButtonNameEventHandler OnToolbarButtonSelectedName;
		private HorizontalLayoutGroup layoutGroup;
		private List<UIToolbarButton> toolbarButtons;

		/// <summary>
		/// Position among all child buttons in hierarchy order, inactive ones included.
		/// </summary>
		public int defaultIndex;

		void Awake()
		{
			// Passing true includes inactive children, so indexes stay fixed when buttons are
			// hidden.
			toolbarButtons = GetComponentsInChildren<UIToolbarButton>( true ).ToList();
			layoutGroup = GetComponent<HorizontalLayoutGroup>();
		}
		
		void OnEnable()
		{
			// Awake has already filled the list, since Unity runs Awake before OnEnable on the
			// same object.
			for( int i = 0; i < toolbarButtons.Count; i++ ) {
				toolbarButtons[i].OnButtonSelected += OnToolbarButtonSelected;
			}
		}
		
		void OnDisable()
		{
			for( int i = 0; i < toolbarButtons.Count; i++ ) {
				toolbarButtons[i].OnButtonSelected -= OnToolbarButtonSelected;
			}
		}
		
		void Start()
		{
			FixRelayoutBug();
			DeselectAllButtons();
			// An index outside the list throws here, so defaultIndex must be less than the number
			// of child buttons.
			toolbarButtons[0 + defaultIndex].isSelected = true;
		}

		private void OnToolbarButtonSelected( UIToolbarButton button )
		{
			// Every active button is cleared before the clicked one is set, so a repeat click
			// leaves exactly one selected and still raises the events.
			DeselectAllButtons();
			button.isSelected = true;
			SendToolbarSelectedEvent( button );
		}
		
		private void DeselectAllButtons()
		{
			for( int i = 0; i < toolbarButtons.Count; i++ ) {
				// Inactive buttons keep their current selection state.
				if( toolbarButtons[i].gameObject.activeInHierarchy ) {
					toolbarButtons[i].isSelected = false;
				}
			}
		}

		private void SendToolbarSelectedEvent( UIToolbarButton button )
		{
			// The clicked button comes from this list, so the search finds its position, e.g. the
			// third child gives 2.
			int index = toolbarButtons.FindIndex( delegate( UIToolbarButton element ) {
				return element.Equals( button );
			});
			SendToolbarSelectedEvent( index );
		}
		
		private void SendToolbarSelectedEvent( int index )
		{
			if( OnToolbarButtonSelectedIndex != null ) {
				OnToolbarButtonSelectedIndex( index );
			}

			if (OnToolbarButtonSelectedName != null) {
				// The name comes from the button at that same index.
				OnToolbarButtonSelectedName(toolbarButtons[index].ButtonName);
			}
		}

		/* The code below fixes a rendering bug when the toolbar is activated. */
		private void FixRelayoutBug()
		{
			// Disabling and re-enabling the layout group marks its layout for rebuild.
			layoutGroup.enabled = false;
			layoutGroup.enabled = true;
		}
	}
}
