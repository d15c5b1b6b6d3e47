/*
 * Sets the sprite's color once on Awake, using gammaSpaceColor under gamma color space or on
 * WebGL, otherwise linearSpaceColor, also in the editor.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ColorspaceSwticher : MonoBehaviour
{
    public Color linearSpaceColor;
    public Color gammaSpaceColor;

    private SpriteRenderer sprite;

    void Awake()
    {
        sprite = GetComponent<SpriteRenderer>();
        if (sprite == null)
            return;
        sprite.color = QualitySettings.activeColorSpace == ColorSpace.Gamma || Application.platform == RuntimePlatform.WebGLPlayer ? gammaSpaceColor : linearSpaceColor;
    }
}
