using System;
using System.Collections.Generic;

namespace Calnorex.Commons.Utils.Collections
{
	/// <summary>
	/// Reuses items: GetFreeItem hands back a freed item after reset, or creates one when none is free.
	/// </summary>
	public class Pool<T>
	{
		private readonly Func<T> create;
		private readonly Func<T, T> reset;
		private readonly Func<T, T> free;
		private readonly Stack<T> freeItems = new Stack<T>();

		public Pool(Func<T> create, Func<T, T> reset, Func<T, T> free)
		{
			this.create = create;
			this.reset = reset;
			this.free = free;
		}

		public T GetFreeItem()
		{
			return freeItems.Count > 0 ? reset(freeItems.Pop()) : create();
		}

		public void FreeItem(T item)
		{
			freeItems.Push(free(item));
		}
	}
}
