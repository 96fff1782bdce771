using System; using System.Collections.Generic; using System.Linq; using System.Text; using UnityEngine; namespace Game.Core {
///<summary>
/// Ref to animation, forward motion distance and duration.
///</summary>
public class CharacterAnimationData : MonoBehaviour { public CharacterAnimationData() {} [Serializable] public class CharacterAnimationParams { public CharacterAnimationParams() {} public AnimationClip animation; public AnimationCurve forwardMotionCurve; public float forwardMotionTotalDistance; public AnimationCurve cameraOffsetCurve; public float GetForwardMotionStartTime() { if (forwardMotionCurve.keys.Length == 0) { return 0f; } return forwardMotionCurve.keys[0].time; } public float GetForwardMotionEndTime() { if (forwardMotionCurve.keys.Length == 0) { return 1f; } return forwardMotionCurve.keys[forwardMotionCurve.keys.Length - 1].time; } public override string ToString() { return string.Format("anim name= {0}, forwardMotionTotalDistance ={1}", animation.name, forwardMotionTotalDistance); } };
///<summary>
/// The character animation data. Configurable st att char definitions.
///</summary>
[SerializeField] CharacterAnimationParams[] m_characterAnimationData = default(CharacterAnimationParams[]);
/// <summary>
/// Get params for animation clip.
/// </summary>
/// <returns>The parameters.</returns>
/// <param name="anim">Animation.</param>
public CharacterAnimationParams GetParams(AnimationClip anim) { foreach (CharacterAnimationParams a in m_characterAnimationData) { if (a.animation == anim) { return a; } } return null; }
/// <summary>
/// Get params for animator's current animation clip.
/// </summary>
/// <returns>Animation params or null if not found.</returns>
/// <param name="a">Animator from character.</param>
public CharacterAnimationParams GetParams(Animator a) { int length = a.layerCount; for (int i = (length - 1); i >= 0; i--) {
// Layers are scanned from the highest index down to 0, so a clip playing on an upper layer takes
// precedence over the base layer. Within a layer, clips are tried in the order the animator
// reports them, and the first one with a configured entry is returned. Layers with no clip state
// are skipped. If no layer matches, the result is null.
var list = a.GetCurrentAnimationClipState(i); if (list.Length == 0) { continue; } foreach (var info in list) { AnimationClip c = info.clip; foreach (CharacterAnimationParams p in m_characterAnimationData) { if (p.animation == c) { return p; } } } }; return null; }
}}
