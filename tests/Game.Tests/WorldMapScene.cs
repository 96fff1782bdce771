/*
 * Builds the world map scene for tests and drives it. Login resets the Engine, optionally wipes
 * PlayerPrefs, creates the first scene, runs it for ten steps and returns the ObjectManagerHub
 * instance. Create assembles the GLOBAL_MAP hierarchy while it is inactive and wires the
 * WorldMapCamera's fields: one area with two dungeon nodes, an arena area, a spline path tied to
 * the nodes, and the difficulty toggles. It then activates the scene and runs two steps. Tap aims
 * the UICamera touch at a target and sends a click to a "Ground" object.
 */
using Common.ObjectManager;
using Curves;
using UnityEngine;
using WorldMap;

namespace Game.Tests
{
	/// <summary>
	/// The world map as its scene (GLOBAL_MAP) holds it, after the login: the camera with its
	/// cutscenes, targets and bounds; one area with the crypt (dungeon 1) and the goblin cave
	/// (dungeon 2) on the map's path; the arena's area with its arena; the difficulties' looks.
	/// </summary>
	public static class WorldMapScene
	{
		/// <summary>The first scene, run until the device login and the player's state are in.</summary>
		public static ObjectManagerHub Login(bool fresh = true)
		{
			Engine.Reset();
			// With fresh false, PlayerPrefs saved by earlier runs survive, so a second login can
			// start from stored state.
			if (fresh)
			{
				PlayerPrefs.DeleteAll();
			}
			Host.Program.CreateFirstScene();
			// Ten steps run before the hub singleton is read and returned.
			Engine.Run(10);
			return ObjectManagerHub.Instance;
		}

		static GameObject Child(GameObject parent, string name, Vector3 position = default(Vector3))
		{
			GameObject go = new GameObject(name);
			// A null parent makes a root object; the position is set after parenting, so it is a
			// world position, and it defaults to the origin.
			go.transform.parent = parent == null ? null : parent.transform;
			go.transform.position = position;
			return go;
		}

		/// <summary>A tappable thing of the map: a collider on the layer the camera's taps hit.</summary>
		static GameObject Tappable(GameObject parent, string name, Vector3 position)
		{
			GameObject go = Child(parent, name, position);
			// Layer 2 with a radius-1 sphere gives each tappable thing a collider that reaches one
			// unit from its position.
			go.layer = 2;
			go.AddComponent<SphereCollider>().radius = 1f;
			return go;
		}

		static Cutscene.Cutscene Cutscene(GameObject camera, int steps)
		{
			Cutscene.Cutscene cutscene = camera.AddComponent<Cutscene.Cutscene>();
			// Each step adds an empty CutsceneAnimation, so the counts passed in Create (1, 3, 3,
			// 2) set how many animations each camera cutscene holds.
			for (int i = 0; i < steps; i++)
			{
				cutscene.animations.Add(new Cutscene.CutsceneAnimation());
			}
			return cutscene;
		}

		static WorldMapDungeonNode Node(GameObject area, int dungeonId, Vector3 position)
		{
			// The name ends in the id, so id 1 gives "Dungeon1".
			WorldMapDungeonNode node = Tappable(area, "Dungeon" + dungeonId, position).AddComponent<WorldMapDungeonNode>();
			node.dungeonId = dungeonId;
			// The camera target sits 10 up and 10 back from the node, so the crypt at (-5, 0, 10)
			// gets a target at (-5, 10, 0).
			node.cameraTarget = Child(node.gameObject, "CameraTarget", position + new Vector3(0f, 10f, -10f)).transform;
			node.teleporterActiveGO = Child(node.gameObject, "Teleporter");
			node.selectedGO = Child(node.gameObject, "Selected");
			node.unlockAnimGO = Child(node.gameObject, "UnlockAnim");
			node.icon = Child(node.gameObject, "Icon");
			return node;
		}

