/*
 * Scrolls the shared material's main and bump textures along U at 0.1 per second, wrapped into
 * 0..1.
 */
using UnityEngine;

public class FliessbandUV : MonoBehaviour
{

    public void Update()
    {
        Vector2 offset = new Vector2(Mathf.Repeat(-Time.timeSinceLevelLoad * 0.1f, 1), 0);

        renderer.sharedMaterial.SetTextureOffset("_MainTex", offset);
        renderer.sharedMaterial.SetTextureOffset("_BumpMap", offset);
    }

}
