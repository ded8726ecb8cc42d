// Stand-in for an outside editor plug-in: its inspector attributes (markers only; there is no inspector).
using System;
using UnityEngine;

/// <summary>Shows a field without letting it be edited.</summary>
public class ReadOnlyAttribute : Attribute
{
}

/// <summary>Pairs of button label and method name, drawn in place of a Nothing field.</summary>
public class ButtonsAttribute : Attribute
{
    public readonly string[] labelsAndMethods;

    public ButtonsAttribute(params string[] labelsAndMethods)
    {
        this.labelsAndMethods = labelsAndMethods;
    }
}

/// <summary>An empty field type that only carries a ButtonsAttribute.</summary>
[Serializable]
public struct Nothing
{
}

/// <summary>Inspector height of a field, such as a curve.</summary>
public class HeightAttribute : Attribute
{
    public readonly float height;

    public HeightAttribute(float height)
    {
        this.height = height;
    }
}

/// <summary>Shows an enum as submenus split on its names.</summary>
public class EnumSubmenusAttribute : Attribute
{
    public EnumSubmenusAttribute()
    {
    }

    public EnumSubmenusAttribute(string filter)
    {
        this.filter = filter;
    }

    public int sublevels { get; set; }
    public object defaultValue { get; set; }
    public string filter { get; set; }
}

/// <summary>A scene handle for moving a position field.</summary>
public class PositionHandleAttribute : Attribute
{
    public PositionHandleAttribute()
    {
    }

    public PositionHandleAttribute(Space space)
    {
        useLocalSpace = space == Space.Self;
    }

    public bool useLocalSpace { get; set; }
}

/// <summary>A unit label shown after a field.</summary>
public class UnitAttribute : Attribute
{
    public readonly string unit;

    public UnitAttribute(string unit)
    {
        this.unit = unit;
    }
}
