/*
 * Maps a producer DTO to a ProducerDefinition, copying its counters and initial value and reading
 * StepTime as a number of seconds for a TimeSpan. For example, a StepTime of 90 becomes one minute
 * and thirty seconds.
 */
using System;
using Calnorex.Commons.Models.Trades;
using Calnorex.Commons.Settings.Parsers.Dtos.Producers;
using Calnorex.Commons.Settings.Parsers.Mappers;
using Calnorex.Game.Models.Capabilities.Producers;

namespace Calnorex.Game.Settings.Parsers.Mappers.Producers
{
    /// <summary>
    /// Mapper para produtor
    /// </summary>
    public class ProducerDefinitionMapper : IMapper<ProducerDefinition, ProducerDto>
    {
        #region Métodos de mapeamento
        /// <summary>
        /// Mapeia o produtor
        /// </summary>
        public virtual ProducerDefinition Map(ProducerDto dto)
        {
            var result = new ProducerDefinition(dto.ProductivityCounter,
                dto.PeriodCounter,
                dto.InitialValue,
                TimeSpan.FromSeconds(dto.StepTime));
            return result;
        }
        #endregion
    }
}
