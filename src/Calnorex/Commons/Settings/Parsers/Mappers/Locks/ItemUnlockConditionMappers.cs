/*
 * Turns the item-related unlock condition DTOs into condition objects, with one mapper for each
 * condition kind. Scopes and quantifications are looked up by name, and code and tag lists are
 * read through CsvHelper. Every integer comparison operator comes from
 * StateUnlockConditionMapper.MapOperator, so all these conditions read operator names the same
 * way. The counter, placed and racked conditions also map an optional function through
 * FunctionMapper.
 */
using System.Collections.Generic;
using Calnorex.Commons.Matchers.Operators;
using Calnorex.Commons.Models.Items;
using Calnorex.Commons.Models.Locks.Conditions;
using Calnorex.Commons.Settings.Parsers.Dtos.Locks;
using Calnorex.Commons.Settings.Parsers.Mappers.Functions;
using Calnorex.Commons.Settings.Parsers.Mappers.Matchers;
using Calnorex.Commons.Utils.Csv;

namespace Calnorex.Commons.Settings.Parsers.Mappers.Locks
{
	/// <summary>
	/// Maps a "state" condition.
	/// </summary>
	public class StateUnlockConditionMapper : UnlockConditionMapper<StateUnlockConditionDto>
	{
		protected override IUnlockCondition Map (StateUnlockConditionDto dto)
		{
			return new StateUnlockCondition (ItemScope.GetByName (dto.Scope), dto.GridCode, CsvHelper.GetIntegers (dto.ItemCodes),
				CsvHelper.GetStringsSet (dto.Tags), Quantification.GetByName (dto.Quantification), dto.StateId, MapOperator (dto.Operator));
		}

		/// <summary>
		/// Internal and static, so the sibling mappers in this file reuse the same operator
		/// mapping.
		/// </summary>
		internal static IRelationalOperator<int> MapOperator (string name)
		{
			return MapperFactory.Get<RelationalOperatorMapper<int>> ().Map (name);
		}
	}

	/// <summary>
	/// Maps a "stateCounter" condition.
	/// </summary>
	public class StateCounterUnlockConditionMapper : UnlockConditionMapper<StateCounterUnlockConditionDto>
	{
		protected override IUnlockCondition Map (StateCounterUnlockConditionDto dto)
		{
			// Besides the state condition's fields, it carries a counter name, a quantity and a
			// function.
			return new StateCounterUnlockCondition (ItemScope.GetByName (dto.Scope), dto.GridCode, CsvHelper.GetIntegers (dto.ItemCodes),
				CsvHelper.GetStringsSet (dto.Tags), Quantification.GetByName (dto.Quantification), dto.Counter, dto.Quantity,
				MapperFactory.Get<FunctionMapper> ().Map (dto.Function), StateUnlockConditionMapper.MapOperator (dto.Operator));
		}
	}

	/// <summary>
	/// Maps a "placedItem" condition.
	/// </summary>
	public class PlacedItemUnlockConditionMapper : UnlockConditionMapper<PlacedItemUnlockConditionDto>
	{
		protected override IUnlockCondition Map (PlacedItemUnlockConditionDto dto)
		{
			return new PlacedItemUnlockCondition (CsvHelper.GetIntegers (dto.Codes), CsvHelper.GetStringsSet (dto.Tags), dto.Quantity, dto.GridCode,
				StateUnlockConditionMapper.MapOperator (dto.Operator), MapperFactory.Get<FunctionMapper> ().Map (dto.Function));
		}
	}

	/// <summary>
	/// Maps a "rackedItem" condition.
	/// </summary>
	public class RackedItemUnlockConditionMapper : UnlockConditionMapper<RackedItemUnlockConditionDto>
	{
		protected override IUnlockCondition Map (RackedItemUnlockConditionDto dto)
		{
			// Unlike the placed item condition, this one takes a single tag and no grid code.
			return new RackedItemUnlockCondition (CsvHelper.GetIntegers (dto.Codes), dto.Tag, dto.Quantity,
				StateUnlockConditionMapper.MapOperator (dto.Operator), MapperFactory.Get<FunctionMapper> ().Map (dto.Function));
		}
	}

	/// <summary>
	/// Maps a "stockedItem" condition.
	/// </summary>
	public class StockedItemUnlockConditionMapper : UnlockConditionMapper<StockedItemUnlockConditionDto>
	{
		protected override IUnlockCondition Map (StockedItemUnlockConditionDto dto)
		{
			// Takes only codes, quantity and operator: no tags, grid or function.
			return new StockedItemUnlockCondition (CsvHelper.GetIntegers (dto.Codes), dto.Quantity, StateUnlockConditionMapper.MapOperator (dto.Operator));
		}
	}

	/// <summary>
	/// Maps a "hasCapacity" condition: "code:quantity,...".
	/// </summary>
	public class StockCapacityUnlockConditionMapper : UnlockConditionMapper<StockCapacityUnlockConditionDto>
	{
		protected override IUnlockCondition Map (StockCapacityUnlockConditionDto dto)
		{
			// Entries look like "12:3,40:1", which gives {12: 3, 40: 1}; a repeated code keeps its
			// last quantity.
			var quantities = new Dictionary<int, int> ();
			foreach (string entry in CsvHelper.GetStrings (dto.Quantities)) {
				string[] parts = entry.Split (':');
				// Parts after the second are ignored. An entry with no colon throws
				// IndexOutOfRangeException, and a non-numeric part throws FormatException.
				quantities[int.Parse (parts[0])] = int.Parse (parts[1]);
			}
			return new StockCapacityUnlockCondition (quantities);
		}
	}
}
