/*
 * One step marker of a trait path. Set records the state, colors the fill and inner fill sprites
 * by path, and shows activeGOs for any state other than Inactive.
 */
using Common.Util;
using System.Collections.Generic;
using UnityEngine;

namespace Village.UI {
    public class TraitEntry : MonoBehaviour {
        public enum State {
            Inactive,
            Active,
            FullActive
        }

        private State state;

        public List<GameObject> activeGOs;
        public List<UISprite> fillColored;
        public List<UISprite> innerFillColored;
        public List<UISprite> bgColored;

        private static Color emptydark = ColorUtil.FromRgb(41, 18, 1);

        public void Set(State s, int pathId) {
            state = s;
            UpdateColors(pathId);
            bool active = state != State.Inactive;
            GameObjectUtil.SetActive(active, activeGOs.ToArray());
        }

        private void UpdateColors(int id) {
            SetColors(fillColored, TraitUtil.GetFill(id));
            SetColors(innerFillColored, TraitUtil.GetInnerFill(id));
            // Only FullActive gives backgrounds the path's outer fill. Active and Inactive both
            // use the fixed dark color.
            SetColors(bgColored, (state == State.FullActive) ? TraitUtil.GetOuterFill(id) : emptydark);
        }

        void SetColors(List<UISprite> sprites, Color color) {
            foreach (UISprite sprite in sprites)
                sprite.color = color;
        }
    }
}
