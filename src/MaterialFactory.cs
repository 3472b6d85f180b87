/*
 * Makes solid-colour materials at runtime. SetColor tints an object's own renderer material,
 * writing both common base-colour property names so either shader family picks the colour up.
 * Transparent builds a new alpha-blended material from the first of three shaders that can be
 * found.
 */
using UnityEngine;

namespace OneManHeist
{
    /// <summary>
    /// 画像参照を避けるため、色マテリアルは実行時に単色で生成する。
    /// </summary>
    public static class MaterialFactory
    {
        public static void SetColor(GameObject go, Color c)
        {
            var r = go.GetComponent<Renderer>();
            if (r == null) return;
            // Renderer.material gives this renderer its own material instance, so tinting one
            // primitive leaves the others unchanged.
            var mat = r.material;
            if (mat.HasProperty("_BaseColor")) mat.SetColor("_BaseColor", c);
            if (mat.HasProperty("_Color")) mat.SetColor("_Color", c);
            mat.color = c;
        }

        public static Material Transparent(Color c)
        {
            var shader = Shader.Find("Standard");
            // Falls back when the built-in Standard shader is absent, as under the Universal
            // Render Pipeline.
            if (shader == null) shader = Shader.Find("Universal Render Pipeline/Lit");
            if (shader == null) shader = Shader.Find("Sprites/Default");
            var mat = new Material(shader);
            // Setting _Mode alone does not switch Standard to transparent; blend factors, ZWrite,
            // keywords and the Transparent render queue are set by hand too.
            if (mat.HasProperty("_Mode")) mat.SetFloat("_Mode", 3); // Standard: Transparent
            if (mat.HasProperty("_SrcBlend")) mat.SetInt("_SrcBlend", (int)UnityEngine.Rendering.BlendMode.SrcAlpha);
            if (mat.HasProperty("_DstBlend")) mat.SetInt("_DstBlend", (int)UnityEngine.Rendering.BlendMode.OneMinusSrcAlpha);
            if (mat.HasProperty("_ZWrite")) mat.SetInt("_ZWrite", 0);
            mat.DisableKeyword("_ALPHATEST_ON");
            mat.EnableKeyword("_ALPHABLEND_ON");
            mat.DisableKeyword("_ALPHAPREMULTIPLY_ON");
            mat.renderQueue = (int)UnityEngine.Rendering.RenderQueue.Transparent;
            if (mat.HasProperty("_Surface")) mat.SetFloat("_Surface", 1f); // Lit: Transparent
            // For the Lit shader, a _Blend value of 0 selects ordinary alpha blending.
            if (mat.HasProperty("_Blend")) mat.SetFloat("_Blend", 0f);
            if (mat.HasProperty("_BaseColor")) mat.SetColor("_BaseColor", c);
            mat.color = c;
            return mat;
        }
    }
}
