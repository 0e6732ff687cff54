/*
 * Declares three field attributes that only carry values for inspector property drawers: an upper
 * bound, a lower bound, and a read-only marker. Each one applies to fields, is inherited, and may
 * appear once per field.
 */
using System;
using UnityEngine;
 
[AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
public class MaxAttribute : PropertyAttribute {
    public readonly float max;
 
    public MaxAttribute(float max) {
        this.max = max;
    }
}
 
[AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
public class MinAttribute : PropertyAttribute {
    public readonly float min;
 
    public MinAttribute(float min) {
        this.min = min;
    }
}
 
/// <summary>
/// Simple attribute that forces its decorated field to be read-only in the inspector.
/// </summary>
[AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
public class ShowOnlyAttribute : PropertyAttribute {
    public readonly bool onlyRuntime;
 
    /// <summary>
    /// The parameterless form leaves onlyRuntime false, and the other constructor sets it from its
    /// argument.
    /// </summary>
    public ShowOnlyAttribute() {
        this.onlyRuntime = false;
    }
    public ShowOnlyAttribute(bool isOnlyRuntime) {
        this.onlyRuntime = isOnlyRuntime;
    }
}
