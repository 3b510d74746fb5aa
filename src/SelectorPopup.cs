using System;
using System.Collections.Generic;
using UnityEngine;
using Calnorex.Commons.Unity;
using Calnorex.Commons.Utils.Unity;
using Calnorex.Game.UI.Parts.Cards;

/// <summary>
/// A popup to choose one of a list of items (units, spells): an icon a card in a grid, locked
/// ones in their own look. A tap on an icon shows its item; applying the item shown hands its
/// card to OnApply. The icons are made when the popup shows, from the popups' pool.
/// </summary>
public class SelectorPopup : FortressPopup
{
    private const string ICONS_POOL = "Popup";
    private const string ICON_PREFAB = "Popups/CharSelectorItem";
    private const string LOCKED_ICON_PREFAB = "Popups/CharSelectorItemLocked";

    public UIGrid ItemsGrid;
    public SelectorItemView ItemView;

    public Action<ICard> OnApply;
    public Action OnClose;
    public int InitialCardIndex;

    protected List<ICardStockable> models = new List<ICardStockable>();
    protected List<CharacterSelectorIcon> icons = new List<CharacterSelectorIcon>();

    public SelectorPopup()
    {
        BlockScreen = true;
        CardIndex = -1;
    }

    /// <summary>
    /// The index of the item shown; -1 for none.
    /// </summary>
    public int CardIndex { get; private set; }

    public void AddCardModel(ICardStockable model)
    {
        models.Add(model);
    }

    /// <summary>
    /// Drops the items and gives their icons back to the pool, so that the popup can be filled
    /// again.
    /// </summary>
    public void ClearModels()
    {
        models.Clear();
        foreach (CharacterSelectorIcon icon in icons)
        {
            if (icon != null)
            {
                icon.GetComponent<PooleablePrefab>().Release();
            }
        }
        icons.Clear();
        CardIndex = -1;
    }

    protected override void Removing()
    {
        ClearModels();
        base.Removing();
    }

    protected override void BeforeShow()
    {
        base.BeforeShow();
        CreateIcons();
        Select(InitialCardIndex);
    }

    /// <summary>
    /// Makes the icons of the items that have none yet.
    /// </summary>
    protected void CreateIcons()
    {
        for (int i = icons.Count; i < models.Count; i++)
        {
            ICardStockable model = models[i];
            StockableCardModel stockable = model as StockableCardModel;
            bool locked = stockable != null && stockable.Locked;
            GameObject iconObject = AssetsManager.GetPrefabInstance(ICONS_POOL, locked ? LOCKED_ICON_PREFAB : ICON_PREFAB);
            iconObject.name = model.Id;
            iconObject.SetActive(true);
            iconObject.transform.AttachToParent(ItemsGrid.transform);
            CharacterSelectorIcon icon = iconObject.GetComponent<CharacterSelectorIcon>();
            icon.SetModel(model);
            icon.OnClicked = HandleIconClicked;
            icons.Add(icon);
        }
        ItemsGrid.Reposition();
    }

    /// <summary>
    /// Shows the item at that index; none for an index out of the list.
    /// </summary>
    public void Select(int index)
    {
        if (index >= 0 && index < models.Count)
        {
            CardIndex = index;
            ShowItem(models[index]);
        }
        else
        {
            CardIndex = -1;
            ClearSelectedItem();
        }
    }

    protected virtual void ShowItem(ICardStockable model)
    {
        if (ItemView != null)
        {
            ItemView.SetModel(model);
        }
    }

    protected virtual void ClearSelectedItem()
    {
        if (ItemView != null)
        {
            ItemView.SetModel(null);
        }
    }

    /// <summary>
    /// Hands the card of the item shown to OnApply.
    /// </summary>
    public void Apply()
    {
        if (OnApply != null && CardIndex >= 0)
        {
            OnApply(models[CardIndex]);
        }
    }

    public override void Close()
    {
        if (OnClose != null)
        {
            OnClose();
        }
        base.Close();
    }

    private void HandleIconClicked(ICardStockable model)
    {
        Select(models.IndexOf(model));
    }
}
