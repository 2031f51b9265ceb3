/*
 * Scales and offsets the shared texture to span start to end, and hides the renderer when that
 * span is near zero.
 */
using UnityEngine;

[ExecuteInEditMode]
public class UVScrollArea : MonoBehaviour
{
    public float start;
    public float end;
    public float xTiling;

    float sizeOfOnePixel
    {
        get { 
            return 1.0f / (renderer.sharedMaterial.mainTexture.width);
        }
    }

    void Update()
    {
        var areaSize = end - start;
        if (Mathf.Abs(areaSize) <= 0.0001f)
        {
            renderer.enabled = false;
            return;
        }else
        if(!renderer.enabled)
        {            
            renderer.enabled = true;
        }

        // Example: with a 100-pixel-wide texture, start 0.2 and end 0.7, xTiling is (1 - 0.02) /
        // 0.5 = 1.96 and the offset is -0.392 - 0.01 = -0.402.
        xTiling = (1.0f - sizeOfOnePixel*2.0f) / areaSize;
        renderer.sharedMaterial.mainTextureScale = new Vector2(xTiling, 1.0f);
        renderer.sharedMaterial.mainTextureOffset = new Vector2(-start * xTiling - sizeOfOnePixel, 0f);
    }
}
