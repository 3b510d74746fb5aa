using System;

/// <summary>
/// Marks a property or field for the context to fill: with the object of the given id, or,
/// without an id, with the one object of the member's type.
/// </summary>
[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false, Inherited = true)]
public class InjectAttribute : Attribute
{
    public InjectAttribute()
    {
    }

    public InjectAttribute(string id)
    {
        Id = id;
    }

    public string Id { get; private set; }
}
