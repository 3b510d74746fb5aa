/*
 * Lists summon ball offers with a countdown: SetupData creates one slot per ball, unlocked before
 * locked, and starts the timer; Updating then redraws the remaining time each frame and closes the
 * popup when it runs out. Buying in any slot forwards the ball code to OnBuy and closes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Locale;
using Calnorex.Commons.Utils;
using Calnorex.Commons.Utils.Unity;
using Calnorex.Game.HUD;
using Calnorex.Game.View.Skin;
using Calnorex.Commons.Popups;

public class SummonBallsPopup : GamePopup, IHUDCurrencyDisplayer {

		public Action<int> OnBuy;

		public GameObject SummonBallSlotPrefab;
		public UIGrid SlotsGrid;
		private float timer = 0;
		private I18n i18n;
		public LocaleFiller localeFiller;
		private IEnumerable<SummonBallInfo> ballsInfo;

		public SummonBallsPopup() {
				this.HelpButtonEnabled = true;
				this.HelpId = "SummonBalls";
				this.LayerType = PopupLayerType.UI_2D;
				this.BlockScreen = true;
				this.CloseButtonEnabled = true;
				this.CloseOnBackgroundClick = false;
		}

		/// <summary>
		/// TextFiller and ReplaceObjs expose this popup's locale filler and replacement values to
		/// callers.
		/// </summary>
		public LocaleFiller TextFiller {
				get {
						return localeFiller;
				}
		}

		public Dictionary<string, object> ReplaceObjs {
				get {
						return replaceObjs;
				}
		}

		protected override void Init() {
				base.Init();
		}

		protected override void Updating() {
				base.Updating();
				// Nothing happens until SetupData has stored the balls, so the countdown cannot
				// close a popup that has no slots yet.
				if (this.ballsInfo != null) {
						if (this.timer > 0) {
								// The time is shown before the frame's delta is subtracted, and a
								// remainingTime of zero or less closes on the first frame after
								// SetupData.
								replaceObjs["remainingTime"] = DateTimeHelper.Format(this.timer, i18n);
								localeFiller.Refresh(replaceObjs);
								this.timer -= UnityEngine.Time.deltaTime;
						} else {
								this.Close();
						}
				}

		}

		public void SetupData(IEnumerable<SummonBallInfo> balls, float remainingTime) {
				List<SummonBallInfo> unlockedBalls = new List<SummonBallInfo>();
				List<SummonBallInfo> lockedBalls = new List<SummonBallInfo>();
				foreach (SummonBallInfo ball in balls) {
						if (ball.Locked) {
								lockedBalls.Add(ball);
						} else {
								unlockedBalls.Add(ball);
						}
				}
				// Slots keep the input order within each group; e.g. balls A (locked), B, C give
				// slots B, C, A.
				foreach (SummonBallInfo ball in unlockedBalls) {
						CreateSummonBallSlot(ball);
				}
				foreach (SummonBallInfo ball in lockedBalls) {
						CreateSummonBallSlot(ball);
				}
				SlotsGrid.repositionNow = true;
				this.timer = remainingTime;
				this.ballsInfo = balls;
				// Fetched here, not in Init, which is enough because Updating only formats the
				// time after SetupData.
				this.i18n = Context.Instance.GetObject<I18n>(ObjectsIDS.i18n);
		}

		private void CreateSummonBallSlot(SummonBallInfo summonBall) {
				GameObject go = GameObject.Instantiate(SummonBallSlotPrefab) as GameObject;
				SummonBallSlotView summonBallSlotView = go.GetComponent<SummonBallSlotView>();
				summonBallSlotView.OnBuy = HandleOnBuy;
				summonBallSlotView.SetData(summonBall);
				UnityUtils.AttachToParent(go.transform, SlotsGrid.transform);
		}

		private void HandleOnBuy(int summonBallCode) {
				this.OnBuy(summonBallCode);
				Close();
		}

		public override void Close() {
				base.Close();
		}
}
