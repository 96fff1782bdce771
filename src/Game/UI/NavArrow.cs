/*
 * Points an arrow along the navigation path from the player toward a current target and animates
 * it in and out. Start gathers NPC event dispatchers and the level exit, and adds a motionless
 * NavMeshAgent to this object that is used only for path queries. Each Update picks a target
 * (nearest NPC, else first encounter, else level exit) and turns the arrow toward a point up to 10
 * units along the path. A small state machine drives the material's "_Row" value, and the arrow
 * appears after 3 seconds in Off.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Game.UI
{
	public class NavArrow : MonoBehaviour 
    {
        
        /// <summary>
        /// Intro, On and Outro each map m_AnimationValue into one third of the "_Row" range: 0 to
        /// 1/3, 1/3 to 2/3 and 2/3 to 1.
        /// </summary>
        private enum State 
        {
            Off,
            Intro,
            On,
            Outro
        }

		#region Fields
        private static float frameWithTime;
        private static float frameHeightTime;

        private float m_AnimationValue = 0f;
        /// <summary>
        /// Seconds spent in Off, counted from unscaled time; reaching 3 shows the arrow.
        /// </summary>
        private float m_TimeNotUpdated = 0f;
        public Transform arrowTransform;

        private Transform m_Player;
        private UnityEngine.NavMeshAgent m_NavAgent;
        private Transform m_ArrowAnchor;
        private List<Game.NPC.NPCEventDispatcher> m_NpcEventDispatchers;
        public Transform levelExit;
        private Vector3 m_ArrowDirection;
        private Material m_ArrowMaterial;
        /// <summary>
        /// True at first and after HideArrow, false once ShowArrow runs; decides whether a finished
        /// outro hides the arrow or schedules it to come back.
        /// </summary>
        private bool first = true;
        private State currentState = State.Off;
        private List<Transform> m_NPCTransforms = new List<Transform>();
        /// <summary>
        /// Last destination given to the nav agent; it is compared each frame so SetDestination
        /// runs only when the target moves.
        /// </summary>
        private Vector3 m_OldTarget = new Vector3(0, 0, 0);
		#endregion

        #region UnityMethods
        private void Start()
        {
            Game.Core.GameManagerBase gmBase = Game.Core.GameManagerBase.GetInstance();
            if (gmBase == null)
            {
                string missingGmBase = Common.Util.LocaUtil.GetText(Common.Util.Locas.MsgDEBUG_MissingComponent_Params_I, Common.Util.Locas.COMPONENT_KEYS.COMP_GER_GAMEMANAGERBASE);
                Common.Util.Logger.Log(missingGmBase, Common.Util.LoggerCategory.DEBUG_SELBEDOR);
                
                // Without the game manager the arrow removes itself and the rest of setup is
                // skipped.
                Destroy(gameObject);
                return;
            }
            m_Player = this.GetPlayerObject().transform;
            m_ArrowAnchor = transform;
            var npcEventHandlerContainer = Game.NPC.EnemyEncounterManager.GetInstance();
            var encounterPrefabs = npcEventHandlerContainer.all;
            m_NpcEventDispatchers = new List<Game.NPC.NPCEventDispatcher>();
            foreach (var encounter in encounterPrefabs)
            {
                // Passing true includes inactive children, so dispatchers on encounters that are
                // not yet enabled are subscribed too.
                m_NpcEventDispatchers.AddRange(encounter.GetComponentsInChildren<Game.NPC.NPCEventDispatcher>(true));
            }
            foreach (var npcEventDispatcher in m_NpcEventDispatchers)
            {
                npcEventDispatcher.onNPCsAdded += OnNPCsAdded;
            }
            GameObject levelTransitionGroup = GameObject.FindGameObjectWithTag(Tags.LevelTransitions);
            if (levelTransitionGroup != null)
            {
                Game.Util.LevelTransition[] transitions = levelTransitionGroup.GetComponentsInChildren<Game.Util.LevelTransition>(true);
                if (transitions.Length == 0)
                {
                    string noExit = Common.Util.LocaUtil.GetText(Common.Util.Locas.MsgDEBUG_No_Params_I, Common.Util.Locas.NO_LEVELEXIT_FOUND);
                    Common.Util.Logger.LogWarning(noExit, Common.Util.LoggerCategory.INGAME);
                    // A tagged group with no LevelTransition under it serves as the exit itself;
                    // with no tagged group, levelExit keeps whatever was assigned before.
                    levelExit = levelTransitionGroup.transform;
                }
                else
                {
                    levelExit = transitions[0].transform;
                }
            }
            else
            {
                string levTransErr = Common.Util.LocaUtil.GetText(Common.Util.Locas.MsgDEBUG_NoGameObjTag_Params_II, Common.Util.Locas.COMPONENT_KEYS.COMP_GER_LEVELTRANSITIONS, Tags.LevelTransitions);
                Common.Util.Logger.LogWarning(levTransErr, Common.Util.LoggerCategory.INGAME);
            }
            m_NavAgent = gameObject.AddComponent<UnityEngine.NavMeshAgent>();
            if (m_NavAgent != null)
            {
                // Zero speed and acceleration keep the agent from moving, so it only computes
                // paths; radius and height come from the player's agent so the paths fit the
                // player.
                m_NavAgent.speed = 0f;
                m_NavAgent.acceleration = 0f;
                m_NavAgent.angularSpeed = 0f;
                m_NavAgent.stoppingDistance = 0f;
                m_NavAgent.baseOffset = 0f;
                UnityEngine.NavMeshAgent playerAgent = m_Player.gameObject.GetComponent<UnityEngine.NavMeshAgent>();
                m_NavAgent.radius = playerAgent.radius;
                m_NavAgent.height = playerAgent.height;
            }
            m_ArrowMaterial = arrowTransform.GetComponentInChildren<MeshRenderer>().material;
            m_ArrowMaterial.SetFloat(Shader.PropertyToID("_Row"), 0f);
            arrowTransform.gameObject.SetActive(false);
            // One Update and a non-animated rotation set the target and arrow direction before the
            // first visible frame.
            Update();
            RotateArrow(false);
        }

        private void OnNPCsAdded(Game.NPC.NPCEventDispatcher npcEventDispatcher, List<GameObject> npcs)
        {
            // Each dispatcher is handled once, because the handler unsubscribes itself before
            // adding the NPC transforms.
            npcEventDispatcher.onNPCsAdded -= OnNPCsAdded;
            foreach (var npc in npcs)
            {
                m_NPCTransforms.Add(npc.transform);
            }
        }

        public void ManuallyAddNPCTransform(Transform npc)
        {
            m_NPCTransforms.Add(npc);
        }

        public void ManuallyAddLevelExit(Transform exitTransform)
        {
            levelExit = exitTransform;
        }

        private void Update()
        {
            // Applies the negative of the player's local yaw to the anchor, whose local frame
            // PointAtTarget then uses for the arrow direction.
            m_ArrowAnchor.localEulerAngles = new Vector3(0, -m_Player.localEulerAngles.y, 0);
            PickTarget();
            PointAtTarget();
            if (currentState == State.Off)
            {
                // Each frame adds at most 0.1 s, so a long hitch cannot jump straight past the
                // 3-second delay.
                m_TimeNotUpdated += Mathf.Min(Time.unscaledDeltaTime, 0.1f);
                if (m_TimeNotUpdated >= 3f)
                {
                    ShowArrow();
                }
            }

            switch (currentState)
            {
                case State.Off:
                    m_ArrowMaterial.SetFloat(Shader.PropertyToID("_Row"), 0f);
                    m_AnimationValue = 0f;
                    break;
                case State.Intro:
                    // At rate 2 the intro takes 0.5 s; for example, 0.25 s in gives 0.5 and a
                    // "_Row" of 1/6. Clamp01 makes the value reach exactly 1f, so the equality
                    // test ends the phase.
                    m_AnimationValue = Mathf.Clamp01(m_AnimationValue + Time.deltaTime * 2f);
                    m_ArrowMaterial.SetFloat(Shader.PropertyToID("_Row"), m_AnimationValue / 3f);
                    if (m_AnimationValue == 1f)
                    {
                        currentState = State.On;
                        m_AnimationValue = 0;
                    }
                    break;
                case State.On:
                    // Loops from 0 to 1 every 1/1.5 ≈ 0.67 s through the middle third of "_Row".
                    m_AnimationValue = (m_AnimationValue + Time.deltaTime * 1.5f) % 1;
                    m_ArrowMaterial.SetFloat(Shader.PropertyToID("_Row"), 1f / 3f + m_AnimationValue / 3f);
                    break;
                case State.Outro:
                    m_AnimationValue = Mathf.Clamp01(m_AnimationValue + Time.deltaTime * 2f);
                    m_ArrowMaterial.SetFloat(Shader.PropertyToID("_Row"), 2f / 3f + m_AnimationValue / 3f);
                    if (m_AnimationValue == 1f)
                    {
                        currentState = State.Off;
                        m_AnimationValue = 0;
                        // After the arrow was shown, the timer restarts at 2, so the arrow returns
                        // after one more second in Off; otherwise it is hidden and waits the full
                        // 3 seconds.
                        if (!first)
                        {
                            m_TimeNotUpdated = 2f;

                        }
                        else
                        {
                            m_TimeNotUpdated = 0;
                            arrowTransform.gameObject.SetActive(false);
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// From Off this starts the intro and snaps the rotation, and from On it restarts the loop
        /// phase. From Outro it reverses into the intro at the mirrored point, so 0.3 into the
        /// outro becomes 0.7 into the intro. Intro is left as it is.
        /// </summary>
        private void ShowArrow() 
        {
            first = false;
            arrowTransform.gameObject.SetActive(true);
            switch (currentState)
            {
                case State.Off:
                    currentState = State.Intro;
                    m_AnimationValue = 0;
                    RotateArrow(false);
                    break;
                case State.On:
                    m_AnimationValue = 0;
                    break;
                case State.Outro:
                    m_AnimationValue = 1f - m_AnimationValue;
                    currentState = State.Intro;
                    break;
            }
        }

        /// <summary>
        /// Drops to Off at once without an outro and restarts the 3-second delay, so calling it
        /// every frame keeps the arrow hidden.
        /// </summary>
        private void HideArrow() 
        {
            first = true;
            m_TimeNotUpdated = 0f;
            m_ArrowMaterial.SetFloat(Shader.PropertyToID("_Row"), 0);
            currentState = State.Off;
            arrowTransform.gameObject.SetActive(false);
        }

        /// <summary>
        /// Takes the nearest living NPC by straight-line distance. Failing that, it takes the first
        /// encounter's position when the encounter manager reports any, and then the level exit.
        /// With none of these it hides the arrow and keeps the previous target.
        /// </summary>
        private void PickTarget()
        {
            Vector3 old = m_OldTarget;
            Vector3 pos = m_Player.position;
            float shortestDist = float.MaxValue;
            Transform target = null;

            for (int i = 0; i < m_NPCTransforms.Count; i++) 
            {
                //if the npc is already dead remove it
                if(m_NPCTransforms[i]== null)
                {
                    // Destroyed Unity objects compare equal to null; stepping i back keeps the
                    // element that shifted into slot i from being skipped.
                    m_NPCTransforms.RemoveAt(i);
                    i--;
                }
                else
                {
                    Transform t = m_NPCTransforms[i].transform;
                    float d = Vector3.Distance(t.position, pos);
                    if (d < shortestDist)
                    {
                        shortestDist = d;
                        target = t;
                    }
                } 
            }
            if (target != null)
            {
                m_OldTarget = target.position;
            }
            else if (Game.NPC.EnemyEncounterManager.GetInstance().count > 0)
            {
                Vector3 spawnTarget = Game.NPC.EnemyEncounterManager.GetInstance().GetFirstEncounterPosition();
                m_OldTarget = spawnTarget;
            }
            else if(levelExit != null)
            {
                m_OldTarget = levelExit.position;
            }
            else 
            {
                HideArrow();
            }

            if (m_OldTarget != old)
            {
                old = m_OldTarget;
                m_NavAgent.SetDestination(m_OldTarget);
            }
        }

        /// <summary>
        /// SamplePathPosition with a maxDistance of 10 returns true when the path ends within 10
        /// units. That, or a straight-line distance under 10, counts as arriving, and the arrow is
        /// hidden then only while NPC targets exist.
        /// </summary>
        private void PointAtTarget() 
        {
            m_ArrowAnchor.localPosition = Vector3.zero;
            float radius = 10f;
            UnityEngine.NavMeshHit navHit;
            bool result = m_NavAgent.SamplePathPosition(-1, radius, out navHit);
            Vector3 playerPosition = m_Player.position;
            result = result || Vector3.Distance(m_OldTarget, playerPosition) < radius;
            // navHit.position lies up to 10 units along the path, so the arrow follows the path's
            // turns rather than the straight line to the target.
            Vector3 point = navHit.position;
            if (result)
            {
                //hide
                if (m_NPCTransforms.Count != 0)
                {
                    HideArrow();
                }
            }
            m_ArrowDirection = point - playerPosition;
            m_ArrowDirection = m_ArrowAnchor.InverseTransformDirection(m_ArrowDirection);
            RotateArrow(true);
        }

        /// <summary>
        /// Unanimated, it sets the yaw directly from MathUtil.Angle360 of the direction's x/z
        /// against Vector2.up. Animated, it turns gradually through
        /// GameObjectUtil.LookAtCurrentRotation with a speed of 720.
        /// </summary>
        private void RotateArrow(bool animated) 
        {
            if (!animated) 
            {
                float angle01 = Common.Util.MathUtil.Angle360(new Vector2(m_ArrowDirection.x, m_ArrowDirection.z), Vector2.up);
                arrowTransform.localEulerAngles = new Vector3(0, angle01, 0);
            }
            else 
            {
                const float SPEED = 720;
                Common.Util.GameObjectUtil.LookAtCurrentRotation(arrowTransform, m_ArrowDirection, SPEED);
            }
        }
        #endregion

        #region BatchClean()
        private void OnDestroy()
        {
            // The list is null if the object is destroyed before Start fills it, and destroyed
            // dispatchers are skipped.
            if (m_NpcEventDispatchers != null)
            {
                foreach (var npcEventDispatcher in m_NpcEventDispatchers)
                {
                    if (npcEventDispatcher != null)
                    {
                        npcEventDispatcher.onNPCsAdded -= OnNPCsAdded;
                    }
                }
            }
        }
		#endregion
	}
}
