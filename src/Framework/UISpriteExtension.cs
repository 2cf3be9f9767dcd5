using UnityEngine;

// Sprite brightness through the sprite's shader intensity.
public static class UISpriteExtension
{
    //-------------------------------------------------------------------
    // turns the brightness on (normal, 1) or off (0)
    public static void Bright(this UISprite _sprite, bool _isOn)
    {
        Bright(_sprite, _isOn ? 1.0f : 0.0f);
    }

    //-------------------------------------------------------------------
    public static void Bright(this UISprite _sprite, float _value)
    {
        _sprite.material.SetFloat("_Intensity", _value);
    }
}
