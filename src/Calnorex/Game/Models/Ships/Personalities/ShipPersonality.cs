/*
 * Builds a ship's fuzzy vocabulary on the given FuzzyModule. It creates eight input variables and
 * gives each one its named sets: three trapezoidal sets for each range-valued input and two
 * singleton sets for each fire flag. Selectors then write rules against these set properties and
 * fuzzify values by the same variable names, so a name passed to CreateVar must match the string
 * later given to Fuzzify (for example "SideFire").
 */
using Calnorex.Commons.Fuzzy;

namespace Calnorex.Game.Models.Ships.Personalities
{
    public class ShipPersonality
    {
        public ShipPersonality(FuzzyModule fm)
        {

            // Every variable is created before any set is added to it, and all of them belong to
            // the module passed in.
            this.DistanceToOpponent = fm.CreateVar("DistanceToOpponent");
            this.OpponentHP = fm.CreateVar("OpponentHP");
            this.SelfHP = fm.CreateVar("SelfHP");
            this.SideFire = fm.CreateVar("SideFire");
            this.SpecialFire = fm.CreateVar("SpecialFire");
            this.LastTimeHitOpponent = fm.CreateVar("LastTimeHitOpponent");
            this.OpponentSideInSight = fm.CreateVar("OpponentSideInSight");
            this.OpponentSpecialInSight = fm.CreateVar("OpponentSpecialInSight");

            //DistanceToOpponent
            DistanceToOpponent_Close = DistanceToOpponent.AddTrapezoidalSet("DistanceToOpponent_Close", 0, 0, 18, 20);
            DistanceToOpponent_Medium = DistanceToOpponent.AddTrapezoidalSet("DistanceToOpponent_Medium", 18, 20, 42, 46);
            // Ending at float.MaxValue leaves Far open-ended, so any large distance still falls in
            // it.
            DistanceToOpponent_Far = DistanceToOpponent.AddTrapezoidalSet("DistanceToOpponent_Far", 46, 50, float.MaxValue, float.MaxValue);            

             //OpponentSideInSight
            OpponentSideInSight_Close = OpponentSideInSight.AddTrapezoidalSet("OpponentSideInSight_Close", 0, 0, 18, 20);
            OpponentSideInSight_Medium = OpponentSideInSight.AddTrapezoidalSet("OpponentSideInSight_Medium", 18, 20, 42, 46);
            OpponentSideInSight_Far = OpponentSideInSight.AddTrapezoidalSet("OpponentSideInSight_Far", 46, 50, float.MaxValue, float.MaxValue);   
         
            //LastTimeHitOpponent
            LastTimeHitOpponent_Soon = LastTimeHitOpponent.AddTrapezoidalSet("LastTimeHitOpponent_Soon", 0, 1, 3, 5);
            LastTimeHitOpponent_Distant = LastTimeHitOpponent.AddTrapezoidalSet("LastTimeHitOpponent_Distant", 2, 6, 10, 12);
            LastTimeHitOpponent_Late = LastTimeHitOpponent.AddTrapezoidalSet("LastTimeHitOpponent_Late", 9, 14, float.MaxValue, float.MaxValue);


            //OpponentSpecialInSight
            OpponentSpecialInSight_Close = OpponentSpecialInSight.AddTrapezoidalSet("OpponentSpecialInSight_Close", 0, 0, 18, 20);
            OpponentSpecialInSight_Medium = OpponentSpecialInSight.AddTrapezoidalSet("OpponentSpecialInSight_Medium", 18, 20, 42, 46);
            OpponentSpecialInSight_Far = OpponentSpecialInSight.AddTrapezoidalSet("OpponentSpecialInSight_Far", 46, 50, float.MaxValue, float.MaxValue);   


            //OpponentHP
            OpponentHP_Low = OpponentHP.AddTrapezoidalSet("OpponentHP_Low", 0, 0, 5, 8); 
            OpponentHP_Medium = OpponentHP.AddTrapezoidalSet("OpponentHP_Medium", 7, 10, 16, 18); 
            OpponentHP_High = OpponentHP.AddTrapezoidalSet("OpponentHP_High", 17, 20, float.MaxValue, float.MaxValue);   

            //SelfHP
            SelfHP_Low = SelfHP.AddTrapezoidalSet("SelfHP_Low", 0, 0, 5, 8);
            SelfHP_Medium = SelfHP.AddTrapezoidalSet("SelfHP_Medium", 7, 10, 16, 18);
            SelfHP_High = SelfHP.AddTrapezoidalSet("SelfHP_High", 17, 20, float.MaxValue, float.MaxValue);

           

            // Singleton sets at 1 and 0 match the 1 or 0 that PursuitBehaviourSelector fuzzifies
            // from the bool fire flags, so each flag activates exactly one of its two sets.
            SideFire_Yes = SideFire.AddSingletonSet("SideFire_Yes", 1);
            SideFire_No = SideFire.AddSingletonSet("SideFire_No", 0);

            SpecialFire_Yes = SpecialFire.AddSingletonSet("SpecialFire_Yes", 1);
            SpecialFire_No = SpecialFire.AddSingletonSet("SpecialFire_No", 0);


        }

      
    
        /// <summary>
        /// All of these are assigned only in the constructor; rules reference the set properties,
        /// and fuzzification uses the variables' string names.
        /// </summary>
        public FuzzyVar DistanceToOpponent { get; private set; }
        public FuzzyVar SelfHP { get; private set; }
        public FuzzyVar OpponentHP { get; private set; }
        public FuzzyVar OpponentSideInSight { get; private set; }
        public FuzzyVar OpponentSpecialInSight { get; private set; }
        public FuzzyVar LastTimeHitOpponent { get; private set; }
        public FuzzyVar SideFire { get; private set; }
        public FuzzyVar SpecialFire { get; private set; }


        public FzSet LastTimeHitOpponent_Soon { get; private set; }
        public FzSet LastTimeHitOpponent_Distant { get; private set; }
        public FzSet LastTimeHitOpponent_Late { get; private set; }


        public FzSet DistanceToOpponent_Close { get; private set; }
        public FzSet DistanceToOpponent_Medium { get; private set; }
        public FzSet DistanceToOpponent_Far { get; private set; }

        public FzSet OpponentHP_Low { get; private set; }
        public FzSet OpponentHP_Medium { get; private set; }
        public FzSet OpponentHP_High { get; private set; }

        public FzSet SelfHP_Low { get; private set; }
        public FzSet SelfHP_Medium { get; private set; }
        public FzSet SelfHP_High { get; private set; }


        public FzSet OpponentSideInSight_Close { get; private set; }
        public FzSet OpponentSideInSight_Medium { get; private set; }
        public FzSet OpponentSideInSight_Far { get; private set; }

        public FzSet OpponentSpecialInSight_Close { get; private set; }
        public FzSet OpponentSpecialInSight_Medium { get; private set; }
        public FzSet OpponentSpecialInSight_Far { get; private set; }

        public FzSet SideFire_Yes { get; private set; }
        public FzSet SideFire_No { get; private set; }


        public FzSet SpecialFire_Yes { get; private set; }
        public FzSet SpecialFire_No { get; private set; }



    }
}
