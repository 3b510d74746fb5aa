/*
 * Keeps flags as bits of one 64-bit long, where each flag's Number picks its bit; Set, Clear and
 * Toggle edit Value in place and IsSet reads it.
 */
using System;

namespace Calnorex.Commons.Models.Flags
{
	public class BitmaskFlagSet : IFlagSet
	{
		public BitmaskFlagSet() : this(0) {}

		public BitmaskFlagSet(long value) 
		{
			Value = value;
		}

        public BitmaskFlagSet(params IFlag[] flags)
        {
            Set(flags);
        }

		public virtual long Value { get; protected set; }
		
		public bool IsSet(params IFlag[] flags)
		{
			// True only when every listed bit is 1; with no flags given it returns true.
			foreach (var flag in flags)
				if (((Value >> flag.Number) & 1) == 0)
					return false;
			return true;
		}

        public void Set(params IFlag[] flags)
        {
            foreach (var flag in flags)
            {
				// If this throws, flags earlier in the same call stay applied.
				if (flag.Number > 63)
					throw new ArgumentException("Bitmask can not process bits greater than 63");
                // Example: Number 3 gives 1L << 3 = 8, so Value 1 becomes 9.
                Value |= (1L << (flag.Number & 63));
            }
        }

		public void Clear(params IFlag[] flags)
		{
			foreach (var flag in flags)
			{
				if (flag.Number > 63)
					throw new ArgumentException("Bitmask can not process bits greater than 63");
				Value &= ~(1L << (flag.Number & 63));
			}
		}

		public void Toggle(params IFlag[] flags)
		{
			foreach (var flag in flags)
			{
				if (flag.Number > 63)
					throw new ArgumentException("Bitmask can not process bits greater than 63");
				Value ^= (1L << (flag.Number & 63));
			}
		}
	}
}
