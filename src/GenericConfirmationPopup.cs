/*
 * Confirmation or notification dialog on the error layer with no close button or background close.
 * SetData chooses a one-button or two-button layout and stores the actions. Pressing accept or
 * cancel chooses which action runs after the popup closes. The generic overloads bind their
 * argument into parameterless actions.
 */
using System;
using UnityEngine;
using Calnorex.Commons.Popups;
using Calnorex.Commons.Utils.Unity;

public class GenericConfirmationPopup : GamePopup
{
    private Action onAccept;
    private Action onCancel;
    private Action onClose;

    public GenericConfirmationPopup()
    {
        LayerType = PopupLayerType.Error;
        BlockScreen = true;
        CloseOnBackgroundClick = false;
        CloseButtonEnabled = false;
    }

    protected override void Init()
    {
        base.Init();
        RefreshLocalization();
    }

    public void SetMessageId(string messageId)
    {
        SetReplaceValue("messageId", messageId);
        RefreshLocalization();
    }

    /// <summary>
    /// Wraps onClose so args is bound now and passed when the action runs.
    /// </summary>
    public void SetData<T>(ConfirmationLayout layout, Action<T> onClose, T args)
    {
        SetData(layout, () => onClose(args));
    }

    /// <summary>
    /// In the one-button layout, accept, cancel and a close without a button press all run the same
    /// onClose.
    /// </summary>
    public void SetData(ConfirmationLayout layout, Action onClose)
    {
        SetData(layout, onClose, onClose);
        this.onClose = onClose;
    }

    public void SetData<T>(ConfirmationLayout layout, Action<T> onAccept, Action<T> onCancel, T args)
    {
        SetData(layout, () => onAccept(args), () => onCancel(args));
    }

    /// <summary>
    /// This overload does not set onClose, so closing without a button press runs whatever onClose
    /// already holds, which may be nothing.
    /// </summary>
    public void SetData(ConfirmationLayout layout, Action onAccept, Action onCancel)
    {
        this.onAccept = onAccept;
        this.onCancel = onCancel;
        // btnClose and btNotification are shown only for OneButton, btConfirmation only for
        // TwoButtons; names not found are skipped.
        SetActive("btnClose", layout == ConfirmationLayout.OneButton);
        SetActive("btNotification", layout == ConfirmationLayout.OneButton);
        SetActive("btConfirmation", layout == ConfirmationLayout.TwoButtons);
    }

    private void SetActive(string name, bool value)
    {
        var obj = UnityUtils.GetGameObjectByName(gameObject, name);
        if (obj != null)
        {
            obj.SetActive(value);
        }
    }

    protected override void Updating()
    {
        base.Updating();
    }

    public virtual void AcceptPressed()
    {
        // Replacing onClose makes AfterClose run the chosen action once when the close completes.
        onClose = onAccept;
        Close();
    }

    public virtual void CancelPressed()
    {
        onClose = onCancel;
        Close();
    }

    protected override void AfterClose()
    {
        base.AfterClose();
        if(onClose != null)
        {
            onClose();
        }
    }
}
