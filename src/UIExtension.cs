using UnityEngine;
using System.Collections.Generic;
using Common.UI.Elements;
using Common.Item;
using Common.EventManagement;
using Common.UI.Manager;
using Common.UI;
using Village.Familytree;
using Common.ObjectManager;
using Game.Core;


/// <summary>
/// 	Helper extension methods for the UI framework. These methods are named extension methods, because they mimic 
/// 	class or object functions but have a different name and work for many classes. This keeps the interface lean, since 
/// 	the most common ways for working with displaying and closing dialogs are neatly wrapped into these methods.
/// 
/// 	Additionally, there is a wrapper class to extend a UISprite, which is the most relevant UI component that must be managed.
/// 	They save a lot of duplicate lines and increases both, readability and cohesiveness of the code.
/// </summary>

public static class UIExtension
{
	/// <summary>
	/// 	Shows the given dialog of type A for this MonoBehaviour.
	/// </summary>
	/// <returns>The specified dialog.</returns>
	/// <param name="d">The dialog type that defines which dialog should be displayed.</param>
	public static GameObject ShowDialog<A, T1>( this MonoBehaviour a, DIALOG_TYPE d, T1 t1, GameObject parent ) where A : MonoBehaviour where T1 : class
	{
		// Returns null instead of throwing when the hub or its UI manager does not exist yet, or
		// no longer exists.
		if ( ObjectManagerHub.Instance != null )
		{
			if ( ObjectManagerHub.Instance.DialogManager != null )
			{
				return ObjectManagerHub.Instance.DialogManager.ShowDialog<A, T1>( d, t1, parent );
			}
		}
		return null;
	}

	/// <summary>
	/// 	Shows the given dialog of this MonoBehaviour. 
	/// 
	/// 	This version is used to access built in hooks into the transition, but without being 
	/// 	able to pass additional parameters to the hooks.
	/// </summary>
	/// <returns>Reference to the dialog prefab that was just created (or null, if a critical error occured.)</returns>
	/// <param name="a">this MonoBehaviour.</param>
	/// <param name="d">The dialog type that defines which dialog should be instantiated.</param>
	public static GameObject ShowDialog( this MonoBehaviour a, DIALOG_TYPE d, GameObject parent )
	{
		// The debug dialog is never opened through this path; callers always get null for it.
		if ( d == DIALOG_TYPE.DEBUG_DIALOG )
		{
			return null;
		}

		// The family tree needs its data object, so it goes through the typed overload with the
		// hub's FamilyTree.
		if ( d == DIALOG_TYPE.FAMILYTREE_DIALOG )
		{
			return ShowFamilyTreeDialog( a, parent );
		}

		// Unlike the other overloads, this assumes the hub and its UIM exist.
		return ObjectManagerHub.Instance.DialogManager.ShowDialog( d, parent, true );
	}

	/// <summary>
	/// 	Closes an already shown dialog instance of this MonoBehaviour.
	/// </summary>
	public static void HideDialog( this MonoBehaviour a, DIALOG_TYPE d )
	{
		// Does nothing when the hub or UIM is missing.
		if ( ObjectManagerHub.Instance != null )
		{
			if ( ObjectManagerHub.Instance.DialogManager != null )
			{
				ObjectManagerHub.Instance.DialogManager.CloseDialog( d );
			}
		}
	}

	/// <summary>
	/// 	Checks if a dialog is shown, and closes it if yes.
	/// </summary>
	/// <param name="a">may only be a UI MonoBehaviour!</param>
	/// <param name="d">The dialog type.</param>
	public static void CloseDialogIfOpen( this MonoBehaviour a, DIALOG_TYPE d )
	{
		if ( ObjectManagerHub.Instance != null )
		{
			if ( ObjectManagerHub.Instance.DialogManager != null )
			{
				if ( ObjectManagerHub.Instance.DialogManager.IsDialogOpen( d ) )
				{
					ObjectManagerHub.Instance.DialogManager.CloseDialog( d );
				}
			}
		}
	}

	/// <summary>
	/// 	Determines whether a certain dialog is shown
	/// </summary>
	/// <returns><c>true</c> if is dialog shown.</returns>
	public static bool IsDialogOpen( this MonoBehaviour a, DIALOG_TYPE d )
	{
		// Requires the hub and its UIM to exist.
		return ObjectManagerHub.Instance.DialogManager.IsDialogOpen( d );
	}

