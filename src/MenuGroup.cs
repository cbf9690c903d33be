/*
 * Indexes the direct children that carry a MenuGroupMember component by GameObject name, once in
 * Awake. It returns them by name, or null for unknown names.
 */
using UnityEngine;
using System.Collections.Generic;

public class MenuGroup : MonoBehaviour
{
	public string sceneMenusName;
	private Dictionary<string, GameObject> menus;

	void Awake()
	{
		menus = new Dictionary<string, GameObject>();
		
		for( int i = 0; i < transform.childCount; i++ )
		{
			GameObject menu = transform.GetChild(i).gameObject;

			// Two marked children with the same name make Dictionary.Add throw.
			if( menu.GetComponent<MenuGroupMember>() )
				menus.Add( menu.name, menu );
		}
	}

	public GameObject this[string index]
	{
		get 
		{
		    if( !menus.ContainsKey( index ) )
		        return null;

			return menus[ index ];
		}
	}

	public Dictionary<string, GameObject>.KeyCollection Keys
	{
		get { return menus.Keys; }
	}

	public Dictionary<string, GameObject>.ValueCollection Menus
	{
		get { return menus.Values; }
	}
}
