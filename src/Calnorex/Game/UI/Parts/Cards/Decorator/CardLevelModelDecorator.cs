/*
 * Presents a UnitCardModel as an ICardLevelModel by forwarding the level and rarity properties to
 * the wrapped model.
 */
using Calnorex.Commons.Actors;
using Calnorex.Game.Models.Capabilities.Rarities;
using Calnorex.Game.Models.Units;
using Calnorex.Game.Models.Units.Definitions;
using Calnorex.Game.Models.Users;
using Calnorex.Game.Settings;


namespace Calnorex.Game.UI.Parts.Cards.Decorator
{
  public class CardLevelModelDecorator : ICardLevelModel
  {
    private UnitCardModel model;

    public CardLevelModelDecorator(UnitCardModel model)
    {
      this.model = model;
    }

    /// <summary>
    /// Each getter reads the model on every access and caches nothing, so the values follow any
    /// change to the wrapped model.
    /// </summary>
    public int MaxLevel
    {
      get
      {
        return this.model.UnitMaxLevel;
      }
    }
    
    public int Level
    {
      get
      {
        return this.model.UnitLevel;
      }
    }

    public int ViewLevel
    {
      get
      {
        return this.model.UnitViewLevel;
      }
    }

    public RarityCategory RarityCategory
    {
      get
      {
        return this.model.RarityCategory;
      }
    }
  }
}
