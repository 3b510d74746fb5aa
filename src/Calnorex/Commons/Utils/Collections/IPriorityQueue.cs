using System.Collections;
using System.Collections.Generic;

namespace Calnorex.Commons.Utils.Collections
{
	/// <summary>
	/// Nodes are ordered by double priorities and must derive from PriorityQueueNode.
	/// </summary>
	public interface IPriorityQueue<T> : IEnumerable, IEnumerable<T> where T : PriorityQueueNode
	{
		/// <summary>
		/// Remove a node from the queue.  The node does not need to be the head of the
		/// queue.  If the node is not in the queue, the result is undefined.  If unsure, check Contains() first
		/// </summary>
		void Remove (T node);

		/// <summary>
		/// Call this method to change the priority of a node.
		/// </summary>
		void UpdatePriority (T node, double priority);


		/// <summary>
		/// Add a node to the priority queue.  The node must be a new node, it cannot already be in a queue
		/// (last I checked, having the same node in multiple queues is not a valid state, either)
		/// </summary>
		void Enqueue (T node, double priority);

		/// <summary>
		/// Remove the head of the queue.
		/// </summary>
		T Dequeue ();

		/// <summary>
		/// Returns the head of the queue, without removing it (use Dequeue() for that).
		/// </summary>
		T First { get; }

		/// <summary>
		/// Returns the number of nodes in the queue.
		/// O(1)
		/// </summary>
		int Count { get; }
		
		/// <summary>
		/// Limits how many nodes the queue can hold.
		/// </summary>
		int MaxSize { get; }

		/// <summary>
		/// Resets the queue.  
		/// </summary>
		void Clear ();

		/// <summary>
		/// Returns true if the given node is in the queue. 
		/// </summary>
		bool Contains (T node);
	}
}
