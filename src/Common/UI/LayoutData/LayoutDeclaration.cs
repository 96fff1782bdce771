/*
 * Declares two contracts: a layout definition identified by a readable and writable string id, and
 * a collection that builds its layouts through InitLayouts.
 */
using UnityEngine;
using Common.Util;

using Game.Loot;
using Game.Gameplay;
using Game.Skill;
using Common.UI.Dialogs;
using Common.UI.Elements;
using Common.UI.Manager;
using Game.Core;
using Game.Audio;
using Common.UI.LayoutData;
using Game.AI;
using Game.NPC;

namespace Common.UI.LayoutData
{
	public interface ILayoutDefinition {
		string id {
			get;
			set;
		}
	}
	public interface ILayoutDefinitions {
		void InitLayouts();
	}

}
