/*
 * Swaps a character's renderer materials for pooled copies whose shaders and colors are changed by
 * timed effects, then puts the original materials back when the effects end. AddEffect snapshots
 * every child renderer's shared materials and gives each slot a pooled material with the source's
 * properties copied in. The effect then decides whether that copy replaces the slot. Each Update
 * advances every listed effect. A finished effect at the end of the list restores its snapshot and
 * returns pooled materials, while a finished one earlier in the list hands its snapshot to the
 * next entry. The pool and the list of materials in use are static, so every instance shares them.
 */
using Common.Util;
using Game.Core;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Game.FX
{
    // エフェクトがかかるだけでDrawCall増えたりするので都度作らずに使わないときは破棄しないよう使いまわす
    public class CharacterMaterialModifier : MonoBehaviour
    {
        // 使うマテリアルのShader
        private static Shader shader;

        // マテリアルプールに一度にプールするマテリアル数
        private const int WarmupMaterialCount = 20;

        // マテリアルプールに入っている物
        private static Queue<Material> materialPool = new Queue<Material>();

        // マテリアルプールから使用中の物は出てこないので使用中の物のリストも保持する
        private static List<Material> circulatingMaterialList = new List<Material>();

        // 付いている処理のリスト
        private List<MaterialModifierListItem> materialModifierList;

        // キャラに付いてる処理の種類とキャラが元々持っているマテリアルの配列のペア
        private struct MaterialModifierListItem
        {
            /// <summary>
            /// Snapshot of each renderer's material array, taken when the effect was added;
            /// AddEffect reads sharedMaterials again before editing, so these arrays keep the
            /// materials as they were at that moment.
            /// </summary>
            public Dictionary<Renderer, Material[]> originalMaterials;
            public CharacterMaterialModifierEffectBase effect;
        }

        /// <summary>
        /// Tops the shared pool up to WarmupMaterialCount; for example, a pool holding 15 gets 5
        /// new materials. It also sets the static shader that GetPooledMaterial uses to build new
        /// materials, and never grows the pool past 20.
        /// </summary>
        public static void WarmupMaterialPool()
        {
            shader = Shader.Find("Master2/Level2/Forward/Whole_Rgba8889_BlendAdd_BCull_DOff");
            while (materialPool.Count < WarmupMaterialCount)
            { // CharacterMaterialModifierEffectとマテリアルを使用するエフェクトは基本1対1
                materialPool.Enqueue(new Material(shader));
            }
        }

        // 主にシーン遷移時の古いサイズのマテリアルを削除
        public static void ClearMaterialPool()
        {
            // Idle materials are destroyed first, then the ones still handed out, so both
            // collections end empty.
            while (materialPool.Count != 0)
            {
                UnityEngine.Object.Destroy(materialPool.Dequeue());
            }
            while (circulatingMaterialList.Count != 0)
            {
                // Removing from the tail means no elements shift on each removal.
                int tail = circulatingMaterialList.Count - 1;
                UnityEngine.Object.Destroy(circulatingMaterialList[tail]);
                circulatingMaterialList.RemoveAt(tail);
            }
        }

        // materialPoolが空なら新たにインスタンス化、要素があればqueue先頭にあるマテリアルを出して返す
        private static Material GetPooledMaterial()
        {
            // A handed-out material is tracked in circulatingMaterialList so Update can tell
            // pooled copies from a renderer's own materials.
            if (materialPool.Count != 0)
            {
                Material mat = materialPool.Dequeue();
                circulatingMaterialList.Add(mat);  // 今使われてるリストに追加
                return mat;
            }
            // A null shader means warmup never ran; warming up fills the pool, yet this call still
            // builds one extra material instead of dequeuing.
            if (shader == null)
            {   // シェーダーをまだ取得していない場合はプールを用意する
                WarmupMaterialPool();
            }
            Material newMat = new Material(shader);
            circulatingMaterialList.Add(newMat);
            return newMat;
        }

        /// <summary>
        /// The material goes back to the queue as it is, keeping whatever shader and properties the
        /// last effect gave it.
        /// </summary>
        private static void ReturnToPool(Material m)
        {
            materialPool.Enqueue(m);
            circulatingMaterialList.Remove(m);
        }

        // 上書きする処理の追加
        public void AddEffect(CharacterMaterialModifierEffectBase effect)
        {
            // While QualityManager.shadowsEnabled is true the effect is neither applied nor
            // listed, so Update never advances or finishes it.
            if (QualityManager.shadowsEnabled)
                return;

            // Duplicates are judged by exact runtime type, so two instances of one subclass clash
            // while different subclasses stack.
            if (!effect.AllowsDuplicates)
            {
                // すでに追加してある物ならやめる
                foreach (MaterialModifierListItem item in materialModifierList)
                {
                    if (item.effect.GetType() == effect.GetType())
                    {
                        return;
                    }

                }
            }
            // リストアイテム作成
            MaterialModifierListItem listItem = new MaterialModifierListItem();
            // 違う処理ならプレイヤーが元々持っているマテリアルを取得することで作る
            listItem.effect = effect;
            // With effects stacked, this snapshot holds the previous effect's pooled materials;
            // the merge step in Update is what lets the first entry's snapshot be restored in the
            // end.
            Dictionary<Renderer, Material[]> backOriginalMaterials = GatherCurrentMaterials();
            listItem.originalMaterials = backOriginalMaterials;

            // プレイヤーが持ってる全てのRendererの持ってる全てのマテリアルを上書き
            foreach (Renderer r in backOriginalMaterials.Keys)
            {
                // The array is edited slot by slot and assigned back whole on the renderer
                // afterwards.
                Material[] mats = r.sharedMaterials;
                for (int i = 0; i < mats.Length; ++i)
                {
                    // Every slot takes a pooled material first; a renderer with 3 materials where
                    // the effect accepts 2 keeps 2 and returns 1 to the pool.
                    Material m = GetPooledMaterial();
                    m.CopyPropertiesFromMaterial(mats[i]);

                    // The effect may change the copy through ref; false means the slot keeps its
                    // current material.
                    if (effect.TryApplyMaterial(mats[i], ref m))
                    {
                        // Hackオブジェクトは置いてくるのでエフェクトかかったマテリアル全部取るとは限らない
                        // 上書きした場合のみ取ってくる
                        mats[i] = m;
                    }
                    else
                    {
                        ReturnToPool(m);
                    }
                }
                r.sharedMaterials = mats;
            }
            // Entries are appended, so later effects sit after earlier ones, and Update depends on
            // that order.
            materialModifierList.Add(listItem);
        }

        // 元に戻す
        public void Reset()
        {
            // Marking every effect finished and running Update at once removes all entries in one
            // pass. With entries A then B, A's snapshot is merged into B and A is dropped, then B,
            // now last, restores the materials from before A.
            foreach (MaterialModifierListItem item in materialModifierList)
            {
                item.effect.isFinished = true;
            }
            Update();
        }

        /// <summary>
        /// AddEffect, Reset and Update all use this list, so none may run before Awake.
        /// </summary>
        private void Awake()
        {
            // リストを用意
            materialModifierList = new List<MaterialModifierListItem>();
        }

        // Endですべて元に戻し、Reset中はするべきではない
        void Update()
        {
            // After a removal the index steps back so the entry that moved into slot i is handled
            // in the same frame.
            for (int i = 0; i < materialModifierList.Count; ++i)
            {
                MaterialModifierListItem item = materialModifierList[i];

                // Every listed effect advances each frame, including ones that newer effects
                // cover.
                item.effect.AdvanceTime();
                // 処理が終了するか、委ねられていてリストの後ろでないなら
                if (item.effect.isFinished)
                {
                    // リストの最後なら
                    if (i == materialModifierList.Count - 1)
                    {
                        // 今のマテリアルの中で持っているRendererがオリジナル用マテリアルdictionaryにあるなら
                        foreach (Renderer r in base.GetComponentsInChildren<Renderer>())
                        {
                            // Only renderers found in the snapshot are restored. Pooled materials
                            // still on them go back to the pool before the snapshot array is
                            // reassigned.
                            if (item.originalMaterials.ContainsKey(r))
                            {
                                // プールするものなら使用中リストから消してマテリアルプールに戻す
                                foreach (Material m in r.sharedMaterials)
                                {
                                    // Membership in circulatingMaterialList separates pooled
                                    // copies from the character's own materials, which never enter
                                    // the pool.
                                    if (circulatingMaterialList.Contains(m))
                                    {
                                        ReturnToPool(m);
                                    }
                                }
                                // オリジナルのマテリアル配列で上書き
                                r.sharedMaterials = item.originalMaterials[r];
                            }
                        }
                    }
                    else
                    { // リスト最後でない場合、あるならそのeffectsが待っているオリジナルマテリアル辞書に自分のオリジナルマテリアル辞書をマージ
                        // With A added before B, B's snapshot recorded A's pooled materials. If A
                        // finishes first, B's entries are overwritten renderer by renderer with
                        // A's snapshot, so B's end restores the materials from before A. A's
                        // copies still on slots B left alone are returned then, since they stay in
                        // circulatingMaterialList.
                        MaterialModifierListItem nextItem = materialModifierList[i + 1];
                        foreach (Renderer r in item.originalMaterials.Keys)
                        {
                            // The entry is a struct copy, but its dictionary is a shared
                            // reference, so this write reaches the listed entry.
                            nextItem.originalMaterials[r] = item.originalMaterials[r];
                        }
                    }
                    materialModifierList.RemoveAt(i);
                    // 要素がなくなるまで処理する
                    --i;
                }
            }
        }

        // プレイヤーが持っているRendererとそのマテリアルのディクショナリを取得
        private Dictionary<Renderer, Material[]> GatherCurrentMaterials()
        {
            // The search covers this object and its children; with no argument, only active ones
            // are included.
            Renderer[] renderers = base.GetComponentsInChildren<Renderer>();
            Dictionary<Renderer, Material[]> originalMaterials = new Dictionary<Renderer, Material[]>(renderers.Length);

            foreach (Renderer r in renderers)
            {
                originalMaterials[r] = r.sharedMaterials;
            }

            return originalMaterials;
        }
    }

    // 上書き表現の種類の基底クラス
    public abstract class CharacterMaterialModifierEffectBase
    {
        // 消滅する場合はCharMMがこれをtrueにする
        public bool isFinished;

        /// <summary>
        /// Seconds after which the base AdvanceTime sets isFinished. An infinite value never ends
        /// by time, only through Reset or an outside write to isFinished.
        /// </summary>
        public abstract float Duration {
            get;
        }

        /// <summary>
        /// Receives the source material and a pooled copy already holding its properties. True
        /// means the copy replaces the source's slot; false sends it back to the pool.
        /// </summary>
        public abstract bool TryApplyMaterial(Material org, ref Material mod);

        /// <summary>
        /// When false, AddEffect ignores a new instance whose exact type is already listed.
        /// </summary>
        public abstract bool AllowsDuplicates
        {
            get;
        }

        // 経過時間
        protected float elapsedTime;

        public CharacterMaterialModifierEffectBase()
        {
            elapsedTime = 0f;
        }

        /// <summary>
        /// Clamping makes the equality test exact. With Duration 0.14, elapsed 0.13 and a frame of
        /// 0.016, the sum 0.146 clamps to 0.14 and the effect finishes.
        /// </summary>
        public virtual void AdvanceTime()
        {
            // 経過時間が終了時間を超えていない時だけ、即ち終了時間までは
            elapsedTime = Mathf.Min(elapsedTime + Time.deltaTime, Duration);
            // 終了時間に達したら消してくださいとする
            if (elapsedTime == Duration)
            {
                isFinished = true;
            }
        }
    }


    /// <summary>
    /// Rim-color flash on materials whose shader is a key in propertyRemap, fading out over 0.14
    /// seconds.
    /// </summary>
    public class CharacterMaterialModifierEffectHit : CharacterMaterialModifierEffectBase
    {
        // ぶつかったときの色
        public Color FlashColor;
        // 重複で当たったらすべての色を数変えていくので返る用
        private LinkedList<Material> materialEffectList;

        /// <summary>
        /// Passed with the remap to MaterialUtil.TryReplaceShader; how it is used depends on that
        /// method.
        /// </summary>
        private string[] blockerNameList = new string[] {
        "Envmap_1",
        "Envmap_2",
        "Envmap_opa_1",
        "Envmap_opa_2",
        "Unused_lod4_env",
        };

        public CharacterMaterialModifierEffectHit()
            : base()
        {
            FlashColor = new Color(1f, 1f, 1f, 1f);
            materialEffectList = new LinkedList<Material>();

        }

        // 置き換わるべきマテリアルのシェーダ名をKeyに置き換え後シェーダのmatを保持する辞書
        // この処理で該当するマテリアルは
        // UnityやUberのランバートなマテリアル
        // vertex fog+altpass
        public static Dictionary<string, string> propertyRemap = new Dictionary<string, string>{
                    {"Unity/VertexLit",            "MAT/VertexLit"},
                    {"Unity/Diffuse",              "MAT/VertexLit"},
                    {"Unity/Bumped Diffuse",       "MAT/VertexLit"},

                    {"Uber/Diffuse NonLayered",               "MAT/VertexLit"},
                    {"Uber/Specular NonLayered",              "MAT/VertexLit"},
                    {"Uber/Skin Specular Normal NonlayeredB", "Master2/Common/Player/Whole_Skin_RgbaX8_Bump" }
                };

        public override float Duration
        {
            get
            {
                return 0.14f;
            }
        }

        public override bool AllowsDuplicates
        {
            get
            {
                return false;
            }
        }

        public override bool TryApplyMaterial(Material original, ref Material newMat)
        {
            // The remap, the "HitEffect" tag and the blocker names all go to the shared helper,
            // whose result decides whether the slot is replaced.
            bool beOverridden = MaterialUtil.TryReplaceShader(original, ref newMat, propertyRemap, "HitEffect", blockerNameList);
            // 上の処理(クレイモードの記述参考)で該当したマテリアルに対する処理
            if (beOverridden)
            {
                // 色設定
                newMat.SetColor("_RimColor", FlashColor);
                // Only replaced materials are kept, so AdvanceTime fades exactly those.
                materialEffectList.AddLast(newMat);
            }
            return beOverridden;
        }

        // フェードアウトする
        public override void AdvanceTime()
        {
            // Base runs first so elapsedTime includes this frame. Alpha is
            // a·0.8·(1−(t/Duration)²): with a = 1 and t = 0.07 the ratio is 0.5 and alpha is 0.6;
            // at t = Duration it reaches 0.
            base.AdvanceTime();
            // 経過時間に応じてリムの色を薄くしていく
            Color nextColor = new Color(
                FlashColor.r,
                FlashColor.g,
                FlashColor.b,
                FlashColor.a * 0.8f * (1f - Mathf.Pow(elapsedTime / Duration, 2f))
            );
            foreach (Material mat in materialEffectList)
            { // テクスチャに映り込みの有無がどっちもあるので
                // The check skips materials whose shader lacks _RimColor, so SetColor is only
                // called where the property exists.
                if (mat.HasProperty("_RimColor"))
                {
                    mat.SetColor("_RimColor", nextColor);
                }
            }
        }
    }

    // ダッシュ時に乗る発光エフェクト
    public class CharacterMaterialModifierEffectPhaseShift : CharacterMaterialModifierEffectBase
    {
        // 発光色
        private Color colorOnEmission;
        // 得た物が正せる様に
        private LinkedList<Material> materialEffectList;

        private string[] blockerNameList = new string[] {
        "Envmap_1",
        "Envmap_2",
        "Envmap_opa_1",
        "Envmap_opa_2",
        "Unused_lod4_env",
        };

        // 特定のシェーダをこちらで用意したシェーダに置き換える
        public static Dictionary<string, string> propertyRemap = new Dictionary<string, string>{
                    {"Unity/VertexLit",            "Unity/Lightmapped/PolyColor"},
                    {"Unity/Diffuse",              "Unity/Lightmapped/PolyColor"},
                    {"Unity/Bumped Diffuse",       "Unity/Lightmapped/PolyColor"},

                    {"Uber/Diffuse NonLayered",               "Unity/Lightmapped/PolyColor"},
                    {"Uber/Specular NonLayered",              "Unity/Lightmapped/PolyColor"},
                    {"Master2/Level2/Forward/Whole_Rgba8889_BlendAdd_BCull_DOff", "Unity/Lightmapped/PolyColor"},
                    {"Uber/Skin Specular Normal NonlayeredB", "Unity/Lightmapped/PolyColor"}
                };

        public CharacterMaterialModifierEffectPhaseShift()
            : base()
        {
            // Color32 channels are divided by 255 on conversion, so 137 becomes about 0.537 and 66
            // about 0.259.
            colorOnEmission = new Color32(255, 137, 66, 255);
            materialEffectList = new LinkedList<Material>();
        }

        public override float Duration
        {
            get
            {
                // Infinite duration: the glow has no timed end and lasts until Reset or an outside
                // write to isFinished. No AdvanceTime override exists, so the color set when
                // applied stays fixed.
                return Mathf.Infinity;
            }
        }

        public override bool AllowsDuplicates
        {
            get
            {
                return false;
            }
        }

        public override bool TryApplyMaterial(Material original, ref Material newMat)
        {
            // よく使われているシェーダなら
            bool beOverridden = MaterialUtil.TryReplaceShader(original, ref newMat, propertyRemap, "DashEffect", blockerNameList);
            // 上の処理で該当したマテリアルに対する処理
            if (beOverridden)
            {
                // 色設定
                newMat.SetColor("_PolyColor", colorOnEmission);
                // 色用意
                materialEffectList.AddLast(newMat);
            }
            // Slots whose shader is not remapped keep their material, and their pooled copies are
            // returned.
            return beOverridden;
        }
    }

    // やられている表現
    public class CharacterMaterialModifierEffectTimeBomb : CharacterMaterialModifierEffectBase
    {
        // 設定色
        private Color colorOnEmission;
        // 疑似消灯色
        private Color disabledColor;
        // かかる時間
        private float timeInterval;
        // 経過時間
        private float timesEmitted;
        // 色を変えるマテリアルのリスト
        private LinkedList<Material> materialEffectList;

        private string[] blockerNameList = new string[] {
        "Envmap_1",
        "Envmap_2",
        "Envmap_opa_1",
        "Envmap_opa_2",
        "Unused_lod4_env",
        };

        // やられてる感を出すマテリアル置き換え
        public static Dictionary<string, string> propertyRemap = new Dictionary<string, string>{
                    {"Unity/VertexLit",            "MAT/VertexLit"},
                    {"Unity/Diffuse",              "MAT/VertexLit"},
                    {"Unity/Bumped Diffuse",       "MAT/VertexLit"},

                    {"Uber/Diffuse NonLayered",               "MAT/VertexLit"},
                    {"Uber/Specular NonLayered",              "MAT/VertexLit"},
                    {"Uber/Skin Specular Normal NonlayeredB", "Master2/Common/Player/Whole_Skin_RgbaX8_Bump" }
                };

        /// <summary>
        /// interval is the total duration and also the reference point for the faster blink near
        /// the end.
        /// </summary>
        public CharacterMaterialModifierEffectTimeBomb(float interval)
            : base()
        {
            colorOnEmission = new Color32(255, 233, 54, 255);
            disabledColor = new Color(0f, 0f, 0f, 0f);
            materialEffectList = new LinkedList<Material>();
            timeInterval = interval;
        }

        public override float Duration
        {
            get
            {
                return timeInterval;
            }
        }

        public override bool AllowsDuplicates
        {
            get
            {
                return false;
            }
        }

        public override bool TryApplyMaterial(Material original, ref Material newMat)
        {
            bool beOverridden = MaterialUtil.TryReplaceShader(original, ref newMat, propertyRemap, "BombEffect", blockerNameList);
            // 上の処理で該当したマテリアルに対する処理
            if (beOverridden)
            {
                // 色設定
                newMat.SetColor("_RimColor", colorOnEmission);
                // 色をマテリアルに用意
                materialEffectList.AddLast(newMat);
            }
            return beOverridden;
        }

        public override void AdvanceTime()
        {
            base.AdvanceTime();
            // timesEmitted grows without clamping, unlike elapsedTime; both gain the same
            // deltaTime each frame.
            timesEmitted += Time.deltaTime;

            // 終了0.5秒前までとそれ以降で点灯頻度を変える
            if (timesEmitted < timeInterval - 0.5f)
            { // 0.4秒周期で0.2秒つける
                // Example with interval 3: until 2.5 seconds the light blinks on a 0.4 cycle, so
                // at 1.1 the remainder 0.3 is ≥ 0.2 and the color is all zeros. After 2.5 the
                // cycle is 0.2, so at 2.65 the remainder 0.05 is < 0.1 and the light is on. With
                // an interval under 0.5, the fast blink runs from the start.
                SetMaterialColorsTo((timesEmitted % 0.4f < 0.2f) ? colorOnEmission : disabledColor);
            }
            else
            { // 0.2秒周期で0.1秒つける
                SetMaterialColorsTo((timesEmitted % 0.2f < 0.1f) ? colorOnEmission : disabledColor);
            }
        }

        /// <summary>
        /// Writes one color to every replaced material that has _RimColor; blinking comes from
        /// alternating between the emission color and all zeros.
        /// </summary>
        private void SetMaterialColorsTo(Color color)
        {
            foreach (Material mat in materialEffectList)
            { // 映り込み用テクスチャの有無どちらかあれば
                if (mat.HasProperty("_RimColor"))
                {
                    mat.SetColor("_RimColor", color);
                }
            }
        }
    }
}
