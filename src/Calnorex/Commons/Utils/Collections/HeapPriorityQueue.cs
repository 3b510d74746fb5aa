/*
 * Keeps nodes in an array-backed binary heap ordered by Before, which compares priority and then
 * insertion order. Each node stores its own QueueIndex, which every move updates, so Remove,
 * UpdatePriority and Contains reach a node directly instead of searching. Because that index lives
 * on the node, a node can belong to only one queue at a time.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Calnorex.Commons.Utils.Collections
{
	/// <summary>
	/// A binary min-heap of nodes with a fixed capacity. The lowest priority comes out first;
	/// equal priorities come out in the order they went in.
	/// </summary>
	public class HeapPriorityQueue<T> : IPriorityQueue<T> where T : PriorityQueueNode
	{
		// The heap starts at index 1, so a node's children are at 2i and 2i+1.
		private readonly T[] nodes;
		private int count;
		/// <summary>
		/// Stamped onto each node as it is enqueued and never reset, not even by Clear, so ties
		/// still come out first in, first out.
		/// </summary>
		private long insertions;

		public HeapPriorityQueue(int maxNodes)
		{
			// One slot more than maxNodes, because index 0 stays unused.
			nodes = new T[maxNodes + 1];
		}

		public int Count
		{
			get { return count; }
		}

		public int MaxSize
		{
			get { return nodes.Length - 1; }
		}

		public T First
		{
			get { return count > 0 ? nodes[1] : null; }
		}

		public void Clear()
		{
			Array.Clear(nodes, 1, count);
			count = 0;
		}

		public bool Contains(T node)
		{
			return node.QueueIndex > 0 && node.QueueIndex <= count && nodes[node.QueueIndex] == node;
		}

		public void Enqueue(T node, double priority)
		{
			if (count == MaxSize)
			{
				throw new InvalidOperationException("Queue is full: " + MaxSize + " nodes");
			}
			node.Priority = priority;
			node.InsertionIndex = insertions++;
			count++;
			nodes[count] = node;
			node.QueueIndex = count;
			MoveUp(node);
		}

		public T Dequeue()
		{
			// Requires Count > 0: on an empty queue nodes[1] is null and Remove cannot read its
			// index.
			T first = nodes[1];
			Remove(first);
			return first;
		}

		public void Remove(T node)
		{
			int index = node.QueueIndex;
			T last = nodes[count];
			nodes[count] = null;
			count--;
			node.QueueIndex = 0;
			// The last node fills the hole and may belong either higher or lower there, so
			// OnNodeUpdated picks the direction.
			if (last != node)
			{
				nodes[index] = last;
				last.QueueIndex = index;
				OnNodeUpdated(last);
			}
		}

		public void UpdatePriority(T node, double priority)
		{
			node.Priority = priority;
			OnNodeUpdated(node);
		}

		private void OnNodeUpdated(T node)
		{
			int parent = node.QueueIndex / 2;
			if (parent > 0 && Before(node, nodes[parent]))
			{
				MoveUp(node);
			}
			else
			{
				MoveDown(node);
			}
		}

		private void MoveUp(T node)
		{
			int index = node.QueueIndex;
			// Parents are shifted down one level at a time and the node is written once at the
			// end, instead of swapping at each step.
			while (index > 1 && Before(node, nodes[index / 2]))
			{
				Place(nodes[index / 2], index);
				index /= 2;
			}
			Place(node, index);
		}

		private void MoveDown(T node)
		{
			int index = node.QueueIndex;
			while (true)
			{
				int child = index * 2;
				if (child > count)
				{
					break;
				}
				if (child + 1 <= count && Before(nodes[child + 1], nodes[child]))
				{
					child++;
				}
				if (!Before(nodes[child], node))
				{
					break;
				}
				Place(nodes[child], index);
				index = child;
			}
			Place(node, index);
		}

		private void Place(T node, int index)
		{
			nodes[index] = node;
			node.QueueIndex = index;
		}

		private static bool Before(T a, T b)
		{
			return a.Priority < b.Priority || (a.Priority == b.Priority && a.InsertionIndex < b.InsertionIndex);
		}

		public IEnumerator<T> GetEnumerator()
		{
			for (int i = 1; i <= count; i++)
			{
				yield return nodes[i];
			}
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}
