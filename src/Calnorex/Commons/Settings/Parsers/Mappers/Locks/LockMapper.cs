/*
 * Turns a LockDto into a Lock registered in the shared LockSettings from the parser context. A DTO
 * with a positive IdRef is only a reference: it returns the registered lock or creates an empty
 * placeholder for it. Any other DTO is a full declaration. Its conditions come from
 * MultipleUnlockConditionMapper and its optional buyable capability from BuyableMapper, both added
 * onto the lock that is then stored in the settings.
 */
using System;
using System.Collections.Generic;
using Calnorex.Commons.Models.Locks;
using Calnorex.Commons.Models.Locks.Conditions;
using Calnorex.Commons.Settings.Parsers.Dtos.Locks;
using Calnorex.Commons.Settings.Parsers.Mappers;
using Calnorex.Commons.Settings.Parsers.Mappers.Commerce;
using Calnorex.Commons.Settings.Locks;

namespace Calnorex.Commons.Settings.Parsers.Mappers.Locks
{
	public class LockMapper : IMapper<Lock, LockDto>
	{
		/// <summary>
		/// Ids declared through this mapper instance; a second full declaration with the same id
		/// throws.
		/// </summary>
		protected HashSet<int> locksIds = new HashSet<int>();

		public virtual Lock Map (LockDto dto)
		{
			if (dto == null) {
				return null;
			}

			LockSettings locks = ParserContextHolder.Context.SettingsModel.GetSettings<LockSettings> ();

			// inlined Lock **unique identifier**, used primarily for early unlock condition 
			// other locks (regardles of they inline or not) may references inlined locks.. 
			// The inlined lock is declared ONCE
			if (dto.IdRef > 0) {

				// Reference path: no conditions are mapped here. If a lock with that id is not yet
				// registered, an empty one is added, so later references share the same object.
				if (locks.HasLock (dto.IdRef)) {
					return locks.GetLock (dto.IdRef);	
				}
					
				Lock inlineLock = new Lock (dto.IdRef);
				locks.AddLock (inlineLock);
				return inlineLock;
			}

			// An Id of -1 skips the duplicate check, so any number of locks with that id can be
			// declared.
			if (dto.Id != -1) {
				if (locksIds.Contains (dto.Id)) {
					throw new Exception ("Duplicated Lock with id " + dto.Id);
				}
				locksIds.Add (dto.Id);
			}

			// Reuses a lock already in the settings, such as a placeholder created by an earlier
			// IdRef reference. Example: a reference with IdRef 7 creates an empty Lock 7; a later
			// declaration with Id 7 fills in that same object, so the earlier reference sees its
			// conditions.
			Lock thisLock = !locks.HasLock (dto.Id) ? new Lock (dto.Id) : locks.GetLock (dto.Id);

			MultipleUnlockConditionMapper unlockConditionMapper = MapperFactory.Get<MultipleUnlockConditionMapper> ();

			// The condition mapper yields lazily, so each condition DTO is mapped only as this
			// loop reaches it, and it is added before the next one is mapped.
			foreach (IUnlockCondition unlockCondition in unlockConditionMapper.Map(dto)) {
				thisLock.AddUnlockCondition (unlockCondition);
			}

			if (dto.Buyable != null) {
				var buyableMapper = MapperFactory.Get<BuyableMapper> ();
				thisLock.AddCapability (buyableMapper.Map (dto.Buyable));
			}

			locks.AddLock (thisLock);

			return thisLock;
		}
	}
}
