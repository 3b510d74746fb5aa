/*
 * Builds a BasicEventUnlockCondition from its DTO. The configured type name is resolved to a
 * runtime type. An optional target id is either converted to a typed value or passed on raw when
 * the substring flag is set.
 */
using System;
using Calnorex.Commons.Models.Locks.Conditions;
using Calnorex.Commons.Settings.Parsers.Mappers;
using Calnorex.Commons.Settings.Parsers.Mappers.Locks;
using Calnorex.Commons.Settings.Parsers.Mappers.Tasks.Resolver;
using Calnorex.Commons.Utils.Reflection;
using Calnorex.Game.Models.Locks.Conditions;
using Calnorex.Game.Settings.Parsers.Dtos.Locks;

namespace Calnorex.Game.Settings.Parsers.Mappers.Locks
{
    public class BasicEventUnlockConditionMapper : UnlockConditionMapper<BasicEventUnlockConditionDto>
    {
        protected override IUnlockCondition Map(BasicEventUnlockConditionDto dto)
        {
            // ReflectionHelper.GetCustomType resolves the configured type name.
            var type = ReflectionHelper.GetCustomType(dto.Type);
            object targetId = null;
            // An unset substring flag counts as false.
            var targetIdSubstring = dto.TargetIdSubstring.HasValue && dto.TargetIdSubstring.Value;
            
            // With no TargetId, the condition gets a null target.
            if (dto.TargetId != null)
            {
                if (!targetIdSubstring)
                {
                    // A typed target needs TargetIdType. If it is null or empty, mapping throws
                    // ArgumentNullException.
                    if (string.IsNullOrEmpty(dto.TargetIdType))
                        throw new ArgumentNullException("The TargetIdType is not defined!");

                    TypeResolverMapper typeResolverMapper = MapperFactory.Get<TypeResolverMapper>();

                    // TypeResolverMapper converts the raw id into a value of the named type.
                    targetId = typeResolverMapper.Map(dto.TargetIdType, dto.TargetId);
                }
                else
                {
                    // When the substring flag is set, the id stays as given and TargetIdType is
                    // not needed.
                    targetId = dto.TargetId;
                }
            }

            return new BasicEventUnlockCondition(
                                                    type,
                                                    targetId,
                                                    targetIdSubstring
                                                );
        }
    }
}
