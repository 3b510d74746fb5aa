/*
 * Shows one summon ball offer: SetData fills the slot's text placeholders, retextures the 3D ball
 * by rarity and toggles between locked and buyable, and OnBuyPressed reports the ball's code to
 * OnBuy.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Calnorex.Commons.Utils.Randoms;
using Calnorex.Commons.Utils.Unity;
using Calnorex.Game.Models.Capabilities.Rarities;

public class SummonBallSlotView : Actor {

		public GameObject LockedGO;
		public GameObject BtnGO;
		public Action<int> OnBuy;
		public GameObject SummonBall;
		private RarityCategory rarity;
		private int summonBallCode;
		private Dictionary<string, object> replaceObj;

		public SummonBallSlotView() {
		}

		protected override void Init() {
				base.Init();
		}

		public void SetData(SummonBallInfo summonBall) {
				rarity = summonBall.Rarity;
				replaceObj = new Dictionary<string, object>();
				replaceObj.Add("rarityType", summonBall.Rarity.Name);
				replaceObj.Add("name", summonBall.Name);
				replaceObj.Add("cost", summonBall.Cost.quantity);
				replaceObj.Add("Amount", summonBall.RequieredTerritories);
				this.GetComponent<LocaleFiller>().Refresh(replaceObj);
				summonBallCode = summonBall.Code;
				UnityUtils.ChangeShaderVersionRecursively(SummonBall, " Ambient");
				// Textures load from "Textures/SummonBalls/" plus the rarity name with a ".jpg"
				// suffix, so each rarity needs a matching texture.
				UnityUtils.ChangeMaterialTextureRecursively(SummonBall, @"Textures/SummonBalls/" + rarity.Name, ".jpg");
				// A random start offset of 0 to 3 seconds keeps the slots from playing their idle
				// loop in step.
				float delay = RandomUtils.Default.Range(0f, 3f);
				SummonBall.GetComponent<Animator>().PlayInFixedTime("sphereUI_Idle", 0, delay);
				LockedGO.SetActive(summonBall.Locked);
				BtnGO.SetActive(!summonBall.Locked);
		}

		public void OnBuyPressed() {
				OnBuy(summonBallCode);
		}
}