	private static Inventory GetInventoryForDialog( DIALOG_TYPE d )
	{
		switch ( d )
		{
			case DIALOG_TYPE.HERO_INVENTORY:
				return ObjectManagerHub.Instance.InventoryManager.GetInventory();
			case DIALOG_TYPE.VILLAGE_INVENTORY:
				return ObjectManagerHub.Instance.InventoryManager.GetVillageStorage();
			default:
				return null;
		}
	}

	private static GameObject ShowFamilyTreeDialog( this MonoBehaviour a, GameObject parent )
	{
		return ObjectManagerHub.Instance.DialogManager.ShowDialog<FamilyTreeData, FamilyTree>( DIALOG_TYPE.FAMILYTREE_DIALOG, ObjectManagerHub.Instance.FamilyTree, parent );
	}

	/// <summary>
	/// Builds a new list on each call, with the village storage first and the village inventory
	/// second.
	/// </summary>
	public static List<Inventory> GetAllInventories()
	{
		List<Inventory> inventoryList = new List<Inventory>()
		{
			ObjectManagerHub.Instance.InventoryManager.GetVillageStorage(),
			ObjectManagerHub.Instance.InventoryManager.GetInventory()
		};
		return ( inventoryList );
	}

	/// <summary>
	/// 	Gets the ancestor of this object that sits two levels below the scene root.
	/// </summary>
	/// <returns>The root game object.</returns>
	public static GameObject GetRootUIObject( this MonoBehaviour a )
	{
		return GetRootUIObject( a.gameObject );
	}

	/// <summary>
	/// 	Gets the ancestor of this object that sits two levels below the scene root.
	/// </summary>
	/// <returns>The root game object.</returns>
	public static GameObject GetRootUIObject( this GameObject a )
	{
		// Climbs until the parent has no grandparent, so the result sits at depth 2. For
		// Root/Camera/Panel/Button/Label this returns Panel. Objects at depth 0 or 1 return
		// themselves.
		var t = a.transform;

		while ( true )
		{
			Transform parent = t.parent;

			if ( parent != null )
			{
				if ( parent.parent != null
					&& parent.parent.parent != null )
				{
					t = parent;
				}
				else
				{
					break;
				}
			}
			else
			{
				break;
			}
		}
		return t.gameObject;
	}

	/// <summary>
	/// Closes the dialog that owns this component, found through its root UI object. sourceName is
	/// passed through to CloseDialog.
	/// </summary>
	public static void CloseDialogForObject( this MonoBehaviour a, string sourceName = "" )
	{
		// Sometimes the dialog is destroyed before close call is fired, throwing errors.
		if ( ObjectManagerHub.Instance != null && !ObjectManagerHub.Instance.IsQuitting )
		{
			// Skipped while the application is quitting, because the dialog may already be
			// destroyed by then.
			ObjectManagerHub.Instance.DialogManager.CloseDialogObject( a.GetRootUIObject(), sourceName );
		}
	}

	/// <summary>
	/// The dialog of this component goes into the back-button history again, under the tag
	/// (empty: none), so that the next back press comes to it.
	/// </summary>
	public static void AddHistory( this MonoBehaviour a, string tag )
	{
		ObjectManagerHub.Instance.DialogManager.AddHistory( a.GetDialogType(), tag );
	}

	/// <summary>
	/// 	Determines the type of dialog for this component.
	/// </summary>
	/// <returns>The type.</returns>
	public static DIALOG_TYPE GetDialogType( this MonoBehaviour a )
	{
		return ObjectManagerHub.Instance.DialogManager.GetDialogType( a.GetRootUIObject() );
	}

	public static DIALOG_TYPE GetDialogType( this GameObject a )
	{
		// A null object maps to DIALOG_TYPE.NONE without touching the UI manager.
		if ( a != null )
		{
			return ObjectManagerHub.Instance.DialogManager.GetDialogType( a.GetRootUIObject() );

		}
		return DIALOG_TYPE.NONE;
	}

	public static void TriggerSelected( this MonoBehaviour a )
	{
		a.gameObject.TriggerSelected();
	}

	public static void TriggerSelected( this GameObject a )
	{
		SelectedUIElement element = a.GetComponent<SelectedUIElement>();

		if ( element != null )
		{
			element.Trigger();
		}
		else
		{
			// Without a SelectedUIElement on this object, a global selection event with no flags
			// is raised instead.
			SelectedUIEvent.Trigger( EventFlag.None );
		}
	}
}
