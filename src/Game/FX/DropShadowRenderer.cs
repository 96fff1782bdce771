/*
 * Draws flat square shadows under the player and nearby enemies as one shared mesh with room for
 * 30 quads. Awake builds the UV and index buffers once. Each LateUpdate asks the AI manager for
 * enemies within range 30, adds the player, and writes one quad per target, centred on its
 * position and sized by its collider radius. Unused quads are collapsed to the origin.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Game.FX
{
	public class DropShadowRenderer : MonoBehaviour 
	{
		private static int _MAX_DS = 30;
	
		Material _quadMaterial;
		Mesh _quadMesh;
		Vector3[] _vertices;
		int[] _triangles;
		Vector2[] _quadUVs;
		MeshFilter _quadMeshFilter;
		
		List<Transform> _targets = new List<Transform>();
		
		void Awake()
		{
			_quadMaterial = Resources.Load("DropShadowMaterial") as Material;
			MeshRenderer quadMeshRenderer = gameObject.AddComponent<MeshRenderer>();
			_quadMeshFilter = gameObject.AddComponent<MeshFilter>();
			_vertices = new Vector3[_MAX_DS * 4];
			_triangles = new int[_MAX_DS * 6];
			_quadUVs = new Vector2[_MAX_DS * 4];
			
			// Quad i owns vertices 4i to 4i+3 and indices 6i to 6i+5. For example, quad 2 uses
			// vertices 8 to 11 as the triangles (8,9,10) and (10,11,8).
			for(int i = 0; i < _MAX_DS; ++i)
			{
				int offset = i * 4;
				_quadUVs[offset] = new Vector3(0.0f, 1.0f);
				_quadUVs[offset + 1] = new Vector3(1.0f, 1.0f);
				_quadUVs[offset + 2] = new Vector3(1.0f, 0.0f);
				_quadUVs[offset + 3] = new Vector3(0.0f, 0.0f);
				
				int offsetT = i * 6;
				_triangles[offsetT] = offset;
				_triangles[offsetT + 1] = offset + 1;
				_triangles[offsetT + 2] = offset + 2;
				_triangles[offsetT + 3] = offset + 2;
				_triangles[offsetT + 4] = offset + 3;
				_triangles[offsetT + 5] = offset;
			}
			
			_quadMesh = new Mesh();
			_quadMesh.vertices = _vertices;
			_quadMesh.triangles = _triangles;
			_quadMesh.uv = _quadUVs;
			
			_quadMeshFilter.sharedMesh = _quadMesh;
			renderer.sharedMaterial = _quadMaterial;

			transform.localPosition = Vector3.zero;
		}
		
		void LateUpdate()
		{
			AI.AIManager.GetInstance().GetEnemiesInPlayerRange(30, _targets);
			if(PlayerExtension.GetPlayerObject(this) != null)
			{
				_targets.Add(PlayerExtension.GetPlayerObject(this).transform);
			}
			
			for(int i = 0; i < _targets.Count; ++i)
			{
				float radius = Util.TargetHelper.GetColliderRadius(_targets[i].collider, 1.0f);
				Vector3 position = _targets[i].position;
				int offset = i * 4;
				_vertices[offset] = position + new Vector3(-radius, 0.0f, radius);
				_vertices[offset + 1] = position + new Vector3(radius, 0.0f, radius);
				_vertices[offset + 2] = position + new Vector3(radius, 0.0f, -radius);
				_vertices[offset + 3] = position + new Vector3(-radius, 0.0f, -radius);
			}
			
			// Zeroing the leftover vertices shrinks each unused quad to a single point so it draws
			// nothing. With 3 targets, vertices 12 through 119 are cleared.
			for(int i = _targets.Count * 4; i < _MAX_DS*4; ++i)
			{
				_vertices[i] = Vector3.zero;
			}
			
			_quadMesh.vertices = _vertices;
			// The vertices move every frame, so the bounds are recomputed to keep culling from
			// using outdated bounds.
			_quadMesh.RecalculateBounds();
		}
	}
}
