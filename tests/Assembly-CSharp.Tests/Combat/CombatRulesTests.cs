/*
 * Plain model tests with no engine or context. They cover seeded random draws that repeat for the
 * same seed, a user army that numbers its units in order and clones apart from the original, and
 * an enemy army built into waves. For that army they check its unit ids, text form and checksum.
 */
using System.Collections.Generic;
using Calnorex.Commons.Services.Randoms;
using Calnorex.Game.Models.Armies;
using Calnorex.Game.Models.Units;
using Xunit;

namespace AssemblyCSharp.Tests.Combat
{
	public class CombatRulesTests
	{
		/// <summary>
		/// Draws count values from Between(1, 100), in the order the service gives them.
		/// </summary>
		private static List<int> Draws(RandomService random, int count)
		{
			var draws = new List<int>();
			for (int i = 0; i < count; i++)
			{
				draws.Add(random.Between(1, 100));
			}
			return draws;
		}

		[Fact]
		public void ACombatSeededTheSameWayDrawsTheSameValues()
		{
			// As CombatManager starts a fight: the mission's seed through a fixed generator.
			var first = new RandomService { SeedGenerator = new FixedSeedGenerator(1234) };
			// Both services take the same fixed seed, so their draws must match value for value.
			var second = new RandomService { SeedGenerator = new FixedSeedGenerator(1234) };
			// GenerateSeed takes the seed from the generator; GetSeed then gives 1234.
			first.GenerateSeed();
			second.GenerateSeed();

			List<int> draws = Draws(first, 200);

			Assert.Equal(draws, Draws(second, 200));
			Assert.Equal(1234, first.GetSeed());
			// Both 1 and 100 appear in 200 draws, so Between includes both ends.
			Assert.Contains(1, draws);
			Assert.Contains(100, draws);
			Assert.All(draws, value => Assert.InRange(value, 1, 100));

			// Another seed gives another fight.
			second.SeedGenerator = new FixedSeedGenerator(4321);
			// Changing the generator alone is not enough; GenerateSeed reseeds from it.
			second.GenerateSeed();
			Assert.NotEqual(draws, Draws(second, 200));
		}

		[Fact]
		public void TheUserArmyNumbersItsUnitsInOrderAndItsCopyKeepsTheirIds()
		{
			// Unit ids follow the order of adding from 0, and a repeated code 7001 still gets its
			// own id 2.
			UserArmy army = new UserArmy();
			army.AddUnit(7001);
			army.AddUnit(7002);
			army.AddUnit(7001);

			// Adding to the clone leaves the original at three units; the clone goes on from id 3.
			UserArmy copy = army.Clone();
			copy.AddUnit(7003);

			Assert.Equal(new[] { 0, 1, 2 }, army.GetUnitsIds());
			Assert.Equal(7002, army.GetUnitById(1).Code);
			Assert.Null(army.GetUnitById(3));
			Assert.True(army.ContainsUnit(7001));
			Assert.False(army.ContainsUnit(7003));
			Assert.Equal(new[] { 0, 1, 2, 3 }, copy.GetUnitsIds());
			Assert.Equal(7001, copy.GetUnitById(2).Code);
		}

		[Fact]
		public void AnEnemyArmyKeepsItsWavesOrderAndItsChecksumSurvivesACopy()
		{
			var builder = new EnemyArmyBuilder(50);
			builder.AddUnit(1, 7002, 2, new List<int> { 9001 }, CustomizationInfo.Empty(), null, false);
			builder.AddUnit(0, 7001, 1, null, CustomizationInfo.Empty(), null, true);
			builder.AddUnit(0, 7003, 1, null, CustomizationInfo.Empty(), null, false);
			EnemyArmy army = builder.Build();

			// Waves by number, units numbered as they were added, from 1000.
			Assert.Equal(2, army.Waves.Count);
			// Waves come out by wave number, so wave 0 is first though wave 1's unit was added
			// first.
			Assert.Equal(new[] { 7001, 7003 }, new[] { army.Waves[0].Units[0].Code, army.Waves[0].Units[1].Code });
			// Ids start at 1000 in the order added: 7002 got 1000, 7001 1001, 7003 1002; listed by
			// wave they read 1001, 1002, 1000.
			Assert.Equal(new[] { 1001, 1002, 1000 }, army.GetUnitsIds());
			Assert.Equal(7002, army.GetUnitById(1000).Code);
			Assert.Null(army.GetUnitById(999));
			// Each wave is written in braces as code-level pairs.
			Assert.Equal("[{7001-1, 7003-1},{7002-2}]", army.ToString());

			EnemyArmy copy = army.Clone();
			Assert.Equal(army.GetChecksum(), copy.GetChecksum());
			// The clone keeps the checksum while holding its own copy of each equipment list.
			Assert.NotSame(army.Waves[1].Units[0].Equipments, copy.Waves[1].Units[0].Equipments);

			// Another level is another army.
			var stronger = new EnemyArmyBuilder(50);
			// The same army with 7002 at level 3 instead of 2 has another checksum.
			stronger.AddUnit(1, 7002, 3, new List<int> { 9001 }, CustomizationInfo.Empty(), null, false);
			stronger.AddUnit(0, 7001, 1, null, CustomizationInfo.Empty(), null, true);
			stronger.AddUnit(0, 7003, 1, null, CustomizationInfo.Empty(), null, false);
			Assert.NotEqual(army.GetChecksum(), stronger.Build().GetChecksum());
		}
	}
}
