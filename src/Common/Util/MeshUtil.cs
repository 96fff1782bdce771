/*
 * Static helpers that edit Unity model hierarchies: they attach equipment parts to nodes of a
 * player, point mesh UVs at single texels of a 128x128 color atlas, merge renderer bounds and
 * scale dropped items. AttachEquipmentModel collects every descendant with SearchHierarchy,
 * optionally shifts each part's UVs to the hero's skin hue, then either reparents the part under a
 * node found by FindNode through AttachToParent or only copies its material onto a same-named
 * player part. The source root is destroyed afterwards. FitEffectToBounds measures skinned
 * renderers, scales the item to a target half-length and strips its particles and trails.
 */
using UnityEngine;
using System.Collections.Generic;

using Common.Hero;
using Common.Item;

namespace Common.Util
{
    /// <summary>
    /// 3Dモデルのメッシュに対する様々な処理を行うユーティリティクラス
    /// </summary>
    public static partial class MeshUtil
    {
        /// <summary>
        /// Default target half-length for FitEffectToBounds when no maxLen is passed.
        /// </summary>
        private const float DROPITEMSCALE = 3.6f;

        public static int LoadCounter;

        /// <summary>
        /// Puts the object and all objects below it on the layer.
        /// </summary>
        public static void SetLayerRecursively(Transform t, int layer)
        {
            // The layer is set before recursing, so the walk is depth-first and the root itself is
            // included.
            t.gameObject.layer = layer;
            foreach (Transform child in t)
            {
                SetLayerRecursively(child, layer);
            }
        }

        /// <summary>
        /// 武器、盾などの装備アイテムを、プレイヤーの手や腰のノードに直付けする
        /// attachTag : この装備アイテムは手か腰に付ける装備アイテムか？　(手 -> "Hand", 腰 -> "LeftLeg"）
        /// </summary>
        static public void AttachEquipmentModel(GameObject player, GameObject wepon, string nodePath, string attachTag = "Untagged", bool isMaterial = false, HeroData heroData = null)
        {
            // The whole descendant list is gathered before any part is moved, so reparenting
            // inside the loop cannot disturb the traversal.
            List<GameObject> objList = new List<GameObject>();

            // 武器、盾の全てのオブジェクトを探索
            SearchHierarchy(objList, wepon, "");
            foreach (var obj in objList)
            {
                if (heroData != null)
                {
                    // Recoloring runs before attachment, so the part already carries the
                    // hue-adjusted UVs when it is moved or when its material is copied.
                    ChangeEquipmentColor(obj.transform, heroData);
                }

                if (obj.name.EndsWith("_Ob"))
                {
                    // Parts whose name ends in "_Ob" ignore attachTag and always use the weapon
                    // slot tag ("Hand"), and they look for a node named nodePath plus "_Ob".
                    AttachEquipmentPart(player, obj, GetEquipableItemSlot(EQUIPABLE_ITEM_TYPE.WEAPON), isMaterial, obj.name.Substring(0, obj.name.Length - 5), nodePath + "_Ob");
                }
                else
                {
                    AttachEquipmentPart(player, obj, attachTag, isMaterial, obj.name, nodePath);
                }
            }
            // Unity defers Destroy to the end of the frame; parts already reparented to the player
            // survive, while parts left under the root, as in material-only mode, are destroyed
            // with it.
            GameObject.Destroy(wepon);
        }

        /// <summary>
        /// 階層の下にある全てのオブジェクトを集める（深さ優先、root自身は含まない）
        /// path : rootの階層パス
        /// </summary>
        static private void SearchHierarchy(List<GameObject> objList, GameObject root, string path)
        {
            // Only descendants are added, never root itself; a parent is always listed before its
            // own children.
            foreach (Transform child in root.transform)
            {
                objList.Add(child.gameObject);
                SearchHierarchy(objList, child.gameObject, path.Length == 0 ? child.name : path + "/" + child.name);
            }
        }

        /// <summary>
        /// 装備の色をヒーローの肌の色相に合わせる
        /// </summary>
        static private void ChangeEquipmentColor(Transform part, HeroData heroData)
        {
            ChangeNormalSpecularMeshUVColorMeshV(part.gameObject, heroData.Appearance.SkinHue);
        }

