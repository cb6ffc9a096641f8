// Replacement for the injection library: marks a method whose parameters the container fills.
using System;

namespace Zenject
{
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class InjectAttribute : Attribute
    {
    }
}
