/*
 * A temporary component that takes over a character for a forced move along the straight line set
 * by SetTarget. Awake disables the character's movement and skills, and Start pauses its AI and
 * turns off nav obstacle avoidance. Each Update then moves it along the line, snapping each step
 * to the navmesh. When the speed curve finishes or no navmesh point is found, OnTargetReached
 * restores everything and the component destroys itself. Without a SetTarget call before the first
 * Update the move distance stays zero.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Game.Core;
using Game.AI;
using Game.Buff;

namespace Game.Gameplay
{
    public class Move : MonoBehaviour
    {
        /********** Protected Variables **********/
        protected Vector3 startPosition;
        protected Vector3 targetPosition;
        protected float startTime;

        protected NavMeshAgent navAgent;

        protected CharController charController;
        private BaseAI ai;

        protected List<Collider> hitColliders = new List<Collider>(10);

        private Vector3 tempMoveVec = Vector3.zero;
        private float tempTargetDistance = 0f;
        private float moveDist = 0;
        private ObstacleAvoidanceType originalObstacleAvoidance = ObstacleAvoidanceType.NoObstacleAvoidance;

        protected float moveDuration = 0.5f;
        protected AnimationCurve speedCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);

        protected virtual void Awake()
        {
            charController = GetComponent<CharController>();
            if (charController == null)
            {
                // Without a CharController the component removes itself at once and nothing is
                // disabled.
                Destroy(this);
                return;
            }

            ai = GetComponent<BaseAI>();

            charController.DisableMovement();
            charController.DisableSkillUse();

            // The line runs from the position at Awake, not from where SetTarget is called.
            startPosition = transform.position;
            navAgent = GetComponent<NavMeshAgent>();
        }

        void Start()
        {
            startTime = Time.fixedTime;
            originalObstacleAvoidance = navAgent.obstacleAvoidanceType;
            navAgent.obstacleAvoidanceType = ObstacleAvoidanceType.NoObstacleAvoidance;
            if (ai != null)
            {
                ai.Pause(true);
            }
            OnStart();
        }

        protected virtual void OnStart()
        {
        }

        void Update()
        {
            float lerp = speedCurve.Evaluate(Mathf.Clamp01((Time.time - startTime) / moveDuration));

            // Distance still owed this frame, capped at 2. Since steps is then at most one, each
            // frame moves at most 2 units. Example: moveDist 6, lerp 0.5 and 1 unit already moved
            // give 2.
            float dist = Mathf.Min((lerp * moveDist - tempTargetDistance), 2f);

            tempTargetDistance += dist;

            int steps = Mathf.CeilToInt(dist / 2f);

            for (int i = 0; i < steps; i++)
            {
                Vector3 nextTarget = transform.position + (tempMoveVec * dist / steps);

                NavMeshHit nmHit;
                // Searches within 1.5 units on the default barrier mask; a miss ends the move
                // early.
                bool validPos = NavMesh.SamplePosition(nextTarget, out nmHit, 1.5f, NavMeshBarrierManager.DefaultMask);
                if (validPos)
                {
                    nextTarget = nmHit.position;
                    transform.position = nmHit.position;
                    navAgent.nextPosition = transform.position;

                    OnUpdate(lerp);
                }
                else
                {
                    OnTargetReached();
                }
            }

            if (lerp >= 1f)
            {
                OnTargetReached();
            }
        }

        protected virtual void OnUpdate(float lerp)
        {
        }

        protected virtual void OnTargetReached()
        {
            charController.EnableMovement();
            charController.EnableSkillUse();

            navAgent.obstacleAvoidanceType = originalObstacleAvoidance;
            if (ai != null)
            {
                ai.Pause(false);
            }
            // Removes only this component; the character and its restored controls stay.
            Destroy(this);
        }

        public void SetTarget(Vector3 targetPosition)
        {
            this.targetPosition = targetPosition;
            tempMoveVec = targetPosition - startPosition;
            moveDist = tempMoveVec.magnitude;
            tempTargetDistance = 0;

            tempMoveVec.Normalize();
        }
    }
}
