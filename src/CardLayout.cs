/*
 * Horizontal carousel of CardView items taken from a CardsCache. Card i sits at distanceBetween·i
 * plus a shared cardsPosition offset, and selecting an index sets the offset to
 * -distanceBetween·index, either at once or through an ease-out tween lasting tweenDuration. With
 * more than one card and input enabled, each update checks card clicks first and falls back to
 * swipe detection, measured in inches from where the touch began. Every update then lays the cards
 * out, hides distant ones, pushes off-center cards back in z and gives focus to the current index.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Calnorex.Game.View.Cards;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Events;
using Calnorex.Commons.Utils.Unity;

public class CardLayout : UpdateableActor {

	private List<CardView> cards = new List<CardView>();
	private CardsCache cardsCache;
	/// <summary>
	/// Shared x offset of the whole strip; zero puts card 0 at local x 0.
	/// </summary>
	private Vector3 cardsPosition = Vector3.zero;
	private float tweenElapsed = 0;
	private Vector3 tweenStart = Vector3.zero;
	private Vector3 tweenEnd = Vector3.zero;
	private bool touching;
	/// <summary>
	/// Allows one swipe per touch; it resets only once every finger is lifted.
	/// </summary>
	private bool wasSwipe;
	private Vector2 startDragPos;
	private bool isTweening;

    public string cardsCacheId;
    /// <summary>
    /// Set at Init and on instant moves so the next layout pass marks every card panel dirty once,
    /// then cleared.
    /// </summary>
    private bool fixView;

    public float distanceBetween = 640;
	public float outOfFocusOffset = 100;
	public float outLimitRatio = 1.5f;
	public float tweenDuration = 0.5f;
	public float swipeMinForce = 0.5f;

    public WeakEvent<EventArgs> OnIndexChanged = new WeakEvent<EventArgs>();
	public bool inputEnabled = true;

	public override bool RequiresContext { get { return false; } }

	public List<CardView> Cards { get { return cards; } }

	public int CardsCount { get { return cards.Count; } }

	public int CurrentCardIndex { get; private set; }

    private CardsCache CardsCache
    {
        get
        {
            // Created lazily so CreateCard works even before Init runs.
            InitCardsCache();
            return cardsCache;
        }
    }

    public bool IsTweening { get { return isTweening; } }

    public T CreateCard<T>(string cardPrefab, Transform parent) where T : CardView
	{
		T result = CardsCache.GetCardView<T>(cardPrefab);
		// The card's parent transform, not the card itself, is what gets attached; the card stays
		// hidden until the layout pass shows it.
		UnityUtils.AttachToParent(result.transform.parent, parent);
		cards.Add(result);
		result.Hide();
		return result;
	}

    public IScreenTargetable GetCurrentCardCategoryFocus()
    {
        // Assumes the current card is a UnitInfoCardView; any other type throws
        // InvalidCastException.
        return ((UnitInfoCardView)cards[CurrentCardIndex]).CategoryFocus;
    }

    protected override void Init()
    {
        base.Init();
        cardsCacheId = !String.IsNullOrEmpty(cardsCacheId) ? cardsCacheId : "cardsCache";
        fixView = true;
        InitCardsCache();

    }

    private void InitCardsCache()
    {
        if (cardsCache == null)
        {
            cardsCache = new CardsCache();
        }
    }

    protected override void Updating()
	{
		base.Updating();
		// With no cards nothing happens; with one card there is no input or tween, but it is still
		// laid out.
		if (CardsCount == 0)
		{
			return;
		}
		if (CardsCount > 1)
		{
			if (inputEnabled)
			{
				if (!CaptureClick())
				{
					CaptureDrag();
				}
			}
			TryDoTween();
		}
		UpdateCardTransform();
	}

	private void TryDoTween()
	{
		if (!isTweening)
		{
			return;
		}
		tweenElapsed += Time.deltaTime;
		// Example: duration 0.5 and 0.25 s elapsed give t 0.5; the tween stops on the frame where
		// t reaches 1.
		float t = Mathf.Clamp01(tweenElapsed / tweenDuration);
		cardsPosition = Calnorex.Commons.Utils.View.Easing.Tween(tweenStart, tweenEnd, t, Calnorex.Commons.Utils.View.Easing.Vector3.EaseOutCirc);
		isTweening = t < 1;
	}
	public void MoveTo(string cardId, bool instant)
	{
		// An unknown id falls back to index 0.
		int index = 0;
		for (int i = 0; i < CardsCount; i++)
		{
			if (cards[i].Card.Id == cardId)
			{
				index = i;
				break;
			}
		}
		MoveTo(index, instant);
	}

	public void MoveTo(int position, bool instant)
	{
		// While a tween runs every move is ignored, instant ones included, and no event is
		// dispatched.
		if (isTweening)
		{
			return;
		}
		int oldIndex = CurrentCardIndex;
		CurrentCardIndex = Mathf.Clamp(position, 0, CardsCount - 1);
		// Example: with spacing 640, index 2 targets x -1280.
		tweenEnd = new Vector3(-distanceBetween * CurrentCardIndex, 0);
		if (instant)
		{
			cardsPosition = tweenEnd;
            fixView = true;
        }
        else
		{
			tweenStart = cardsPosition;
			tweenElapsed = 0;
			// No tween starts if the strip is already there, but the event is still dispatched.
			isTweening = tweenEnd != tweenStart;
		}
		if (OnIndexChanged != null)
		{
			OnIndexChanged.Dispatch(this, EventArgs.Empty);
		}
	}

	public void ResetDrag()
	{
		touching = false;
		wasSwipe = false;
		startDragPos = Vector2.zero;
	}

	private void CaptureDrag()
	{
		float totalDragDirX = 0;
		bool wasTouching = touching;
		InputFacade inputFacade = Context.Instance.GetObject<InputFacade>("inputFacade");
		touching = inputFacade.TotalFingersCount > 0;
		if (touching)
		{
			if (!wasSwipe)
			{
				Vector2 currentAverageFingersPosition = inputFacade.AverageTotalFingersPosition();
				if (wasTouching)
				{
					// Distance in inches: 100 px at 160 dpi is 0.625, which passes the 0.5
					// default; a leftward drag (negative) goes to the next card. 72 dpi is used
					// when the screen reports none.
					totalDragDirX = (currentAverageFingersPosition.x - startDragPos.x) / (Screen.dpi > 0 ? Screen.dpi : 72);
					if (Mathf.Abs(totalDragDirX) >= swipeMinForce)
					{
						MoveTo(CurrentCardIndex + (totalDragDirX < 0 ? 1 : -1), false);
						wasSwipe = true;
					}
				}
				else
				{
					startDragPos = currentAverageFingersPosition;
				}
			}
		}
		else
		{
			wasSwipe = false;
		}
	}

	private bool CaptureClick()
	{
		// If several cards report a click, the last one wins.
		int clickIndex = -1;
		for (int i = 0; i < CardsCount; i++)
		{
			CardView card = cards[i];
			if (card.TestClick())
			{
				clickIndex = i;
			}
		}
		if (clickIndex >= 0)
		{
			MoveTo(clickIndex, false);
			return true;
		}
		return false;
	}

	private void UpdateCardTransform()
	{
		for (int i = 0; i < CardsCount; i++)
		{
			CardView card = cards[i];
			if (card != null)
			{
				Vector3 finalCardPos = cardsPosition + new Vector3(distanceBetween * i, 0);
				// Example: spacing 640 and a card at x 320 give ratio 0.5, so z is 50 with the
				// default offset of 100; from 640 outward z stays 100.
				float focusRatio = Mathf.Clamp01(Mathf.Abs(finalCardPos.x / distanceBetween));
				finalCardPos.z = outOfFocusOffset * focusRatio;
				card.transform.localPosition = finalCardPos;
				// With defaults, cards beyond |x| 960 are hidden.
				if (Mathf.Abs(finalCardPos.x) > distanceBetween * outLimitRatio)
				{
					card.Hide();
				}
				else
				{
					card.Show();
					card.SetFocus(i == CurrentCardIndex);
				}
				
				if (fixView)
				{
					card.uiPanel.SetDirty();
				}
			}
		}
        fixView = false;
	}
	

	public void ClearCards()
	{
		// Checks the field, not the property, so no cache is created just to release.
		if (cardsCache != null)
		{
			cardsCache.ReleaseCardViewList(Cards);
		}
		// Unlike ReleaseCards, this also drops the list's references to the released views.
		cards = new List<CardView>();
	}

	public void ReleaseCards()
	{
		if (cardsCache != null)
		{
			cardsCache.ReleaseCardViewList(Cards);
		}
	}

	protected override void Removing()
	{
		base.Removing();
		ClearCards();
	}
}