        /// <summary>
        /// 装備のパーツを、プレイヤーの中の nodePath という名前のノードに付ける（無ければプレイヤー自身）
        /// isMaterial = true : パーツは付けず、同じ名前のプレイヤーのパーツにそのマテリアルを適用する
        /// </summary>
        static private void AttachEquipmentPart(GameObject player, GameObject part, string tagName, bool isMaterial, string partName, string nodePath)
        {
            if (isMaterial)
            {
                // In material mode the part is matched by name anywhere in the player, and nothing
                // changes unless both sides have a Renderer.
                Transform target = FindNode(player.transform, partName);
                if (target != null && target.GetComponent<Renderer>() != null && part.GetComponent<Renderer>() != null)
                {
                    target.GetComponent<Renderer>().sharedMaterial = part.GetComponent<Renderer>().sharedMaterial;
                }
                return;
            }
            Transform node = FindNode(player.transform, nodePath);
            part.name = partName;
            // When nodePath is not found, the part is attached straight under the player root.
            AttachToParent(node != null ? node.gameObject : player, part, tagName, false);
        }

        /// <summary>
        /// 名前でノードを探す（自身を含む深さ優先）
        /// </summary>
        static private Transform FindNode(Transform t, string name)
        {
            // The name check comes before the children, so the first match in depth-first order
            // wins, and null comes back only when the whole subtree has no match.
            if (t.name == name)
            {
                return t;
            }
            foreach (Transform child in t)
            {
                Transform found = FindNode(child, name);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        /// <summary>
        /// メッシュのUVを編集し、指定した位置にある色を適用させる
        /// </summary>
        /// <summary>
        /// Puts the material of the name (Resources' Materials/) on every renderer of the model.
        /// </summary>
        public static void ApplyMaterial(GameObject model, string name)
        {
            // One loaded material is shared by every renderer, inactive ones included, so no
            // per-renderer copies are made.
            UnityEngine.Material material = ResourceUtil.Load<UnityEngine.Material>("Materials/" + name);
            foreach (Renderer part in model.GetComponentsInChildren<Renderer>(true))
            {
                part.sharedMaterial = material;
            }
        }

        /// <summary>
        /// Points every UV of each mesh below obj (obj itself excluded) at one atlas texel chosen
        /// by the two rates.
        /// </summary>
        static public void SetAllMeshUvs(GameObject obj, float u_rate, float v_rate)
        {
            List<GameObject> objList = new List<GameObject>();

            SearchHierarchy(objList, obj, "");
            foreach( var e in objList )
            {
                // Objects whose name contains "null" keep their UVs.
                if( !e.name.Contains( "null") )
                {
                    ChangeMeshUV(e, u_rate, v_rate);
                }
            }
        }

        /// <summary>
        /// 指定したメッシュに対して、一つのターゲット色を適用させる
        /// </summary>
        static private void ChangeMeshUV(GameObject e, float u_rate, float v_rate)
        {
            MeshFilter mf = e.GetComponent<MeshFilter>();

            if (mf == null)
            {
                return;
            }

            float u, v;
            // The atlas coordinate is computed once, because every vertex receives the same value.
            ComputeAtlasUv(u_rate, v_rate, out u, out v);

            Mesh M = mf.mesh;
            Vector2[] uv1 = M.uv;
            for (int q = 0; q < uv1.Length; q++)
            {
                uv1[q].x = u;
                uv1[q].y = v;
            }
            // Mesh.uv hands out a copy of the array, so the edited array has to be assigned back
            // for the change to take effect.
            M.uv = uv1;
        }
        
        /// <summary>
        /// 指定したメッシュに対して、法線スペキュラの色X座標情報適用させる
        /// </summary>
        /// <param name="e"></param>
        /// <param name="v_base_rate"></param>
        static private void ChangeNormalSpecularMeshUVColorMeshV(GameObject e, float v_base_rate)
        {
            MeshFilter mf = e.GetComponent<MeshFilter>();

            if (mf == null)
            {
                return;
            }

            float v;
            ComputeAtlasUvX(v_base_rate, out v);

            Mesh M = mf.mesh;
            Vector2[] uv1 = M.uv;
            for (int q = 0; q < uv1.Length; q++)
            {
                // Only the U coordinate changes; each vertex keeps its V, so a row already chosen
                // in the atlas stays and only the column moves to the hue column.
                uv1[q].x = v;
            }
            M.uv = uv1;
        }

        /// <summary>
        /// 取得したいカラー情報単位でのUVの座標を計算
        /// </summary>
        static public void ComputeAtlasUv(float u_rate, float v_rate, out float u, out float v)
        {
            // Rates are clamped to 0..1 and mapped onto pixels 112..127 in U and 0..15 in V, the
            // 16x16 corner block of the atlas.
            u = Mathf.Clamp01(u_rate) * 15f + 112f;
            v = Mathf.Clamp01(v_rate) * 15f;
            // Adding half a pixel samples the texel center; for rates 0.5 and 0.5, u =
            // (119.5+0.5)/128 = 0.9375 and v = (7.5+0.5)/128 = 0.0625.
            u += 0.5f;//中央寄せ
            v += 0.5f;
            u /= 128f;//基準は128*128
            v /= 128f;
        }

        /// <summary>
        /// 指定したメッシュに対して、法線スペキュラの色X座標情報適用させる座標を計算
        /// </summary>
        static public void ComputeAtlasUvX(float v_base_rate, out float v)
        {
            // The hue rate picks a pixel column between 76 and 99; flooring snaps it to a whole
            // pixel.
            v = Mathf.Lerp(76f, 99f, Mathf.Clamp01(v_base_rate));
            v = Mathf.Floor(v);
            // For a rate of 0.5 the column is 87.5, floored to 87, giving (87+0.5)/128, about
            // 0.684; a rate of 1 gives 99.5/128.
            v += 0.5f;//中央寄せ
            v /= 128f;//基準は128*128
        }

        /// <summary>
        /// 最終的なオブジェクトに付け加える
        /// アタッチ先のオブジェクトのTransformとレイヤー、タグを設定する
        /// isLeft = true : 左手にアイテムを持つ, false : 普通に持つ
        /// </summary>
        static public void AttachToParent(GameObject player, GameObject obj, string tagName = "Untagged", bool isLeft = false)
        {
            // The parent is set first, so the world position and rotation set next leave obj with
            // zero local offset and rotation relative to the parent.
            obj.transform.parent = player.transform;

            obj.transform.position = player.transform.position;
            obj.transform.rotation = player.transform.rotation;

            if (isLeft)
            {
                // The left-hand case turns the object 180 degrees about Y and mirrors its Y scale.
                obj.transform.Rotate(0, 180, 0);
                obj.transform.localScale = new Vector3(1, -1, 1);
            }
            else
            {
                obj.transform.localScale = Vector3.one;
            }

            // Every descendant of obj takes the parent's layer, so the whole item renders with the
            // same camera culling as the player.
            MeshUtil.SetLayerRecursively(obj.transform, player.layer);

            obj.tag = tagName;
        }

        /// <summary>
        /// 装備アイテムの種類から、アタッチ先のタグを取得
        /// </summary>
        static public string GetEquipableItemSlot(EQUIPABLE_ITEM_TYPE type)
        {
            switch (type)
            {
                case EQUIPABLE_ITEM_TYPE.WEAPON:
                case EQUIPABLE_ITEM_TYPE.OFFHAND:
                    return "Hand";
                case EQUIPABLE_ITEM_TYPE.BELT:
                    return "LeftLeg";
                default:
                    return "Untagged";
            }
        }

        /// <summary>
        /// パーティクルを持つオブジェクトを非表示にする
        /// </summary>
        static public void DeactivateParticles(GameObject obj)
        {
            // Without includeInactive only components on active objects are found; switching off
            // their GameObject hides whatever else sits on those objects and below them.
            ParticleSystem[] particles = obj.GetComponentsInChildren<ParticleSystem>();
            foreach (ParticleSystem particle in particles)
            {
                particle.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// ライトを持つオブジェクトを非表示にする
        /// </summary>
        static public void DeactivateLights(GameObject obj)
        {
            Light[] lights = obj.GetComponentsInChildren<Light>();
            foreach (Light light in lights)
            {
                light.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// メッシュ形状情報を取得
        /// </summary>
        static public bool GetMeshBounds(GameObject attachItem, out Bounds meshBounds, List<string> ignoreMaterial = null)
        {
            meshBounds = new Bounds();

            bool isEdit = false;

            MeshRenderer[] meshRenderers = attachItem.GetComponentsInChildren<MeshRenderer>();
            foreach (var m in meshRenderers)
            {
                // A renderer stays ignored unless at least one of its materials uses a shader not
                // in ignoreMaterial; a renderer with no materials is always skipped.
                bool ignore = true;
       
                var mats = m.sharedMaterials;
                foreach (var ma in mats)
                {
                    if (ignoreMaterial != null)
                    {
                        if (ignoreMaterial.Contains(ma.shader.name))
                            continue;
                    }

                    ignore = false;
                    break;
                }
                
                // 改変を加える必要のないシェーダーならば抜ける
                if (ignore)
                    continue;
                    
                // The first counted renderer seeds the box, so the default empty Bounds at the
                // origin never gets enlarged; false means no renderer counted and meshBounds is
                // left empty.
                if (isEdit == false)
                {
                    isEdit = true;
                    meshBounds = m.bounds;
                }
                else
                {
                    meshBounds.Encapsulate(m.bounds);
                }
            }

            return isEdit;
        }

        /// <summary>
        /// オブジェクトのサイズを指定した長さに合わせ、パーティクルやトレイルを削除する
        /// </summary>
        static public bool FitEffectToBounds(GameObject enemyAttachItem, GameObject dropItem, float maxLen = DROPITEMSCALE)
        {
            Bounds enemyAttachBounds;
            if (!GetSkinnedMeshBounds( enemyAttachItem, out enemyAttachBounds))
            {
                return false;
            }

            Vector3 enemyAttachBoundsCenter = enemyAttachBounds.center;

            // Only X and Y half-extents around the center are measured; depth is ignored.
            float[] dirLengths = new float[] 
            { Mathf.Abs(enemyAttachBounds.max.y - enemyAttachBoundsCenter.y), 
                Mathf.Abs(enemyAttachBounds.min.y - enemyAttachBoundsCenter.y),
                Mathf.Abs(enemyAttachBounds.max.x - enemyAttachBoundsCenter.x),
                Mathf.Abs(enemyAttachBounds.min.x - enemyAttachBoundsCenter.x),
            };

            float maxLength = Mathf.Max( dirLengths );
            
            // Example: bounds from y 0 to 2 centred at 1 with a smaller X extent give maxLength 1,
            // so rate is 3.6, and a name containing "Axe" yields a uniform scale of 3.6 × 1.7 =
            // 6.12.
            float rate = maxLen / maxLength;
          
            enemyAttachItem.transform.localScale = Vector3.one * rate * GetItemScale(enemyAttachItem.name);

            ParticleSystem[] particles = enemyAttachItem.GetComponentsInChildren<ParticleSystem>();
            foreach (ParticleSystem particle in particles)
            {
                // Only the ParticleSystem and TrailRenderer components are destroyed; their
                // GameObjects remain.
                GameObject.Destroy(particle);
            }
            TrailRenderer[] traile = enemyAttachItem.GetComponentsInChildren<TrailRenderer>();
            foreach (TrailRenderer tr in traile)
            {
                GameObject.Destroy(tr);
            }

            return true;
        }

        static private float GetItemScale(string name)
        {
            // Checks run in order, so a name holding both "Staff" and "Axe" gets 2.
            if (name.Contains("Staff"))
                return 2f;
            else if (name.Contains("Axe"))
                return 1.7f;
            else if (name.Contains("Club"))
                return 1.65f;
            else if (name.Contains("Lance"))
                return 1.4f;
            else if (name.Contains("Wand") || name.Contains("Potion") || name.Contains("Quaro"))
                return 1.25f;

            return 1f;
        }

        /// <summary>
        /// Same seed-then-encapsulate merge as GetMeshBounds but over SkinnedMeshRenderers with no
        /// shader filter; false when there are none, which makes FitEffectToBounds return without
        /// scaling.
        /// </summary>
        static private bool GetSkinnedMeshBounds(GameObject attachItem, out Bounds meshBounds)
        {
            meshBounds = new Bounds();
            bool isEdit = false;

            SkinnedMeshRenderer[] meshRenderers = attachItem.GetComponentsInChildren<SkinnedMeshRenderer>();
            foreach (SkinnedMeshRenderer m in meshRenderers)
            {
                if (isEdit == false)
                {
                    isEdit = true;
                    meshBounds = m.bounds;
                }
                else
                {
                    meshBounds.Encapsulate(m.bounds);
                }
            }

            return isEdit;
        }
    }
}
