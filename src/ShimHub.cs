namespace Common.ObjectManager {
 public class ShimAudio { public UnityEngine.AudioSource PlayRandomLibrarySound(Game.Audio.SoundEffectType t, UnityEngine.Vector3 p, Game.Audio.SoundChannelType c, bool l, float a, float b, double d, float e) => null; }
 public class ShimInv { public bool Raffle(object o) => true; }
 public partial class ObjectManagerHub { public ShimAudio Audio; public ShimInv Inventory; }
}
