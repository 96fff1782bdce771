/*
 * Builds Character wrappers tied to the manager's own dispatcher and exposes the entry stored
 * under id 0 as the player.
 */
using UnityEngine;
using Common.EventManagement;
using Common.Obfuscation;

namespace Common.ObjectManager
{
	public class CharacterManager : Manager<Character, GameObject>
	{
		public CharacterManager()
		{
		}

		protected override Character CreateObject( int ID, GameObject o )
		{
			return new Character( ID, o, dispatcher );
		}

		public enum IDs
		{
			PLAYER = 0
		}

		/// <summary>
		/// Returns null until something is added under PLAYER.
		/// </summary>
		public Character mPlayer {
			get {
				if ( objects.ContainsKey( ( int ) Common.ObjectManager.CharacterManager.IDs.PLAYER ) )
				{
					return objects[( int ) Common.ObjectManager.CharacterManager.IDs.PLAYER];
				}
				else
				{
					return null;
				}

			}
		}

	}
}
