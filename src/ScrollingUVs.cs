/*
 * Adds rate times frame time to an offset and applies it to one material's texture in each
 * LateUpdate.
 */
using UnityEngine;

/// <summary>
///  Scrolls the UVs of a target materials
/// </summary>
public class ScrollingUVs : MonoBehaviour
{
    public int materialIndex = 0;
    public Vector2 uvAnimationRate = new Vector2( 1.0f, 0.0f );
    public string textureName = "_MainTex";

    Vector2 uvOffset = Vector2.zero;

    void LateUpdate()
    {
        uvOffset += ( uvAnimationRate * Time.deltaTime );
        // The offset keeps advancing while the renderer is disabled, so scrolling resumes further
        // along.
        if( renderer.enabled )
        {
            renderer.materials[materialIndex].SetTextureOffset( textureName, uvOffset );
        }
    }
}
