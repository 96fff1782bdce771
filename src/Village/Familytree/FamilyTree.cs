/*
 * Keeps the player's family tree paths keyed by path id, fills them from the server's family
 * answer, applies their unlocked special traits to heroes and starts path upgrades. An upgrade
 * goes through CreateUtil.Create with upgradeSucceeded as the callback. The path being upgraded is
 * held in a field until that callback refreshes its cost, dispatches a success or failure
 * FamilyTreeEvent carrying the path id, and clears the field.
 */
using System.Collections.Generic;
using Common.ObjectManager;
using Server;
using Common.Material;
using Blueprint.Factory;
using Game.Core;
using Game;
using Common.Item;
using Common.Hero;
using Common.EventManagement;
using Common.Quest;

namespace Village.Familytree
{
	public partial class FamilyTree :  ObjectWithDispatcher
	{
		private TraitPath upgradingTraitPath = null;
		private SpecialTrait unlockingSpecialTrait = null;
		/// <summary>
		/// Paths keyed by server path_id; an entry is created once and then updated in place, so
		/// references already handed out keep seeing new state.
		/// </summary>
		private Dictionary<int,TraitPath> data = new Dictionary<int, TraitPath>();
		
		public FamilyTree()
		{
		}
		
		public void	RequestTraitPaths()
		{	
			// Sends the family request with no payload; the answer arrives later in OnRequestData.
			Server.Request request = GameServer.Send(ServerMessages.FAMILY,null,OnRequestData, RequestType.Normal);
		}
		
		/// <summary>
		/// Applies an answer that was fetched elsewhere at once, as if the request had just
		/// returned.
		/// </summary>
		public void RequestTraitPaths (Newtonsoft.Json.Linq.JObject result)
		{	
			OnRequestData(result);
		}
		
		/// <summary>
		/// The family answer lists the player's paths ("paths": path_id, upgrades_spent,
		/// price_of_next_upgrade). A path is made from its blueprint the first time it comes and
		/// takes the new state each time.
		/// </summary>
		private void OnRequestData(Newtonsoft.Json.Linq.JObject result)
		{
			// If the "paths" key is missing, the indexer returns null and the loop throws.
			foreach (Newtonsoft.Json.Linq.JToken token in result["paths"])
			{
				TraitPathData pathData = token.ToObject<TraitPathData>();
				if (!data.ContainsKey(pathData.path_id))
				{
					data[pathData.path_id] = new TraitPath(ObjectManagerHub.Instance.Static.TraitPathFactory.GetBlueprint(pathData.path_id));
				}
				data[pathData.path_id].ApplyData(pathData);
			}
		}

		public void ApplyTraitsToHero(Hero hero)
		{

			foreach(TraitPath path in data.Values)
			{
				foreach (SpecialTrait item in path.GetSpecialTraits())
				{
					// Locked traits return early inside ApplyToHero, so only unlocked ones change
					// the hero.
					item.ApplyToHero(hero);
				}
			}
			// Stats are recomputed once, after every trait has been added.
			hero.applyStats(false);
		}
		
		
		
		public bool TryUpgradePath(TraitPath path)
		{
			// While the server is busy the upgrade is refused: the caller gets false and no path
			// is remembered.
			if(!GameServer.IsBusy)
			{	
				CreateUtil.Create(path, upgradeSucceeded, null, null);
				upgradingTraitPath = path;
				return true;
			}
		
			return false;
		}
		
		private void upgradeSucceeded(bool success)
		{
			// The cost list is rebuilt from the path's current data before listeners hear of the
			// result.
			upgradingTraitPath.RefreshCosts();
			if(success)
				Dispatcher.Dispatch(
					new FamilyTreeEvent(TreeEventType.UpgradeSucceeded, upgradingTraitPath.GetPathId()));
			else
				Dispatcher.Dispatch(
					new FamilyTreeEvent(TreeEventType.UpgradeFailed, upgradingTraitPath.GetPathId()));
			
			upgradingTraitPath = null;
		}
		
		private void unlockSpecialTraitSucceeded (bool success)
		{
			if(success)
				Dispatcher.Dispatch(
					new FamilyTreeEvent(TreeEventType.SpecialTraitUnlockSucceeded, unlockingSpecialTrait.PathId));
			else
				Dispatcher.Dispatch(
					new FamilyTreeEvent(TreeEventType.SpecialTraitUnlockFailed, unlockingSpecialTrait.PathId));
			
			unlockingSpecialTrait = null;
		}
		
		public ICollection<TraitPath> GetTraitPaths()
		{
			return data.Values;
		}
		
		public List<TraitPath> GetPathsById(int id)
		{
			List<TraitPath> pathList = new List<TraitPath>();
			foreach(TraitPath path in data.Values)
			{		
				if(path.GetPathId() == id)
				{
					pathList.Add(path);
				}
			}
			return pathList;
		}

		public TraitPath FindFirstPathById(int id)
		{		
			// Returns the first match from GetPathsById, or null when there is none.
			List<TraitPath> data = GetPathsById(id);
			foreach (TraitPath item in data) 
			{
				return item;
			}
			return null;
		}

		public List<SpecialTrait> GetSpecialTraits(int pathId, bool onlyUnlocked = false)
		{
			List<SpecialTrait> all = new List<SpecialTrait>();

			// Indexes by path id, so an unknown id throws KeyNotFoundException. The PathId check
			// then keeps only traits whose blueprint names this same path.
			foreach (SpecialTrait item in data[pathId].GetSpecialTraits()) 
			{
				if(item.PathId == pathId)
				{
					if(onlyUnlocked)	
						if(!item.IsUnlocked())
							continue;
					
					all.Add(item);
				}
			}
			
			return all;
		}
	}
}
