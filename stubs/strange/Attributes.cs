// Replacement for StrangeIoC: the [Inject] and [PostConstruct] attributes, in the global namespace where src finds them.
using System;

/// <summary>Marks a property the injection binder fills; with a name it takes the binding made with that ToName.</summary>
[AttributeUsage(AttributeTargets.Property)]
public class InjectAttribute : Attribute
{
    public InjectAttribute()
    {
    }

    public InjectAttribute(object name)
    {
        Name = name;
    }

    public object Name { get; }
}

/// <summary>Marks a method run after all of the object's [Inject] properties are set.</summary>
[AttributeUsage(AttributeTargets.Method)]
public class PostConstructAttribute : Attribute
{
}
