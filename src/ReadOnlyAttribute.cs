using UnityEngine;

/// <summary>
/// Marks a field as shown but not edited in the inspector; it changes nothing at runtime.
/// </summary>
public class ReadOnlyAttribute : PropertyAttribute
{
}
