namespace Calnorex.Commons.Utils.Collections
{
	/// <summary>
	/// Base of the nodes an IPriorityQueue holds; the queue keeps its bookkeeping in the node.
	/// </summary>
	public class PriorityQueueNode
	{
		/// <summary>
		/// Set by the queue on Enqueue and UpdatePriority; lower comes out first.
		/// </summary>
		public double Priority { get; protected internal set; }

		/// <summary>
		/// Order of insertion, so nodes of equal priority come out first in, first out.
		/// </summary>
		public long InsertionIndex { get; internal set; }

		/// <summary>
		/// Position in the queue's heap; 0 when the node is in no queue.
		/// </summary>
		public int QueueIndex { get; internal set; }
	}
}
