/*
 * Static helpers for NGUI widgets. FindAtlas resolves an atlas by name, first among UIAtlas
 * objects already in memory and then from the Atlases resource path. ChangeSprite and
 * CreateSpriteMaterial both use that lookup, one to swap a sprite's atlas and the other to build a
 * material cropped to a single sprite. Other helpers toggle a named button, load a texture into a
 * UITexture, empty a grid, and read or shift the depths of every UIPanel under a transform.
 * Passing GetMinDepth's result as TranslateDepth's minDepth moves the lowest panel to newDepth and
 * keeps the gaps between panels.
 */
using System.Linq;
using UnityEngine;
using Calnorex.Commons.Services;
using Calnorex.Commons.Unity;
using Calnorex.Commons.Utils.Unity;

namespace Calnorex.Commons.Utils.View {
    /// <summary>
    /// Utilitários para trabalhar com a NGUI
    /// http://www.tasharen.com/?page_id=140
    /// </summary>
    public static class NGUIUtils {
        /// <summary>
        /// Procura um atlas com o nome informado
        /// </summary>
        public static UIAtlas FindAtlas(string atlasName) {
            // FindObjectsOfTypeAll also returns inactive objects and assets that are in memory but
            // not in the scene, so an atlas that is already loaded is found without loading it
            // again.
            UIAtlas[] atlases = Resources.FindObjectsOfTypeAll<UIAtlas>();
            // The name comparison is exact and case-sensitive, and if several atlases share a
            // name, the first one returned is used.
            UIAtlas atlas = (from a in atlases
                             where a.name == atlasName
                             select a).FirstOrDefault();

            // The resource load is the fallback and can also return null, so callers get null when
            // neither search finds the atlas.
            if (atlas == null) {
                atlas = AssetsManager.LoadPrefab<UIAtlas>("Atlases/" + atlasName);
            }

            return atlas;
        }

        /// <summary>
        /// Cria um material partindo do atlas e sprite passado.
        /// </summary>
        public static Material CreateSpriteMaterial(string atlasName, string spriteName) {
            // There are no null checks, so an unknown atlas name fails on GetSprite and an unknown
            // sprite name fails when the rect is built.
            UIAtlas atlas = FindAtlas(atlasName);
            UISpriteData sprite = atlas.GetSprite(spriteName);
            Texture texture = atlas.texture;

            // The sprite rect is converted from atlas pixels to normalized texture coordinates.
            // For example, a 64x32 sprite in a 512x512 atlas gives a size of (0.125, 0.0625).
            Rect uv = new Rect(sprite.x, sprite.y, sprite.width, sprite.height);
            uv = NGUIMath.ConvertToTexCoords(uv, atlas.sizeX, atlas.sizeY);

            // Each call creates a new Material that the caller owns. Shader.Find returns null if
            // the shader is not included in the build.
            Material mat = new Material(Shader.Find("Mobile/Particles/Alpha Blended"));
            mat.mainTexture = atlas.texture;
            // The scale and offset crop the whole atlas texture down to this one sprite's
            // rectangle.
            mat.mainTextureScale = uv.size;
            mat.mainTextureOffset = uv.position;
            return mat;
        }

        /// <summary>
        /// Define se o botão está habilitado ou não.
        /// </summary>
        public static void SetButtonState(GameObject go, string path, bool enable) {
            UIButton btn = UnityUtils.GetComponentByName<UIButton>(go, path);   
            btn.isEnabled = enable;
        }

        /// <summary>
        /// This overload passes preserveScale false, so the widget is resized by MakePixelPerfect.
        /// </summary>
        public static void ChangeSprite(this UISprite sprite, string atlasName, string spriteName) {
            ChangeSprite(sprite, atlasName, spriteName, false);
        }

