/*
 * Tests a lookup of the range holding a key, and a heap priority queue that gives the lowest
 * priority first and equal priorities in the order they were added.
 */
using System.Collections.Generic;
using Calnorex.Commons.Utils.Collections;
using Xunit;

namespace AssemblyCSharp.Tests.Core
{
	public class CollectionsTests
	{
		/// <summary>
		/// A queue node with a name; its priority lives in PriorityQueueNode.
		/// </summary>
		private class Node : PriorityQueueNode
		{
			public string Name;
		}

		[Fact]
		public void ARangeLookupGivesTheRangeThatHoldsTheKey()
		{
			// Added out of order, as arena categories come from a dictionary.
			RangeDictionary<int, string> categories = new RangeDictionary<int, string>(true);
			// Each range starts at its key, whatever the order of adding, so 99 falls in bronze
			// from 0 and -1 below every start gives null.
			categories.Add(100, "silver");
			categories.Add(0, "bronze");
			categories.Add(500, "gold");

			Assert.Equal("bronze", categories.Get(99));
			Assert.Equal("silver", categories.Get(100));
			Assert.Equal("gold", categories.Get(9999));
			Assert.Null(categories.Get(-1));
			// 450 lies in silver at index 1 of the sorted ranges, so index 2 is gold.
			Assert.Equal("gold", categories[categories.GetIndex(450) + 1]);
		}

		[Fact]
		public void TheQueueGivesTheLowestPriorityFirstAndEqualOnesInOrder()
		{
			HeapPriorityQueue<Node> open = new HeapPriorityQueue<Node>(10);
			Node far = new Node { Name = "far" };
			open.Enqueue(far, 9);
			open.Enqueue(new Node { Name = "a" }, 3);
			open.Enqueue(new Node { Name = "b" }, 3);
			open.Enqueue(new Node { Name = "c" }, 5);
			// Lowering far from 9 to 1 moves it first; a and b, both 3, leave in the order added.
			open.UpdatePriority(far, 1);

			List<string> order = new List<string>();
			while (open.Count > 0)
			{
				order.Add(open.Dequeue().Name);
			}
			Assert.Equal(new[] { "far", "a", "b", "c" }, order);
		}
	}
}
