using UnityEngine;

// A list of p_MaxLine rows shown through a pool of reusable slots laid out by a UIGrid.
public class EntityScroll : Entity
{
    [SerializeField]
    protected UIGrid vUIGrid = null;
    [SerializeField]
    protected UIScrollView vUIScroll = null;

    private sg.Vector<EntityScrollSlot> vSlots = new sg.Vector<EntityScrollSlot>();
    private sg.Vector<EntityScrollSlot> vShownSlots = new sg.Vector<EntityScrollSlot>();
    private int vMaxLine = 0;
    private bool vIsLoaded = false;

    ////////////////////////////////////////////////////////////////////////////////////////////////////
    // 선언 부분.

    //-------------------------------------------------------------------
    public override void enterLayer()
    {
        base.enterLayer();

        if (vIsLoaded == false)
        {
            onLoadEmptyItem();
            vIsLoaded = true;
        }
        onReset();
    }

    //-------------------------------------------------------------------
    public override void outLayer()
    {
        hideItems();
        base.outLayer();
    }

    ////////////////////////////////////////////////////////////////////////////////////////////////////
    // 처리 부분.

    //-------------------------------------------------------------------
    // the number of rows; once the slots are made, the shown rows follow
    protected int p_MaxLine
    {
        get { return vMaxLine; }
        set
        {
            vMaxLine = value;
            if (vIsLoaded)
            {
                showItems();
            }
        }
    }

    //-------------------------------------------------------------------
    // lays the rows out again from the first
    public virtual void onReset()
    {
        showItems();
        onResetFinish();
    }

    //-------------------------------------------------------------------
    public virtual void onResetFinish()
    {
    }

    //-------------------------------------------------------------------
    // fills the shown slots again
    public void onReload()
    {
        for (int i = 0; i < vShownSlots.count; ++i)
        {
            enterItem(i, vShownSlots.get(i));
        }
    }

    //-------------------------------------------------------------------
    // creates the slot pool
    protected virtual void onLoadEmptyItem()
    {
        vSlots.allRemove();
    }

    //-------------------------------------------------------------------
    protected void pushItem(EntityScrollSlot _item)
    {
        if (_item == null)
        {
            return;
        }
        // the scroll keeps its slots: they do not enter the layer by themselves
        _item.useLayer = false;
        _item.transform.SetParent(vUIGrid.transform, false);
        _item.gameObject.SetActive(false);
        vSlots.push(_item);
    }

    //-------------------------------------------------------------------
    // row _index is shown in the slot
    protected virtual void enterItem(int _index, EntityScrollSlot _item)
    {
    }

    //-------------------------------------------------------------------
    // row _index leaves the slot
    protected virtual void outItem(int _index, EntityScrollSlot _item)
    {
        _item.gameObject.SetActive(false);
    }

    ////////////////////////////////////////////////////////////////////////////////////////////////////

    //-------------------------------------------------------------------
    private void showItems()
    {
        hideItems();
        int kCount = System.Math.Min(vMaxLine, vSlots.count);
        for (int i = 0; i < kCount; ++i)
        {
            EntityScrollSlot kSlot = vSlots.get(i);
            kSlot.gameObject.SetActive(true);
            vShownSlots.push(kSlot);
            enterItem(i, kSlot);
        }
        vUIGrid.Reposition();
    }

    //-------------------------------------------------------------------
    private void hideItems()
    {
        for (int i = 0; i < vShownSlots.count; ++i)
        {
            outItem(i, vShownSlots.get(i));
        }
        vShownSlots.allRemove();
    }
}
