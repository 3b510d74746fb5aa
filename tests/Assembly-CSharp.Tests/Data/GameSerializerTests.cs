/*
 * Checks the game serializer against XML text. Attributes, entities, nested polymorphic lists and
 * unknown elements bind into DTOs. Absent nullable values and lists stay null, while a present but
 * empty list element gives an empty list. DTOs marked with System.Xml.Serialization attributes
 * read the same way, two arrays can share one wrapper element, and leftover attributes are
 * collected. Errors split in two: parse errors carry the line, and serialize errors cover
 * well-formed text that does not fit the DTO.
 */
using System.Collections.Generic;
using Calnorex.Commons.Settings.Parsers.Dtos.Sounds;
using Calnorex.Commons.Settings.Parsers.Dtos.Tasks;
using Calnorex.Commons.Xml;
using Calnorex.Commons.Xml.Attributes;
using XmlAttribute = Calnorex.Commons.Xml.Attributes.XmlAttribute;
using Calnorex.Commons.Xml.Serialization.Xsd;
using Calnorex.Game.Settings.Parsers.Dtos.Character;
using Xunit;

namespace AssemblyCSharp.Tests.Data
{
	public class GameSerializerTests
	{
		[Fact]
		public void ADtoWithAttributesArraysAndNestedElementsReadsBack()
		{
			// One schema's namespace under a prefix and as the default; a comment, an entity and an
			// element that no member binds on the way.
			const string xml = @"<?xml version=""1.0"" encoding=""utf-8""?>
<t:config xmlns:t=""http://www.calnorex.com/schema/game/task"" xmlns=""http://www.game-schema.example/schema/game/task"">
  <!-- tasks -->
  <t:tasks>
    <task name=""Fly &amp; land"" cache-instances=""2"">
      <unknown><deep/></unknown>
      <task-group type=""Sequence"">
        <sub-task type=""Wait""><property name=""time"" value=""1.5""/></sub-task>
        <task-group type=""Concurrent"">
          <sub-task type=""Move""><property-ref name=""target"" ref=""item""/></sub-task>
        </task-group>
      </task-group>
    </task>
    <task name=""Empty""/>
  </t:tasks>
</t:config>";

			TaskConfigDto config = GameSerializer.Deserialize<TaskConfigDto>(xml);

			Assert.Equal(2, config.Definitions.Count);
			TaskDefinitionDto fly = config.Definitions[0];
			// The entity &amp; is decoded to "&", and the cache-instances text "2" becomes an int.
			Assert.Equal("Fly & land", fly.Name);
			Assert.Equal(2, fly.CacheInstances);
			// No parameters element appears, so the member stays null rather than becoming an
			// empty list. The unknown element and its child are skipped without error.
			Assert.Null(fly.Parameters);
			Assert.Equal("Sequence", fly.SubTask.Type);
			// One list, two element names, each building its own class, in document order.
			var wait = Assert.IsType<SubTaskDefinitionDto>(fly.SubTask.SubTasks[0]);
			var concurrent = Assert.IsType<SubTaskGroupDefinitionDto>(fly.SubTask.SubTasks[1]);
			var time = Assert.IsType<SubTaskPropertyDefinitionDto>(wait.Properties[0]);
			Assert.Equal("1.5", time.Value);
			var move = Assert.IsType<SubTaskDefinitionDto>(concurrent.SubTasks[0]);
			var target = Assert.IsType<SubTaskRefPropertyDefinitionDto>(move.Properties[0]);
			Assert.Equal("item", target.Ref);
			// A task with no task-group element leaves SubTask null.
			Assert.Null(config.Definitions[1].SubTask);
		}

		[Fact]
		public void NullableValuesStayNullWhenAbsentAndAnEmptyArrayIsAnEmptyList()
		{
			const string xml = @"<config>
  <soundsgroup name=""sfx"" id=""fx"">
    <soundsgroup name=""ui""><sound name=""tap"" loop=""1"" volume=""0.5"" repeat=""-2""/></soundsgroup>
    <sound name=""boom""/>
  </soundsgroup>
  <soundKeys/>
</config>";

			SoundConfigDto config = GameSerializer.Deserialize<SoundConfigDto>(xml);

			SoundsGroupDto sfx = Assert.Single(config.SoundsGroup);
			SoundDto tap = sfx.SoundsGroup[0].Sound[0];
			// The loop attribute text "1" reads as true.
			Assert.True(tap.Loop);
			Assert.Equal(0.5f, tap.Volume);
			Assert.Equal(-2, tap.Repeat);
			// The boom sound gives no volume, so the nullable float stays null instead of 0.
			Assert.Null(sfx.Sound[0].Volume);
			Assert.Null(sfx.SoundsGroup[0].SoundsGroup);
			// The present but empty soundKeys element gives an empty list. The absent element in
			// the nested group gave null instead.
			Assert.Empty(config.SoundLinks);
		}

