/*
 * Holds weighted tile variants for each tile category and draws one at random. CalculateChances
 * finds every TypeChance field by reflection and converts integer weights into shares of each
 * category's total. GetRandomKey then looks a category up by field name and draws by cumulative
 * share, falling back to the category name.
 */
using UnityEngine;
using System;
using System.Reflection;


public class TileChances : MonoBehaviour {
	public TypeChance border_railing;
	public TypeChance floor;
	public TypeChance wall_clippable;  
	public TypeChance pillar;
	
	
	public TypeChance border;
	
	
	
	
	/// <summary>
	/// Only an exact public field name such as "floor" resolves; anything else returns null.
	/// </summary>
	private TypeChance GetChances(string key){
		var dungeonTileType = typeof(TileChances);
		var field = dungeonTileType.GetField(key);
		if(field == null){ 
			return null;
		}
		return (TypeChance) field.GetValue(this);
	}

	public string GetRandomKey(string type) {
		var chance = GetChances(type);
		
		if(chance == null) { 
			return type;
		}	
		return chance.PickRandomKey(type);
	}
	
	public void CalculateChances() {
		var dungeonTileType = typeof(TileChances);
		var type = dungeonTileType;
		FieldInfo[] myFieldInfo;
		myFieldInfo = type.GetFields();
		
		foreach(FieldInfo info in myFieldInfo) {
			if(info.FieldType == typeof(TypeChance)) {
				var o = info.GetValue(this);
				var typeChance = (TypeChance) o;
				typeChance.NormalizeChances();
			}
		}
	}
	
	
	void OnDrawGizmos(){
	}


	
	[System.Serializable]
	public class TileChance : IComparable{ 
		public string tileKey;
		public int chanceValue;
		public bool single;
		
		public float chancePerc;
		
		public TileChance(string key, float val) {
			this.tileKey = key;
			this.chancePerc = val;
		}
		
		/// <summary>
		/// Compares other against this, so Array.Sort orders entries by descending share.
		/// </summary>
		public int CompareTo(object obj) { 
			TileChance other = (TileChance) obj;
			if(other != null) {
				return other.chancePerc.CompareTo(this.chancePerc);
			}
			throw new ArgumentException("Object is not a TileChance");
		}
	}
	
	[System.Serializable]
	public class TypeChance { 
		
		public TileChance[] chances = new TileChance[0];
		
		private static readonly System.Random sharedRandom = new System.Random();
		

		public string  PickRandomKey(string dflt) {
			System.Random rand = sharedRandom;
			
			double chance = rand.NextDouble();
			
			double myChance = chance;
			
		
			
			Array.Sort(chances);
			float total = 0f;
			for(int i = 0; i < chances.Length; i ++) {
				var tileChance = chances[i];
				total += tileChance.chancePerc;
				
				// With shares 0.5, 0.3 and 0.2, a draw of 0.65 passes 0.5 and stops at 0.8,
				// picking the second key; a draw above the rounded total returns dflt.
				if(myChance <= total) { 
					return tileChance.tileKey;
				}
			}
			return dflt;
		}
			
			
			public void NormalizeChances () {
				int total = 0;
				foreach(TileChance tileChance in chances) {
					total += tileChance.chanceValue;
				}
				
				foreach(TileChance tileChance in chances) {
					// Weights 3 and 1 give 0.75 and 0.25; a zero total makes every share 0, so
					// only a draw of exactly 0 selects a key.
					tileChance.chancePerc = (total == 0) ? 0 : tileChance.chanceValue / (float) total;
					tileChance.chancePerc = float.Parse(tileChance.chancePerc.ToString("0.#####"));
				}
			}
			
			
			public TileChance FindChance(string keyMatch) {
				foreach(var tileChance in chances) {
					if(tileChance.tileKey.Equals(keyMatch)) {
						return tileChance;
					}
				}
				return null;
			}
			
		}
	}
