/*
 * Wraps a character GameObject and, during construction, caches four of its controller components
 * so that each one is announced on the manager's dispatcher under this character's id.
 */
using UnityEngine;
using Common.EventManagement;
using Common.UI;
using Game.Core;
using Game.Skill;

namespace Common.ObjectManager
{
	public class Character : ManagedObject<GameObject>
	{

		SkillController _SkillController;
		PlayerCombatController _CombatController;
		PlayerController _PlayerController;
		SpeechBubbleController _SpeechBubbleController;

		public Character( int id, GameObject obj, Events events )
			: base( id, obj, events )
		{
		}

		public SkillController SkillController {
			get {
				return _SkillController;
			}
		}

		public PlayerCombatController CombatController {
			get {
				return _CombatController;
			}
		}

		public PlayerController PlayerController {
			get {
				return _PlayerController;
			}
		}

		public SpeechBubbleController SpeechBubbleController {
			get {
				return _SpeechBubbleController;
			}
		}

		/// <summary>
		/// Runs from the ManagedObject constructor while every field is still null, so no
		/// ReplaceRegistered call unregisters anything; a component that GetComponent does not find
		/// stays null and raises no registration event.
		/// </summary>
		protected override void OnInitialize()
		{
			_SkillController = ReplaceRegistered<SkillController>( ref _SkillController, mObject.GetComponent<SkillController>() );

			_CombatController = ReplaceRegistered<PlayerCombatController>( ref _CombatController, mObject.GetComponent<PlayerCombatController>() );

			_PlayerController = ReplaceRegistered<PlayerController>( ref _PlayerController, mObject.GetComponent<PlayerController>() );

			_SpeechBubbleController = ReplaceRegistered<SpeechBubbleController>( ref _SpeechBubbleController, mObject.GetComponent<SpeechBubbleController>() );
		}
	}
}