        /// <summary>
        /// Permite alterar os sprites em repositórios diferentes, bastando informar o atlasName e o spriteName
        /// Os nomes devem ser informados em CamelCase.
        /// </summary>
        public static void ChangeSprite(this UISprite sprite, string atlasName, string spriteName, bool preserveScale) {
            // A null or empty sprite name makes the whole call do nothing. An empty atlas name
            // keeps the current atlas and swaps only the sprite.
            if (!string.IsNullOrEmpty(spriteName)) {
                if (!string.IsNullOrEmpty(atlasName)) {
                    sprite.atlas = FindAtlas(atlasName);

                    // A missing atlas is only logged: the sprite name is still set and the method
                    // continues with a null atlas.
                    if (sprite.atlas == null) {
                        Debug.LogWarningFormat("Atlas with name '{0}' not found. Sprite name '{1}'.", atlasName, spriteName);
                    }
                }

                sprite.spriteName = spriteName;
                
                // MakePixelPerfect resizes the widget to the sprite's native pixel size, so
                // preserveScale true keeps the current dimensions.
                if (!preserveScale) {
                    sprite.MakePixelPerfect();                    
                }

                // If a UIStretch is attached, its initialSize is reset to the new sprite's padded
                // size. For example, a 100x40 sprite with 2 px padding on every side gives 104x44.
                UIStretch st = sprite.gameObject.GetComponent<UIStretch>();

                if (st != null) {
                    UISpriteData data = sprite.atlas != null ? sprite.atlas.GetSprite(spriteName) : null;

                    if (data == null) {
                        Debug.LogWarningFormat("Sprite Data '{0}' not found.", spriteName);

                    } else {
                        st.initialSize = new Vector2(
                            data.width + data.paddingLeft + data.paddingRight,
                            data.height + data.paddingTop + data.paddingBottom
                        );

                        // Turning the stretch on lets it run again against the new initial size.
                        st.enabled = true;
                    }
                }
            }
        }

        /// <summary>
        /// Altera no UITexture a textura atual para a nova passada se existir no share do jogo
        /// </summary>
        public static void ChangeTexture(UITexture texture, string texturePath) {
            // Whatever LoadTexture returns, including null, replaces the current texture.
            texture.mainTexture = UnityUtils.LoadTexture(texturePath);
        }

        /// <summary>
        /// Clears all UIGrid items.
        /// </summary>
        public static void ClearGrid(UIGrid grid) {
            // The loop always removes child 0 and depends on NGUITools.Destroy detaching the child
            // at once; otherwise childCount would not drop and the loop would never end.
            while (grid.transform.childCount > 0) {
                NGUITools.Destroy(grid.transform.GetChild(0).gameObject);
            }
        }

        /// <summary>
        /// Gets the maximum depth.
        /// </summary>
        public static int GetMaxDepth(Transform root) {
            // Passing true includes panels on inactive objects, and a UIPanel on root itself is
            // counted too.
            var cs = root.GetComponentsInChildren<UIPanel>(true);

            // A hierarchy with no panels returns 0, which callers cannot tell apart from a real
            // maximum depth of 0.
            if (cs.Length == 0) {
                return 0;
            }

            var maxDepth = int.MinValue;

            // For example, panel depths 3, 7 and -1 give 7.
            foreach (var c in cs) {
                maxDepth = Mathf.Max(c.depth, maxDepth);
            }

            return maxDepth;
        }

        /// <summary>
        /// Translates the depth.
        /// </summary>
        public static void TranslateDepth(Transform root, int newDepth, int minDepth) {
            var cs = root.GetComponentsInChildren<UIPanel>(true);

            if (cs.Length == 0) {
                return;
            }

            foreach (var c in cs) {
                // For example, depths 5, 6 and 9 with minDepth 5 and newDepth 20 become 20, 21 and
                // 24.
                c.depth = c.depth - minDepth + newDepth;
            }
        }

        /// <summary>
        /// Gets the minimum depth.
        /// </summary>
        public static int GetMinDepth(Transform root) {
            var cs = root.GetComponentsInChildren<UIPanel>(true);

            if (cs.Length == 0) {
                return 0;
            }

            // Starting at int.MaxValue ensures the first panel's depth always replaces it.
            var minDepth = int.MaxValue;

            foreach (var c in cs) {
                minDepth = Mathf.Min(c.depth, minDepth);
            }

            return minDepth;
        }
    }
}
