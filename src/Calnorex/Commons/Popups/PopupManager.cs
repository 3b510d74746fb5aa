/*
 * Keeps a queue of popups and shows at most one of them as Current at a time. It moves each
 * popup's transform between the layer panels of the LayerManager supplied by the camera
 * controller. Create instantiates a prefab from Path plus a name and parks it under the hidden 3D
 * panel. Show places the popup in the queue according to a PopupShowOption and then calls TryShow,
 * which promotes the head of the queue when nothing is current. A newly shown popup gets a layer
 * slot stored in slots plus loaded and closed handlers; HandleOnLoaded reveals the slot, and
 * HandleOnClosed releases it and promotes the next popup.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Calnorex.Commons.Unity;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Events;
using Calnorex.Commons.Utils.Unity;
using Calnorex.Commons.Events.Popups;
using System.Collections.ObjectModel;

namespace Calnorex.Commons.Popups{
	public abstract class PopupManager
	{
		/// <summary>
		/// Prefix that Create puts before the popup name to build the prefab path; for example a
		/// Path of "Popups/" and a name of "Shop" load "Popups/Shop".
		/// </summary>
		public abstract string Path { get; }
		
		/// <summary>
		/// Called by TryShow with the popup's slot transform when the popup has ShowLoadingEnable
		/// set, before Show is called on the popup.
		/// </summary>
		public abstract void ShowLoading (Transform root, Popup popup);
		
		/// <summary>
		/// Called from HandleOnLoaded for popups with ShowLoadingEnable. CloseAllPopups calls it in
		/// a loop until it returns false, so an implementation has to return false at some point.
		/// </summary>
		public abstract bool HideLoading (Popup popup);
		
		#region Private Fields
		/// <summary>
		/// Waiting popups in display order, where index 0 is the next one TryShow takes. TryShow
		/// removes a popup from this list when it becomes Current.
		/// </summary>
		protected List<Popup> popups;
		
		#endregion
		
		#region Constructor
		public PopupManager ()
		{
			// Start popups
			popups = new List<Popup> ();
		}
		
		
		#region Properties
		
		/// <summary>
		/// Receives the open and close popup events raised by HandleOnLoaded and HandleOnClosed.
		/// </summary>
		protected BasicEventManager BasicEventManager {get; set;}

		public ReadOnlyCollection<Popup> Popups{
			get{
				return popups.AsReadOnly();
			}
		}
		
		/// <summary>
		/// Null when no popup is active, which is the only case in which TryShow promotes the next
		/// queued popup.
		/// </summary>
		public Popup Current { get; private set; }

		/// <summary>
		/// Counts only the waiting popups, not Current.
		/// </summary>
		public int PopupsQueued {
			get {
				return popups.Count;
			}
		}

		public bool HasQueuedPopups {
			get {
				return PopupsQueued > 0;
			}
		}

		
		/// <summary>
		/// Looked up through CameraControllerProxy on every access rather than cached; the panel
		/// properties below return null when it is null.
		/// </summary>
		public LayerManager LayerManager{
			get {
				return CameraControllerProxy.Instance.GetLayerManager();
			}
		}
		
		public Transform DisabledPanel {
			get {
				return LayerManager != null ? LayerManager.DisabledPanel.transform : null;
			}
		}
		
		public Transform NotVisiblePanel {
			get {
				return LayerManager != null ? LayerManager.NotVisiblePanel.transform : null;
			}
		}

		public Transform NotVisible3DPanel
		{
			get
			{
				return LayerManager != null ? LayerManager.NotVisible3DPanel.transform : null;
			}
		}

		public Transform Popups3DPanel {
			get {
				return LayerManager != null ? LayerManager.popups3DPanel.transform : null;
			}
		}

		public Transform ErrorPanel {
			get {
				return LayerManager != null ? LayerManager.errorPanel.transform : null;
			}
		}

		public Transform PopupsPanel {
			get
			{
				return LayerManager != null ? LayerManager.popups3DPanel.transform : null;
			}
		}

		public bool IsShowingPopup{
			get{
				return Current != null;
			}
		}
		
		#endregion
		#endregion
		
		#region Public Methods
		
		public T Create<T>(string popupName, Dictionary<string, object> replaceObj = null) where T :Popup
		{
			GameObject newWindow = (GameObject) GameObject.Instantiate(AssetsManager.LoadPrefab<GameObject>(Path + popupName));
			
			// Get the window and attach it as last item in our windows gameobject
			Popup window = newWindow.GetComponent<Popup> ();
			window.PopUpName = popupName;

			if (replaceObj != null) {
				window.SetReplaceObj (replaceObj);
			}

			// New popups start under the hidden 3D panel; TryShow later moves them into a layer
			// slot.
			newWindow.transform.AttachToParent(NotVisible3DPanel);
			
			// The cast throws InvalidCastException if the prefab's Popup component is not a T.
			return (T) window;
		}

		public void Show (Popup popup)
		{
			// Defaults to queuing behind any popups already waiting.
			Show (popup, PopupShowOption.Queued);
		}

		/// <summary>
		/// Queued popups appear only after Current and earlier entries are done. OnTop and Over put
		/// the popup at the head and displace Current, so TryShow promotes it at once. An option
		/// that no case matches adds nothing to the queue.
		/// </summary>
		public void Show (Popup popup, PopupShowOption showOption)
		{
			// Verify new window position
			switch (showOption) {
				case PopupShowOption.Queued:
					ShowQueued (popup);
					break;
				case PopupShowOption.OnTop:
					ShowOnTop (popup);
					break;
				case PopupShowOption.Over:
					ShowOver (popup);
					break;
			}

			// Show it if possible
			TryShow ();
		}
		
		#endregion
		
		#region Private Methods

		private void ShowQueued(Popup popup)
		{
			popups.Add(popup);
		}

		/// <summary>
		/// Layer slot that LayerManager.PushSlot gave each displayed popup. HidePopup and ShowPopup
		/// move the slot's transform, and entries are removed when the popup closes or
		/// CloseAllPopups discards it.
		/// </summary>
		private Dictionary<Popup, LayerManager.LayerSlot> slots = new Dictionary<Popup, LayerManager.LayerSlot>();

		/// <summary>
		/// Throws KeyNotFoundException if the popup never received a slot from TryShow.
		/// </summary>
		private void HidePopup(Popup popup)
		{
			var slot = slots[popup];
			slot.Transform.AttachToParent(NotVisible3DPanel);
		}

		private Transform GetPopupLayer(Popup popup)
		{
			// Error-type popups go to the error panel; every other layer type goes to the 3D
			// popups panel.
			return popup.LayerType == PopupLayerType.Error ? ErrorPanel : Popups3DPanel;
		}

		private UIPanel GetPopupLayerPanel(Popup popup)
		{
			var layer = GetPopupLayer(popup);
			return layer.GetComponent<UIPanel>();
		}

		private void ShowPopup(Popup popup)
		{
			var slot = slots[popup];
			slot.Transform.AttachToParent(GetPopupLayer(popup));
		}

		/// <summary>
		/// The displaced Current is backgrounded, its slot is moved to the hidden panel, and it is
		/// put at index 0. The new popup is then inserted ahead of it, giving the order [new, old,
		/// ...], so the old popup returns when the new one closes.
		/// </summary>
		private void ShowOnTop (Popup popup)
		{
			if (Current != null) {
				Current.BringToBackground();
				HidePopup(Current);
				popups.Insert (0, Current);
				Current = null;
			}
			
			popups.Insert (0, popup);
		}
		
		/// <summary>
		/// Same reordering as ShowOnTop, but the displaced popup's slot is not moved to the hidden
		/// panel and stays in its layer.
		/// </summary>
		private void ShowOver (Popup popup)
		{
			if (Current != null) {
				Current.BringToBackground();
				popups.Insert (0, Current);
				Current = null;
			}
			
			popups.Insert (0, popup);
		}
		
		/// <summary>
		/// Does nothing while a popup is current. A backgrounded popup already has a slot, so it is
		/// only reattached and brought forward. A fresh popup gets a slot, the manager's handlers
		/// and, if enabled, the loading indicator, and then starts its state machine with Show.
		/// </summary>
		private void TryShow ()
		{
			if (Current == null && popups.Count > 0) {
				Current = popups [0];
				popups.RemoveAt (0);

				if (Current.IsOnBackground)
				{
					ShowPopup(Current);
					Current.BringToForeground();
				}
				else
				{
					// The slot has to be stored before ShowLoading and before any loaded or closed
					// event, because those read slots[Current].
					slots[Current] = LayerManager.PushSlot(GetPopupLayerPanel(Current), Current.transform);
					Current.OnClosedEvent.AddHandler (HandleOnClosed);
					Current.OnLoadedEvent.AddHandler (HandleOnLoaded);

					if (Current.ShowLoadingEnable) {
						ShowLoading (slots[Current].Transform, Current);
					}
					
					Current.Show();
				}
			}
		}

		protected virtual void PushBlocker()
		{
			
		}
		
		/// <summary>
		/// Has no behaviour here. HandleOnClosed calls it once per close, and CloseAllPopups calls
		/// it until it returns false.
		/// </summary>
		protected virtual bool PopBlocker()
		{
			return false;
		}

		/// <summary>
		/// Removes itself first, so it runs once per popup. It hides the loading indicator, then
		/// reveals the slot pushed in TryShow, then announces the popup.
		/// </summary>
		private void HandleOnLoaded(object sender, EventArgs e)
		{
			var popup = sender as Popup;
			
			popup.OnLoadedEvent.RemoveHandler (HandleOnLoaded);

			if (popup.ShowLoadingEnable) {
				HideLoading (popup);
			}
			slots[popup].Show();

			NGUITools.MarkParentAsChanged(popup.gameObject);
			
			BasicEventManager.Dispatch (this, new OpenPopupEventArgs(Current));
		}
		
		/// <summary>
		/// Handles a close whether the popup was Current or still queued. Closing the current popup
		/// promotes the next one before ClosePopupEventArgs is dispatched, and the slot is popped
		/// only after the popup is destroyed or parked under NotVisiblePanel.
		/// </summary>
		private void HandleOnClosed (object sender, EventArgs e)
		{
			Popup popup = sender as Popup;

			slots.Remove(popup);
			
			popup.OnClosedEvent.RemoveHandler (HandleOnClosed);
			
			if (popup == Current) {
				Current = null;
				TryShow ();
			} else {
				popups.Remove (popup);
			}

			BasicEventManager.Dispatch (this, new ClosePopupEventArgs(popup));
			
			var layerPanel = GetPopupLayerPanel(popup);
			// Looked up before the popup's transform is destroyed or reparented below.
			var layerSlot = LayerManager.GetParentSlot(layerPanel, popup.transform);
			
			if (!popup.DontDestroyOnClose) {
				GameObject.Destroy (popup.gameObject);
			} else {
				popup.transform.AttachToParent(NotVisiblePanel);
			}

			LayerManager.PopSlot(layerPanel, layerSlot);
			
			PopBlocker();
		}

		/// <summary>
		/// Has no effect when nothing is current. Otherwise the close runs through the popup's
		/// state machine and reaches HandleOnClosed when it finishes.
		/// </summary>
		public void TryCloseCurrentPopup() 
		{
			if (Current != null)
				Current.Close();
		}

		/// <summary>
		/// Clears the panels first, then the queued popups. Queued popups with a slot lose the
		/// manager's handlers, are aborted and destroyed, and free their slot. Current is only
		/// asked to close, so its cleanup still arrives through HandleOnClosed.
		/// </summary>
		public void CloseAllPopups()
		{
			CloseAllPopups(NotVisiblePanel);
			CloseAllPopups(ErrorPanel);
			
			foreach (var popup in popups)
			{
				LayerManager.LayerSlot slot;
				bool hasSlot = slots.TryGetValue(popup, out slot);
				if (hasSlot)
				{
					popup.OnClosedEvent.RemoveHandler (HandleOnClosed);
					popup.OnLoadedEvent.RemoveHandler (HandleOnLoaded);
					slots.Remove(popup);
				}

				popup.Abort();
				GameObject.Destroy (popup.gameObject);

				if (hasSlot)
					LayerManager.PopSlot(GetPopupLayerPanel(popup), slot);
			}

			popups.Clear();

			if (Current != null)
			{
				Current.Close();
			}

			while (HideLoading(Current)){}

			while (PopBlocker()){}
		}

		/// <summary>
		/// Aborts every Popup found directly under the panel and destroys every child, popup or
		/// not; a null panel is skipped.
		/// </summary>
		protected void CloseAllPopups(Transform panel)
		{
			if (panel != null)
			{
				foreach (Transform child in panel)
				{
					var popupComponent = child.GetComponent<Popup>();
					if(popupComponent != null)
						popupComponent.Abort();

					GameObject.Destroy (child.gameObject);
				}
			}
		}

		/// <summary>
		/// Matches the event-handler signature and discards all popups through CloseAllPopups.
		/// </summary>
		public void OnApplicationReloaded (object sender, EventArgs args)
		{
			CloseAllPopups();
		}

		#endregion
	}
}
