#region

using System.Collections.Generic;

#endregion

namespace Calnorex.Commons.Models.Capabilities.Attributes
{
    /// <summary>
    /// Marks a capable object capable of having attributes.
    /// </summary>
    public interface ICustomizable : ICapability, IDynamicCapability, ITransferable
    {
        /// <summary>
        /// Definition holds the attribute set and the default values that Reset and Clear restore.
        /// </summary>
        ICustomizableDefinition Definition { get; }

        /// <summary>
        /// Returns the default attribute value if the attribute exists otherwise <c>null</c>.
        /// </summary>
        /// <param name="key">key</param>
        /// <returns>default attribute value if the attribute exists otherwise <c>null</c></returns>
        string Get(string key);

        /// <summary>
        /// Returns the attribute value of type T if the attribute exists otherwise <c>null</c>.
        /// </summary>
        /// <param name="key">key</param>
        /// <typeparam name="T">type</typeparam>
        /// <returns>the attribute value of type T if the attribute exists otherwise <c>null</c></returns>
        T Get<T>(string key);

        /// <summary>
        /// Sets an attribute value if the attribute exists.
        /// </summary>
        /// <param name="key">key</param>
        /// <param name="value">value</param>
        void Set(string key, string value);

        /// <summary>
        /// Reset an attribute to the value defined in the definition.
        /// </summary>
        /// <param name="key">key</param>
        void Reset(string key);

        /// <summary>
        /// Clears all attributes ensuring the value defined in the corresponding definition.
        /// </summary>
        void Clear();
    }

    /// <summary>
    /// Describes the capability of allowing attributes.
    /// </summary>
    public interface ICustomizableDefinition : ICapability, IDynamicCapabilityFactory
    {
        /// <summary>
        /// Set only applies to attributes that exist, so use this check before setting a key that
        /// may not be declared.
        /// </summary>
        bool ContainsAttribute(string key);

        /// <summary>
        /// Describes a single attribute; its default is the value that Reset writes back.
        /// </summary>
        AttributeDefinition GetAttribute(string key);

        /// <summary>
        /// Every attribute listed here can be read, set and reset on an ICustomizable built from
        /// this definition.
        /// </summary>
        IList<AttributeDefinition> GetAttributes();
    }
}
