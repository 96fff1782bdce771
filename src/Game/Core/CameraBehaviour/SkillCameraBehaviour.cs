/*
 * Each frame, builds an additive camera offset from three offsets along the player model's axes,
 * plus a horizontal pull toward the player, and passes it to SetTarget. The setters only store
 * values that LateUpdate reads after the base update has run.
 */
using System;
using UnityEngine;

namespace Game.Core.CameraBehaviour
{
    public class SkillCameraBehaviour : BaseCameraBehaviour
    {
        public float offsetScale = 1f;

        private float m_OffsetAlongPlayerRight;
        private float m_OffsetAlongPlayerUp;
        private float m_OffsetAlongPlayerForward;
        private PlayerController m_Player;
        private float m_AdjustedForPlayerOffset;

        #region MonoBehaviour Functions

        protected override void Awake () {
            type = Type.ADDITIVE;

            base.Awake();

            zoomPercent = 1f;

            Active = true;
        }

        #endregion // MonoBehaviour Functions

        public void SetOffsetAlongPlayerRight(float offset) {
            m_OffsetAlongPlayerRight = offset;
        }

        public void SetOffsetAlongPlayerUp(float offset) {
            m_OffsetAlongPlayerUp = offset;
        }

        public void SetOffsetAlongPlayerForward(float offset) {
            m_OffsetAlongPlayerForward = offset;
        }

        public void AdjustForPlayerOffset(float factor) {
            m_AdjustedForPlayerOffset = factor;
        }

        public void SetZoom(float offset) {
            offsetPercent = offset;
        }

        protected override void LateUpdate () {
            base.LateUpdate();

            m_Player = this.GetPlayerController();
            if (m_Player == null) {
                return;
            }

            // Offsets follow the player model's own axes, so with right offset 2 and offsetScale
            // 0.5 the camera shifts 1 unit along the model's right.
            var cameraOffset = ((m_Player.model.transform.right * m_OffsetAlongPlayerRight) +
                (m_Player.model.transform.up * m_OffsetAlongPlayerUp) +
                (m_Player.model.transform.forward * m_OffsetAlongPlayerForward)) * offsetScale;

            var start = this.transform.parent.position;
            var dir = transform.parent.forward;

            var playerPosition = m_Player.transform.position;

            // Follow the parent's forward line down to the player's height.
            var yDiff = (playerPosition.y - start.y) / dir.y;
            // For example, with start.y 10, player y 0 and dir.y -0.5, yDiff is 20, so the point
            // lies 20 units along dir.
            var desiredPosition = start + (dir * yDiff);
            var desiredOffset = playerPosition - desiredPosition;
            // Only the horizontal gap to the player is kept.
            desiredOffset.y = 0;

            // A factor of 0 ignores that gap, and 1 adds all of it.
            SetTarget(cameraOffset + (desiredOffset * m_AdjustedForPlayerOffset));
        }
    }
}
