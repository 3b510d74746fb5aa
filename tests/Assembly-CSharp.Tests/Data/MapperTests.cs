/*
 * Checks that XML settings text, deserialized into DTOs by GameSerializer, becomes model
 * definitions through mappers fetched from MapperFactory. One test maps camera nodes, where
 * attributes left out come back as null; the other maps a lock's device and user-prefs children
 * into separate unlock condition types.
 */
using System.Linq;
using Calnorex.Commons.Models.Locks.Conditions;
using Calnorex.Commons.Settings.Parsers.Dtos.Locks;
using Calnorex.Commons.Settings.Parsers.Mappers;
using Calnorex.Commons.Settings.Parsers.Mappers.Locks;
using Calnorex.Commons.Xml.Serialization.Xsd;
using Calnorex.Game.Models.Combat.Definitions;
using Calnorex.Game.Settings.Parsers.Dtos.Combat;
using Calnorex.Game.Settings.Parsers.Mappers.Combat;
using UnityEngine;
using Xunit;

namespace AssemblyCSharp.Tests.Data
{
	public class MapperTests
	{
		[Fact]
		public void AMapperTurnsTheDtoReadFromXmlIntoItsDefinition()
		{
			// The second node carries only a name, so the test covers a node whose position and
			// fov are absent.
			const string xml = @"<CombatCameraNodesDto defaultCenters=""start"">
  <node name=""start"" position=""1, 2.5, -3"" fov=""40""/>
  <node name=""free""/>
</CombatCameraNodesDto>";
			CombatCameraNodesDto nodes = GameSerializer.Deserialize<CombatCameraNodesDto>(xml);
			var mapper = MapperFactory.Get<CombatCameraNodeMapper>();

			CombatCameraNodeDefinition start = mapper.Map(nodes.Nodes[0]);
			CombatCameraNodeDefinition free = mapper.Map(nodes.Nodes[1]);

			// A second Get must hand back the same mapper instance.
			Assert.Same(mapper, MapperFactory.Get<CombatCameraNodeMapper>());
			Assert.Equal("start", start.Name);
			Assert.Equal(new Vector3(1f, 2.5f, -3f), start.Node.Position.Value);
			Assert.Equal(40f, start.Node.FOV);
			// No rotation attribute is given, so it stays null.
			Assert.Null(start.Node.Rotation);
			Assert.Null(free.Node.Position);
			Assert.Null(free.Node.FOV);
		}

		[Fact]
		public void ALockReadsItsDeviceAndUserPrefsConditionsEachIntoItsOwnKind()
		{
			const string xml = @"<LockDto xmlns:lock=""http://www.calnorex.com/schema/game/lock"">
  <lock:device systemMemory=""512""/>
  <lock:userPrefs key=""tutorial"" value=""done""/>
</LockDto>";
			LockDto dto = GameSerializer.Deserialize<LockDto>(xml);

			// ToList materializes the mapped conditions once, so they can be filtered twice below.
			var conditions = MapperFactory.Get<MultipleUnlockConditionMapper>().Map(dto).ToList();

			// Assert.Single fails unless exactly one condition of this kind was produced.
			Assert.Equal(512, Assert.Single(conditions.OfType<DeviceUnlockCondition>()).SystemMemory);
			var prefs = Assert.Single(conditions.OfType<UserPrefsUnlockCondition>());
			Assert.Equal("tutorial", prefs.Key);
			Assert.Equal("done", prefs.Value);
		}
	}
}