		public static WorldMapCamera Create()
		{
			GameObject scene = Child(null, "GLOBAL_MAP");
			// The root stays inactive until every field is set, so components added below are not
			// awakened before their references exist.
			scene.SetActive(false);
			GameObject camera = Child(scene, "WorldMapCamera");
			camera.AddComponent<Camera>();
			camera.AddComponent<AmplifyColorEffect>();
			WorldMapCamera map = camera.AddComponent<WorldMapCamera>();
			map.overworldTarget = Child(scene, "Overworld", new Vector3(0f, 60f, -40f)).transform;
			map.cameraBounds = Child(scene, "Bounds").transform;
			map.cameraBounds.localScale = new Vector3(100f, 100f, 1f);
			map.dungeonOffsetPlaceholder = Child(scene, "DungeonOffset").transform;
			map.details = Child(scene, "Details");
			map.areaOutlines = Child(scene, "AreaOutlines");
			map.directionalLight = Child(scene, "Sun").AddComponent<Light>();
			map.zoomToTargetAnimation = Cutscene(camera, 1);
			map.dungeonUnlockAnimation = Cutscene(camera, 3);
			map.firstTimeAnimation = Cutscene(camera, 3);
			map.arenaUnlockAnimation = Cutscene(camera, 2);

			map.areas = Child(scene, "Areas");
			GameObject area = Child(map.areas, "CryptValley");
			WorldMapArea worldMapArea = area.AddComponent<WorldMapArea>();
			worldMapArea.localizationString = "crypt_valley";
			worldMapArea.colliders = Tappable(area, "Colliders", new Vector3(0f, 0f, 20f));
			worldMapArea.cameraBounds = Child(area, "AreaBounds");
			worldMapArea.cameraBounds.transform.localScale = new Vector3(20f, 20f, 1f);
			worldMapArea.overlay = Child(area, "Overlay");
			worldMapArea.outline = Child(area, "Outline");
			worldMapArea.outline.AddComponent<MeshRenderer>();
			worldMapArea.worldMapAreaIconTarget = Child(area, "IconTarget");
			Child(area, "WorldMap_AD");
			WorldMapDungeonNode crypt = Node(area, 1, new Vector3(-5f, 0f, 10f));
			WorldMapDungeonNode cave = Node(area, 2, new Vector3(5f, 0f, 12f));

			GameObject arenaArea = Child(map.areas, "ArenaArea");
			// The arena area is kept inactive for the same reason until its node is wired.
			arenaArea.SetActive(false);
			WorldMapArenaArea arenas = arenaArea.AddComponent<WorldMapArenaArea>();
			arenas.outline = Child(arenaArea, "Outline");
			arenas.areaColliders = Tappable(arenaArea, "AreaColliders", new Vector3(40f, 0f, 20f));
			// Resources.Load returns null when no asset exists at the path, leaving the icon
			// prefab unset.
			arenas.iconPrefab = Resources.Load<GameObject>("Prefabs/WorldMapFeatures/WorldMapArenaAreaIcon");
			arenas.iconTarget = Child(arenaArea, "IconTarget").transform;
			Child(arenaArea, "questLineCollider");
			WorldMapArenaNode arena = Tappable(arenaArea, "Arena", new Vector3(40f, 0f, 30f)).AddComponent<WorldMapArenaNode>();
			arena.cameraTarget = Child(arena.gameObject, "CameraTarget", new Vector3(40f, 10f, 20f)).transform;
			arena.iconTarget = arena.transform;
			arena.iconPrefab = Resources.Load<GameObject>("Prefabs/WorldMapFeatures/WorldMapArenaIcon");
			arena.teleporterActiveGO = Child(arena.gameObject, "Teleporter");
			arena.selectedGO = Child(arena.gameObject, "Selected");
			arena.unlockAnimGO = Child(arena.gameObject, "UnlockAnim");
			arenas.arenaModels = new[] { arena };
			arenaArea.SetActive(true);

			BSpline path = BSpline.NewInstance();
			path.transform.parent = scene.transform;
			WorldMapDungeonNode[] nodes = { crypt, cave };
			// The true argument includes inactive vertices. The loop indexes nodes by vertex
			// index, so it needs the new spline to have no more than two vertices.
			ControlVertex[] cvs = path.GetComponentsInChildren<ControlVertex>(true);
			for (int i = 0; i < cvs.Length; i++)
			{
				// Each vertex is placed on a node and stuck to it, so the path runs from the crypt
				// to the cave.
				cvs[i].transform.position = nodes[i].transform.position;
				cvs[i].stickToCV = nodes[i].gameObject;
			}
			// The dot is a root template with On and Off children; CreateDots places five copies
			// along the path.
			GameObject dot = new GameObject("Dot");
			WorldMapQuad quad = dot.AddComponent<WorldMapQuad>();
			quad.activeGO = Child(dot, "On");
			quad.inactiveGO = Child(dot, "Off");
			path.dotObject = dot;
			path.numLineDots = 5;
			path.CreateDots();
			map.dungeonPathProgress = Child(scene, "Path").AddComponent<DungeonPathProgress>();
			map.dungeonPathProgress.spline = path;

			map.worldmapDifficultyToggle = Child(scene, "Difficulties").AddComponent<WorldMapDifficultyToggle>();
			// Difficulty 1 gets red fog at twice the density of difficulty 0.
			map.worldmapDifficultyToggle.toggles = new[]
			{
				new WorldMapDifficultyToggle.DifficultyToggle { difficulty = 0, colors = new WorldMapColors { fogColor = Color.white, fogDensity = 0.01f } },
				new WorldMapDifficultyToggle.DifficultyToggle { difficulty = 1, colors = new WorldMapColors { fogColor = Color.red, fogDensity = 0.02f } }
			};
			scene.SetActive(true);
			// Two steps after activation let the awakened components run before the camera is
			// returned.
			Engine.Run(2);
			return map;
		}

		/// <summary>A tap on the map at the thing: the touch is over it, and the map's ground takes the click.</summary>
		public static void Tap(Component target)
		{
			// The target's world x and y are used directly as the touch position.
			UICamera.currentTouch.pos = new Vector2(target.transform.position.x, target.transform.position.y);
			// An existing active Ground is reused, so repeated taps do not create more of them.
			GameObject ground = GameObject.Find("Ground") ?? new GameObject("Ground");
			ground.layer = 14;
			UICamera.onClick(ground);
		}
	}
}
