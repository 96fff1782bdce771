using UnityEngine;
using System.Collections.Generic;

namespace Common.Util
{
	using Material = UnityEngine.Material;
	public class MaterialUtil
	{
		static public float FloatValueOne;
		static public float FloatValueTwo;
		static public float FloatValueThree;
		static public float FloatValueFour;

		/// <summary>
		/// A copy of each reward, so a screen can change its copies (their chances) freely.
		/// </summary>
		static public List<Common.Material.GenericLoot> CloneMaterial( List<Common.Material.GenericLoot> loot )
		{
			return loot.ConvertAll( l => new Common.Material.GenericLoot( l.GetItem(), l.amount ) { id_string = l.id_string, icon = l.icon, chance = l.chance, badge = l.badge } );
		}

		static public Material CloneWithShader( Material original, Dictionary<string, string> givenDict, string defaultShader = null, string[] exceptionShaderNames = null )
		{
			// Copies the material first so the original's shader is left untouched.
			Material mat = GameObject.Instantiate( original ) as Material;
			return ReplaceShader( mat, givenDict, defaultShader, exceptionShaderNames );
		}

		static public Material ReplaceShader( Material mat, Dictionary<string, string> givenDict, string defaultShader = null, string[] exceptionShaderNames = null )
		{
			// The same material is both source and target here, so its shader is changed in place.
			Material mat2 = mat;
			TryReplaceShader( mat, ref mat2, givenDict, defaultShader, exceptionShaderNames );
			return mat2;
		}

		/// <summary>
		/// Order matters: an exception match returns false even when a default is given. Next comes
		/// an exact-name dictionary lookup, then the default. Exceptions match as case-sensitive
		/// substrings of the shader name.
		/// </summary>
		static public bool TryReplaceShader( Material mat, ref Material matCopy, Dictionary<string, string> givenDict, string defaultShader = null, string[] exceptionShaderNames = null )
		{
			bool returnValue = false;

			string s = mat.shader.name;

			// Check for exceptions
			if ( exceptionShaderNames != null )
			{
				foreach ( var check in exceptionShaderNames )
				{
					if ( s.Contains( check ) ) { return returnValue; }
				}
			}

			if ( givenDict != null && givenDict.ContainsKey( s ) )
			{
				// Shader Found
				matCopy.shader = Shader.Find( givenDict[ s ] );
				returnValue = true;
			}
			else if ( defaultShader != null )
			{
				// Shader not found, fall back on the default shader
				matCopy.shader = Shader.Find( defaultShader );
				returnValue = true;
			} // else, Shader not swapped

			return returnValue;
		}

		static public void ReplaceMaterialsInChildren( GameObject obj )
		{
			MeshRenderer[] meshRenders = obj.GetComponentsInChildren<MeshRenderer>();
			foreach ( MeshRenderer rend in meshRenders )
			{
				// The getter returns a new array, so the edited array must be assigned back below.
				Material[] mat_array = rend.materials;
				for ( int i = 0; i < mat_array.Length; ++i )
				{
					Material mat = mat_array[ i ];

					//	We'll slowly load more shaders and skip down to the fall back.
					//	Currently not handling any skeletal cases that might exist.
					Dictionary<string, string> dict = new Dictionary<string, string>()
					{
					};
					// The dictionary is empty, so every material not excepted gets the hologram
					// default. Names with a leading space match only where a space precedes them.
					mat_array[ i ] = CloneWithShader( mat, dict,
						"Hologram/Cutaway/BumpedDiffuse",
						new string[]
						{
							"Mobile"
							," ScrollMask"
							, " Pulse"
							, " Static"
							, " Gradient"
							, " E_DIV"
							, " E_Merge"
							, " E_Emanate"
						} );
				}
				rend.materials = mat_array;
			}
		}
	}
}