		[Fact]
		public void DtosMarkedWithSystemXmlSerializationAttributesReadTheSameWay()
		{
			const string xml = @"<config xmlns=""http://www.calnorex.com/schema/game/character"">
  <characters><character type=""farmer"" view-path=""Characters/Farmer"" item-code=""501""/></characters>
</config>";

			CharacterConfigDto config = GameSerializer.Deserialize<CharacterConfigDto>(xml);

			CharacterDefinitionDto farmer = Assert.Single(config.CharacterDefinitions);
			Assert.Equal("Characters/Farmer", farmer.ViewPath);
			// The item-code text "501" converts to an int. With no managers element, that list
			// stays null.
			Assert.Equal(501, farmer.ItemCode);
			Assert.Null(config.ManagerDefinitions);
		}

		// The shapes of the arena's fortune wheel (two lists in one wrapper) and of a state's
		// counters (attributes that no member names).
		[XmlRoot(ElementName = "config")]
		public class WheelDto
		{
			[XmlAttribute(AttributeName = "id", Type = typeof(int))]
			public int Id { get; set; }

			/// <summary>
			/// Names the attribute model type in full, because the bare XmlAttribute here means the
			/// attribute class from the using alias.
			/// </summary>
			[XmlAnyAttribute]
			public List<Calnorex.Commons.Xml.XmlAttribute> Others { get; set; }

			/// <summary>
			/// Both arrays read the same wheel element, and each one takes only the children with
			/// its own item name.
			/// </summary>
			[XmlArray(ElementName = "wheel"), XmlArrayItem(ElementName = "slot")]
			public List<WheelDto> Slots;

			[XmlArray(ElementName = "wheel"), XmlArrayItem(ElementName = "default")]
			public List<WheelDto> Defaults;
		}

		[Fact]
		public void ListsSharingAWrapperTakeTheirOwnItemsAndUnboundAttributesAreCollected()
		{
			const string xml = "<config id=\"1\" xsi:gold=\"3\" xmlns:xsi=\"x\"><wheel><slot id=\"2\"/><default id=\"3\"/><slot id=\"4\"/></wheel></config>";

			WheelDto wheel = GameSerializer.Deserialize<WheelDto>(xml);

			// Slots keep document order, 2 then 4, even though a default lies between them.
			Assert.Equal(new[] { 2, 4 }, wheel.Slots.ConvertAll(slot => slot.Id));
			Assert.Equal(3, Assert.Single(wheel.Defaults).Id);
			// Only xsi:gold is collected. id is bound to a member and the xmlns:xsi declaration is
			// left out, and the name comes back without its prefix.
			var gold = Assert.Single(wheel.Others);
			Assert.Equal("gold", gold.Name);
			Assert.Equal("3", gold.Value);
			// A slot with no unbound attributes leaves Others null rather than empty.
			Assert.Null(wheel.Slots[0].Others);
		}

		[Theory]
		[InlineData("<config><tasks></config>", 1)]
		[InlineData("<config>\n<tasks><task name=\"a\"></tasks>\n</config>", 2)]
		[InlineData("<config>\n  <tasks><task name=a/></tasks></config>", 2)]
		[InlineData("<config><tasks/>", 1)]
		[InlineData("<config/><config/>", 1)]
		[InlineData("<config name=\"&nbsp;\"/>", 1)]
		[InlineData("", 1)]
		public void AMalformedFileRaisesAParseErrorWithItsLine(string xml, int line)
		{
			var error = Assert.Throws<XmlParseException>(() => GameSerializer.Deserialize<TaskConfigDto>(xml));

			// Only the line is fixed; the column after the comma is not checked.
			Assert.StartsWith("Parse error at (" + line + ",", error.Message);
		}

		/// <summary>
		/// The first case has a root that is not config, and the second has cache-instances text
		/// that is not an int.
		/// </summary>
		[Theory]
		[InlineData("<skins/>")]
		[InlineData("<config><tasks><task name=\"a\" cache-instances=\"two\"/></tasks></config>")]
		public void AWellFormedFileThatDoesNotFitTheDtoRaisesASerializeError(string xml)
		{
			Assert.Throws<XmlSerializeException>(() => GameSerializer.Deserialize<TaskConfigDto>(xml));
		}
	}
}
