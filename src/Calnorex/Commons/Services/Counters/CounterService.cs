/*
 * Keeps integer counters by code in a DAO and raises an event whenever a write changes one. A
 * counter that has no stored row reads as 0, and Set or Add insert it on the first write using its
 * definition from CounterSettings. A counter's upper bound is the current value of another counter
 * named by its definition's MaxLimitCounter, so the bound moves as that counter changes. Each
 * mutating method runs its check before writing to the DAO, and the events are raised after the
 * write and carry the positive amount of change.
 */
using System;
using Calnorex.Commons.Daos.Counters;
using Calnorex.Commons.Events.Counters;
using Calnorex.Commons.Models.Counters;
using Calnorex.Commons.Models.Counters.Definitions;
using Calnorex.Commons.Settings;
using Calnorex.Commons.Settings.Counters;

namespace Calnorex.Commons.Services.Counters {
	public class CounterService : ICounterService {
		
		public CounterService() {
		}
		
		
		public event EventHandler<IncreaseCounterEventArgs> counterIncreased;
		public event EventHandler<DecreaseCounterEventArgs> counterDecreased;
		
		
		// ---------------------------------------------------------------
		// Dependencies
		// ---------------------------------------------------------------
		
		protected ICounterDao CounterDao { get; set; }
		
		// ---------------------------------------------------------------
		// Methods
		// ---------------------------------------------------------------
		
		public int GetValue(int code) {
			Counter counter = CounterDao.Get(code);
			// A code with no stored row reads as 0 rather than failing, and the Can* checks depend
			// on this.
			return counter == null ? 0 : counter.Value;
		}
		
		public int? GetMaxValue(int code) {
			CounterSettings settings = SettingsModel.Instance.GetSettings<CounterSettings>();
			CounterDefinition definition = settings.GetCounterDefinition(code);
			// The bound comes from another counter's value. For example, if counter 5's definition
			// names counter 7 and counter 7 holds 40, the result is 40. If counter 7 has never
			// been stored, the bound is 0.
			if (definition.MaxLimitCounter != null) {
				int maxLimitCounter = (int) definition.MaxLimitCounter;
				return GetValue(maxLimitCounter);
			}
			return null;
		}
		
		public bool CanSet(int code, int value) {
			if (value < 0)
				return false;
			
			int? maxValue = GetMaxValue(code);
			// A null bound means there is no upper limit, but a negative value is rejected either
			// way.
			return maxValue == null || value <= maxValue;
		}
		
		public void Set(int code, int value) {
			// The message reports the counter's current value, not the value that was asked for.
			if (!CanSet(code, value))
				throw new Exception(string.Format("Cannot set {0} to counter '{1}' with value {2}", value, code, GetValue(code)));
			
			// Get or insert counter if required
			Counter counter = CounterDao.Get(code);
			int oldValue;
			// With no stored row, the old value counts as 0. Setting 3 therefore raises an
			// increase of 3, and setting 0 inserts the row but raises nothing.
			if (counter == null) {
				oldValue = 0;
				CounterSettings settings = SettingsModel.Instance.GetSettings<CounterSettings>();
				CounterDefinition definition = settings.GetCounterDefinition(code);
				counter = new Counter(definition, value);
				CounterDao.Insert(counter);
			}
			else {
				oldValue = counter.Value;
				counter.Value = value;
				CounterDao.Update(counter);
			}
			
			// Notify listeners
			if (value > oldValue && counterIncreased != null)
				counterIncreased(this, new IncreaseCounterEventArgs(counter, value - oldValue));
			// At most one of the two events fires. Setting the value it already has updates the
			// row and raises no event.
			if (value < oldValue && counterDecreased != null)
				counterDecreased(this, new DecreaseCounterEventArgs(counter, oldValue - value));
		}
		
		public bool CanAdd(int code, int value) {
			// A negative amount is checked as a subtraction of its size. For example, CanAdd(c,
			// -3) passes only if the counter holds at least 3.
			if (value < 0)
				return CanSubtract(code, -value);

			int? maxValue = GetMaxValue(code);
			// With value 8 and bound 10, adding 2 passes and adding 3 fails.
			return maxValue == null || GetValue(code) + value <= maxValue;
		}
		
		public void Add(int code, int value) {
			// Adding zero touches nothing and raises no event.
			if (value == 0)
				return;
			
			if (!CanAdd(code, value))
				throw new Exception(string.Format("Cannot add {0} to counter '{1}' with value {2}", value, code, GetValue(code)));
			
			// Get or insert counter if required
			Counter counter = CounterDao.Get(code);
			if (counter == null) {
				CounterSettings settings = SettingsModel.Instance.GetSettings<CounterSettings>();
				CounterDefinition definition = settings.GetCounterDefinition(code);
				// A missing counter counts as 0, so the new row starts at the amount added.
				counter = new Counter(definition, value);
				CounterDao.Insert(counter);
			}
			else {
				counter.Value += value;
				CounterDao.Update(counter);
			}
			
			// Notify listeners
			if (counterIncreased != null)
				counterIncreased(this, new IncreaseCounterEventArgs(counter, value));
		}
		
		/// <summary>
		/// CanAdd and CanSubtract hand negative amounts to each other with the sign flipped, so
		/// each call crosses over at most once.
		/// </summary>
		public bool CanSubtract(int code, int value) {
			if (value < 0)
				return CanAdd(code, -value);
			
			// The only lower limit is zero. No definition bound applies when subtracting.
			return value <= GetValue(code);
		}
		
		public void Subtract(int code, int value) {
			if (value == 0)
				return;
			
			Counter counter = CounterDao.Get(code);
			// The && binds tighter than the ||, so the third test applies only to negative
			// amounts. A counter with no stored row always throws here.
			if (counter == null || counter.Value < value || value < 0 && !CanAdd(code, -value))
				throw new Exception(string.Format("Cannot substract {0} to counter '{1}' with value {2}", value, code, GetValue(code)));
			
			counter.Value -= value;
			CounterDao.Update(counter);
			
			// Notify listeners
			if (counterDecreased != null)
				counterDecreased(this, new DecreaseCounterEventArgs(counter, value));
				
		}
	}
}
