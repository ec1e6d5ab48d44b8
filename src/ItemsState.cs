/*
 * Shop state that pages through every item from ItemsDataBase, showing the stock count and
 * localized description of the item at currentShowingIndex. onInitialized loads the array once and
 * then calls end. begin resets to the first item and checks the item toggle. Next and previous
 * moves are clamped to the array bounds. update rewrites the stock label every frame, and a
 * successful purchase adds one to the shown item's stock. Equipping and upgrading do nothing in
 * this state.
 */
using UnityEngine;

public class ItemsState : AbstractItemState
{
    protected ItemModel[] items;

    public ItemsState()
    {
    }

    public override int ItemsLength
    {
        get { return items.Length; }
    }

    public override void onInitialized()
    {
        base.onInitialized();
        items = ItemsDataBase.Instance.GetAllItems();
        end();
    }

    public override void begin()
    {
        currentShowingIndex = 0;
        base.begin();        
        RefreshArrowButtons(items.Length);
        _context.itemToggle.value = true;
    }

    public override void reason()
    {
    }

    public override void update(float deltaTime)
    {
        _context.ItemStock.text = items[currentShowingIndex].ItemsStock.ToString();
    }

    public override void ShowNextItem()
    {
        // Clamped rather than wrapped: with five items, pressing next at index 4 gives Clamp(5, 0,
        // 4) = 4, so the view stays on the last item.
        int index = Mathf.Clamp(currentShowingIndex + 1, 0, items.Length - 1);
        ShowItem(index);
    }

    public override void ShowPreviousItem()
    {
        int index = Mathf.Clamp(currentShowingIndex - 1, 0, items.Length - 1);
        ShowItem(index);
    }

    protected override void ShowItemInfos()
    {
        base.ShowItemInfos();
        _context.ItemStockTweenAlpha.Play(true);
        _context.ItemDescriptionTween.Play(true);
        ItemModel model = items[currentShowingIndex];
        _context.ItemDescription.text = Localization.Get(model.Description);
        _context.ChangePurchaseButtons(false,false);
        _context.itemModelCameraController.RefreshLock(0,0,false);
        _context.ItemStock.text = model.ItemsStock.ToString();
    }

    protected override void HideItemInfos()
    {
        _context.ItemDescriptionTween.Play(false);
        _context.ItemStockTweenAlpha.Play(false);
    }

    public override BaseItemModel CurrentShowingItem
    {
        get { return items[currentShowingIndex]; }
    }

    public override void EquipCurrent()
    {
    }

    public override void PurchaseUpgrade()
    {
    }

    protected override void ShowItem(int index)
    {
        base.ShowItem(index);
        RefreshArrowButtons(items.Length);
    }

    protected override void OnPurchaseSuccess()
    {
        // Only the count is raised here; update copies the new value to the stock label on the
        // next frame.
        items[currentShowingIndex].ItemsStock += 1;
    }
}
