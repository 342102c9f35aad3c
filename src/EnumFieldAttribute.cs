/*
 * Declares a data-free attribute usable on classes and methods.
 */
using System;

[AttributeUsage(AttributeTargets.Class | AttributeTargets.Method)]
internal sealed class EnumFieldAttribute : Attribute
{
}
