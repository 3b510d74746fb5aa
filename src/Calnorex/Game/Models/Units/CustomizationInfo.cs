/*
 * Holds a hero's gender together with skin and hair color definitions, and picks the shader color
 * variant that matches that gender.
 */
namespace Calnorex.Game.Models.Units {
	using System.Collections.Generic;
	using UnityEngine;
	
	using Calnorex.Commons.Settings;
	using Calnorex.Game.Facades.Heroes;
	using Calnorex.Game.Models.HeroCustomization;
	using Calnorex.Game.Settings.HeroCustomization;
	
	public class CustomizationInfo {
		/// <summary>
		/// Looks up both colors by id in the hero customization settings.
		/// </summary>
		public CustomizationInfo(HeroGender gender, int skinId, int hairId) {
			this.Gender = gender;

			var settings = SettingsModel.Instance.GetSettings<HeroCustomizationSettings>();

			this.SkinColor = settings.GetSkinColorById(skinId);
			this.HairColor = settings.GetHairColorById(hairId);
		}

		public CustomizationInfo(HeroGender gender, HeroCustomizationColorDefinition skinColor, HeroCustomizationColorDefinition hairColor) {
			this.Gender = gender;
			this.SkinColor = skinColor;
			this.HairColor = hairColor;
		}

		public HeroGender Gender { get; set; }
		
		public HeroCustomizationColorDefinition SkinColor { get; set; }
		public Color ShaderSkinColor { get {
			// Female picks the female variant; any other gender, including None, picks the male
			// one.
			return this.Gender == HeroGender.Female ? this.SkinColor.FemaleShaderColor : this.SkinColor.MaleShaderColor;
		} }

		public HeroCustomizationColorDefinition HairColor { get; set; }
		public Color ShaderHairColor { get {
			return this.Gender == HeroGender.Female ? this.HairColor.FemaleShaderColor : this.HairColor.MaleShaderColor;
		} }

		public static CustomizationInfo Empty() {
			return new CustomizationInfo(HeroGender.None, HeroCustomizationColorDefinition.Empty(), HeroCustomizationColorDefinition.Empty());
		}
		
		/// <summary>
		/// This does not override object.Equals, so collections and the == operator do not use it;
		/// a null argument throws.
		/// </summary>
		public bool Equals(CustomizationInfo customization) {
			return (Gender == customization.Gender) && (SkinColor == customization.SkinColor) && (HairColor == customization.HairColor);
		}
		
		/// <summary>
		/// Holds only a "gender" key, with the enum name as its value.
		/// </summary>
		public Dictionary<string, string> GetNameReplace() {
			var dic = new Dictionary<string, string>();
			dic.Add("gender", Gender.ToString());
			return dic;
		}

		/// <summary>
		/// A shallow copy: the new instance shares the same color definition objects.
		/// </summary>
		public CustomizationInfo Clone() {
			return new CustomizationInfo(this.Gender, this.SkinColor, this.HairColor);
		}

		public override string ToString() {
			return string.Format("{0} with {1} skin and {2} hair", Gender, SkinColor.Name, HairColor.Name);
		}
	}
}
