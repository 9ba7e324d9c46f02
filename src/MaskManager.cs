/*
 * Claims a free stencil index from a static table shared by every MaskManager and writes it into
 * the stencil property of the materials on this object and all its descendants; OnDestroy releases
 * the index.
 */
using UnityEngine;

public class MaskManager : MonoBehaviour
{
    private int _unusedIndex = -1;
    /// <summary>
    /// Shared by all instances for the whole session; true marks an index as in use.
    /// </summary>
    public static bool[] StencilIndexs = new bool[255];
    public static string StencilPropertyName = "_StencilIndex";
    public static string StencilPropertyName2 = "_Stencil";

    void Start()
    {
        SetupMasks();
    }

    void SetupMasks()
    {
        _unusedIndex = GetUnusedStencilIndex();
        if (_unusedIndex > -1)
        {
            StencilIndexs[_unusedIndex] = true;
            SetupChildMask(gameObject.transform, _unusedIndex);
        }
    }

    private void SetupChildMask(Transform obj, int index)
    {
        var go = obj.gameObject;
        var meshRenderer = go.GetComponent<MeshRenderer>();
        if (meshRenderer != null)
        {
            // Reading .material gives this renderer its own material instance, so other objects
            // using the same material asset keep their value.
            var mat = meshRenderer.material;
            if (mat.HasProperty(StencilPropertyName))
                mat.SetFloat(StencilPropertyName, index);
        }
        else
        {
            // Sprite renderers are checked only when there is no MeshRenderer, and may use either
            // property name.
            var spriteRenderer = go.GetComponent<SpriteRenderer>();
            if (spriteRenderer != null)
            {
                var mat = spriteRenderer.material;
                if (mat.HasProperty(StencilPropertyName))
                    mat.SetFloat(StencilPropertyName, index);
                else if(mat.HasProperty(StencilPropertyName2))
                    mat.SetFloat(StencilPropertyName2, index);
            }
        }

        for (int i = 0; i < obj.childCount; i++)
        {
            SetupChildMask(obj.GetChild(i), index);
        }
    }

    /// <summary>
    /// Scans from 254 down to 1, so index 0 is never handed out. Returns -1 when all are taken, and
    /// SetupMasks then changes no material.
    /// </summary>
    private int GetUnusedStencilIndex()
    {
        for (int i = MaskManager.StencilIndexs.Length - 1; i > 0; i--)
        {
            if (!MaskManager.StencilIndexs[i])
            {
                return i;
            }
        }
        return -1;
    }

    void OnDestroy()
    {
        if (_unusedIndex > -1)
        {
            MaskManager.StencilIndexs[_unusedIndex] = false;
        }
    }
}
