using UnityEngine;

// Told when a tile of a SpriteContainVScroll2D comes into view or leaves it; true when it set the tile.
public interface IMapConnect
{
    bool hideToView(SpriteRenderer _prev, SpriteRenderer _tile, SpriteContainVScroll2D _owner, float _direction);
    bool viewToHide(SpriteRenderer _prev, SpriteRenderer _tile, SpriteContainVScroll2D _owner, float _direction);
}
