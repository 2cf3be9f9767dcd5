using UnityEngine;

// A box around an entity: its center is local to the object, its size in world units.
public class BasicCollider : MonoBehaviour
{
    protected Bounds vCollider2D = new Bounds(Vector3.zero, Vector3.one);

    //-------------------------------------------------------------------
    public virtual Bounds boxCollider
    {
        get { return vCollider2D; }
    }

    //-------------------------------------------------------------------
    public void setCollider(Vector2 _center, Vector2 _size)
    {
        vCollider2D = new Bounds(_center, _size);
        addBoxCollider();
    }

    //-------------------------------------------------------------------
    // the world corners: bottom left, top left, top right, bottom right
    public Vector3[] worldConner
    {
        get
        {
            Bounds kBox = boxCollider;
            return sFunction.getBoundConner(new Bounds(transform.position + kBox.center, kBox.size));
        }
    }

    //-------------------------------------------------------------------
    // puts the box on the object's BoxCollider2D
    protected void addBoxCollider()
    {
        BoxCollider2D kBox = GetComponent<BoxCollider2D>();
        if (null == kBox)
        {
            kBox = gameObject.AddComponent<BoxCollider2D>();
        }
        kBox.offset = vCollider2D.center;
        kBox.size = vCollider2D.size;
    }
}
