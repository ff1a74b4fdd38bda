/*
 * Attribute storing two read-only flags, keepLabel and asGroup, both false by default.
 */
using System;

[AttributeUsage(AttributeTargets.All)]
public class InlineAttribute : Attribute
{
    public readonly bool keepLabel;

    public readonly bool asGroup;


    public InlineAttribute(bool keepLabel = false, bool asGroup = false)
    {
        this.keepLabel = keepLabel;
        this.asGroup = asGroup;
    }
}
