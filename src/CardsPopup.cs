/*
 * Popup that shows a set of cards through a CardLayout. Models are queued with AddCardModel, and
 * on the first BeforeShow each gets a view from the overridable CreateCardView, plus an optional
 * track bar. After showing, the layout jumps to InitialCardIndex and a card-open sound plays. A
 * card's apply press goes to OnApply, and its close press closes the whole popup.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Calnorex.Commons.Popups;
using Calnorex.Commons.Utils.Unity;

public class CardsPopup : GamePopup
{
	public GameObject trackBarPrefab;
	protected CardLayout cardsLayout;
	protected TrackBarView trackBar;
	/// <summary>
	/// Only models added before the first BeforeShow get views, because CreateCards builds them
	/// once.
	/// </summary>
	protected List<ICard> models = new List<ICard>();

	public Action<ICard> OnApply;
	public Action OnClose;
	/// <summary>
	/// Index the layout jumps to after showing and the track bar marks when it is created.
	/// </summary>
	public int InitialCardIndex;
	/// <summary>
	/// Keeps CreateCards from building a second set of card views when the popup is shown again.
	/// </summary>
	private bool cardsCreated;

	public CardsPopup()
	{
		Is3D = true;
		BlockScreen = true;
	}

	/// <summary>
	/// Whether the popup shows on the 3D layer rather than the 2D one.
	/// </summary>
	protected bool Is3D
	{
		get { return LayerType == PopupLayerType.UI_3D; }
		set { LayerType = value ? PopupLayerType.UI_3D : PopupLayerType.UI_2D; }
	}

	protected override bool CloseOnCameraInput
	{
		get { return true; }
	}

	public int CardIndex
	{
		get { return cardsLayout.CurrentCardIndex; }
	}

	protected override void Init()
	{
		base.Init();
		cardsLayout = gameObject.GetComponent<CardLayout>();
	}

	protected override void AfterShow()
	{
		base.AfterShow();

		// Moves to InitialCardIndex only after the base show, matching the mark the track bar was
		// given in CreateTrackBar.
		cardsLayout.MoveTo(InitialCardIndex, true);

		var soundEvent = Calnorex.Commons.Injection.Context.Instance.GetObject<Calnorex.Commons.Sounds.InterpretSoundEvent>("interpretSoundEvent");
		soundEvent.NotifyEvent("FX", "Card.Open");
	}

	protected override void Shown()
	{
		base.Shown();
		// The track bar exists only when trackBarPrefab is set; here it is synced to whichever
		// card the layout is on.
		if (trackBar != null)
		{
			trackBar.CheckButton(cardsLayout.CurrentCardIndex);
		}
	}

	public void AddCardModel(ICard cardModel)
	{
		models.Add(cardModel);
	}

	protected override void BeforeShow()
	{
		base.BeforeShow();
		CreateCards();
	}

	protected void CreateCards()
	{
		if (cardsCreated) return;

		cardsCreated = true;
		// Reads the layout again, so CreateCards does not rely on Init having set it.
		cardsLayout = gameObject.GetComponent<CardLayout>();

		foreach (var model in models)
		{
			this.CreateCardView(model);
		}

		CreateTrackBar();
	}

	protected virtual CardView CreateCardView(ICard model)
	{
        var tutorialUIInteractionController = Calnorex.Commons.Injection.Context.Instance.GetObject<TutorialUIInteractionController>("tutorialUIInteractionController");
        // Each card view is built from the model's ViewPrefab under the popup's transform.
        var card = cardsLayout.CreateCard<CardView>(model.ViewPrefab, transform);
		card.Card = model;

        var filter = card.gameObject.GetComponent<UIInteractionFilter>();
        if (filter != null)
        {
            // Appends the model Id to the filter's original id, so each card registers with the
            // tutorial controller under its own id. Building from InteractionIdOrig rather than
            // interactionId keeps suffixes from piling up.
            filter.interactionId = filter.InteractionIdOrig + model.Id;
            tutorialUIInteractionController.AddFilter(filter.interactionId, filter);
        }

		card.Refresh();
		// Card buttons report back here: apply forwards to OnApply, and close runs Close on the
		// whole popup.
		card.OnApply = HandleOnApply;
		card.OnClose = HandleClose;
		return card;
	}

	protected void CreateTrackBar()
	{
		if (trackBarPrefab != null)
		{
			var go = (GameObject)Instantiate(trackBarPrefab);
			trackBar = go.GetComponent<TrackBarView>();
			// One mark per model.
			trackBar.SetMarks(models.Count);
			trackBar.CheckButton(InitialCardIndex);
			trackBar.OnMarkSelected = OnMarkSelected;
			go.transform.AttachToParent(transform);
		}
	}

	private void OnMarkSelected(int index)
	{
		// Selecting a track bar mark moves the layout to that card.
		cardsLayout.MoveTo(index, false);
	}

	public override void Close()
	{
		// OnClose runs before the base close, for every path that reaches Close, including a
		// card's close button.
		if (OnClose != null)
			OnClose();

		base.Close();
	}

	private void HandleClose(ICard card)
	{
		Close();
	}

	private void HandleOnApply(ICard card)
	{
		if (OnApply != null)
			OnApply(card);
	}
}
