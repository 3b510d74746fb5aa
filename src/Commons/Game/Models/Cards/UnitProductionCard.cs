/*
 * Base card model for units. SetUnitDefinition builds a temporary Unit at the given level to read
 * its stats, and SetViewDefinition sets the name and portrait paths. GetLocReplaceObject turns the
 * stored values into text values for the card view. Subclasses call both setters from their Create
 * methods and extend the text values. Equipments must be set before SetUnitDefinition because the
 * Unit is built with them.
 */
using System.Collections.Generic;
using Calnorex.Game.Facades.Units;
using UnityEngine;
using Calnorex.Commons.Facades.Items;
using Calnorex.Commons.Models.Views.Definitions;
using Calnorex.Commons.Utils.Resolver;
using Calnorex.Game.Models.Units;
using Calnorex.Game.Models.Units.Definitions;

namespace Commons.Game.Models.Cards
{
	public class UnitProductionCard : ICard
	{
		public string skill1ElementIcon;
		public string skill2ElementIcon;

		protected const string CARD_ATTACK_NAME = "base";

		public UnitProductionCard()
		{
			this.Locked = false;
		}

		public virtual string ViewPrefab
		{
			get { return string.Empty; }
		}

        public int ItemCode { get; protected set; }

		public string Id
		{
			get
			{
				return UnitName;
			}
		}

		public string UnitCategory { get; protected set; }

		public int HP { get; protected set; }

		public int MinDamage { get; protected set; }

		public int MaxDamage { get; protected set; }

		public int DamageReduction { get; protected set; }

		public int MagicResistance { get; protected set; }

		public float CriticalChance { get; protected set; }

		public int UnitLevel { get; protected set; }

		public int UnitMaxLevel { get; protected set; }

		public string UnitName { get; protected set; }

		public List<ItemInfo> Costs { get; protected set; }

		public AttackType AttackType { get; protected set; }

        public UnitFacade.UnitType UnitType { get; protected set; }

		public string PortraitPrefab { get; protected set; }

		public string PortraitAnimator { get; protected set; }

		public bool Locked { get; protected set; }

        public bool HasLevel { get; protected set; }

		public string skill1 { get; protected set; }

		public string skill2 { get; protected set; }

        public List<Equipment> Equipments { get; protected set; }

		public int currentStock { get; protected set; }

		protected void SetUnitDefinition(int itemCode, UnitDefinition unitDefinition, UnitFacade.UnitType unitType, int unitLevel, int unitMaxLevel)
		{
			this.UnitType = unitType;
			this.SetUnitDefinition(itemCode, unitDefinition, unitLevel, unitMaxLevel);
		}

		protected void SetUnitDefinition(int itemCode, UnitDefinition unitDefinition, int unitLevel, int unitMaxLevel)
		{
            ItemCode = itemCode;
			UnitLevel = unitLevel;
			UnitMaxLevel = unitMaxLevel;
            

			// A null definition keeps only the code and levels; all stats stay at their defaults.
			if (unitDefinition == null)
				return;

			// Built with no team and empty customization only to read stats; it receives the
			// current Equipments, which are null unless set earlier.
			Unit unit = new Unit(unitDefinition, unitLevel, UnitTeam.None, Equipments, CustomizationInfo.Empty());
			
			AttackDefinition levelAttackDefinition = unit.BaseAttack.Definition;
			
			UnitCategory        = unit.CategoryMod.Name;
			HP                  = unit.MaxHp;
			MinDamage           = levelAttackDefinition.GetMinDamage();
			MaxDamage           = levelAttackDefinition.GetMaxDamage();
			DamageReduction     = unit.TotalDamageReduction;
			MagicResistance     = unit.TotalMagicResistance;
			CriticalChance      = levelAttackDefinition.CriticalChance;
			AttackType          = unit.AttackType;
		}

		public virtual Dictionary<string, object> GetLocReplaceObject()
		{
			// Subclasses add their keys to this dictionary, so they must not reuse these names.
			var replaceObjects = new Dictionary<string, object>();

			replaceObjects.Add("itemName", UnitName);
			replaceObjects.Add("level", UnitLevel);
			replaceObjects.Add("health", HP);
			// Absolute values joined by a dash, e.g. MinDamage -12 and MaxDamage 20 give "12-20".
			replaceObjects.Add("damage", Mathf.Abs(MinDamage) + "-" + Mathf.Abs(MaxDamage));
			replaceObjects.Add("damageReduction", DamageReduction);
			// A chance of 5.5 gives "5.5%", while 0 or below shows "-".
			replaceObjects.Add("critical", CriticalChance > 0f ? CriticalChance + "%" : "-");
			replaceObjects.Add("attackType", AttackType.ToString());
			replaceObjects.Add("unitCount", currentStock.ToString());

			return replaceObjects;
		}

		protected void SetViewDefinition(ViewDefinition viewDefinition, int unitLevel)
		{
			UnitName = viewDefinition.Name;
			// The type path and prefab are joined and passed through GetComposedData with the
			// level, e.g. level 3 supplies "3" under unitLevel.
			PortraitPrefab = GetComposedData(viewDefinition.Type.Path + viewDefinition.Prefab, unitLevel);
			// The animator path is the prefab path, the view name and the suffix Anim, so a name
			// Archer ends in ArcherAnim.
			PortraitAnimator = viewDefinition.GetPrefabPath() + viewDefinition.Name + "Anim" ;
		}

		protected string GetComposedData(string data, int unitLevel)
		{
			// Empty or null input yields a null path rather than reaching the resolver.
			if (string.IsNullOrEmpty (data))
				return null;
			string preNameResolver = data;
            string postNameResolver;
			Dictionary<string, string>  replaceMap_ = new Dictionary<string, string>();
			replaceMap_.Add("unitLevel", unitLevel.ToString());
            
			postNameResolver = NameResolver.Resolve(preNameResolver, replaceMap_);
            return postNameResolver;
		}
    }
}
