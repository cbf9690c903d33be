/*
 * An empty marker component that MenuGroup uses to pick its menus.
 */
using UnityEngine;

public class MenuGroupMember : MonoBehaviour { }
