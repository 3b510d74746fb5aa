using UnityEngine;
using Calnorex.Commons.Events.Items;
using Calnorex.Commons.Facades.Results;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Sounds;
using Calnorex.Commons.Unity;
using Calnorex.Game.Items;

/// <summary>
/// A building still to be built: its upgrade builds it. While a lock keeps it from being built,
/// entering it tells the level it unlocks at; once nothing keeps it, a construction sign stands on
/// its sign anchor until the building starts.
/// </summary>
public class LockedBuildingController : BuildingController
{
    protected const string SIGN_ANCHOR = "signAnchor";

    protected BuildingUnlockPopup unlockPopup;
    private GameObject readyToUpgradeSign;

    /// <summary>
    /// True while a lock keeps the building from being built.
    /// </summary>
    public bool IsUpgradeLocked()
    {
        return Facade.CanInteract(Id, ItemActions.Upgrade) is LockedResult;
    }

    protected override void ItemConfigured()
    {
        base.ItemConfigured();
        if (IsUpgradeLocked())
        {
            // Another building's level up may open the lock.
            EventManager.AddHandler<TransformItemEventArgs>(HandleLevelUp);
        }
        else if (IsWaiting)
        {
            CreateReadyToUpgradeSign();
        }
    }

    protected override void OnEnter()
    {
        if (IsUpgradeLocked())
        {
            ShowLockedActionPopup();
        }
        else
        {
            OnUpgrade();
        }
    }

    protected override void StateUpgrading()
    {
        if (readyToUpgradeSign != null)
        {
            Destroy(readyToUpgradeSign);
            readyToUpgradeSign = null;
        }
        base.StateUpgrading();
    }

    protected void HandleLevelUp(object sender, TransformItemEventArgs evt)
    {
        if (!IsUpgradeLocked())
        {
            EventManager.RemoveHandler<TransformItemEventArgs>(HandleLevelUp);
            CreateReadyToUpgradeSign();
        }
    }

    protected void CreateReadyToUpgradeSign()
    {
        readyToUpgradeSign = Instantiate(AssetsManager.LoadPrefab<GameObject>("GamePrefabs/Buildings/ConstructionSign"));
        readyToUpgradeSign.transform.parent = viewController.GetAnchor(SIGN_ANCHOR);
        readyToUpgradeSign.transform.localPosition = Vector3.zero;
        // Parenting can change the scale kept in the asset.
        readyToUpgradeSign.transform.localScale = Vector3.one;
    }

    /// <summary>
    /// Tells the player the level the building unlocks at.
    /// </summary>
    protected void ShowLockedActionPopup()
    {
        unlockPopup = popupManager.Create<BuildingUnlockPopup>("BuildingUnlockPopup", null);
        unlockPopup.SetData(ItemName, Facade.GetLockLevel(Code, CurrentStateName, ItemActions.Upgrade));
        popupManager.Show(unlockPopup);
        Context.Instance.GetObject<InterpretSoundEvent>("interpretSoundEvent").NotifyEvent("Locked", "Building");
    }

    protected override void Removing()
    {
        if (EventManager != null)
        {
            EventManager.RemoveHandler<TransformItemEventArgs>(HandleLevelUp);
        }
        base.Removing();
    }
}
