using UnityEngine;

/// <summary>String helpers the files call without a using, as an extension or a static call.</summary>
public static class ExtensionString
{
    public static bool IsNotEmpty(this string value)
    {
        return !string.IsNullOrEmpty(value);
    }
}

public static class ExtensionVector3
{
    /// <summary>True when the two points are no farther apart than epsilon.</summary>
    public static bool Compare(this Vector3 a, Vector3 b, double epsilon = 0.00001)
    {
        return (a - b).magnitude <= epsilon;
    }
}

public static class ExtensionTransform
{
    /// <summary>Turns the transform about z so that its right side faces the target.</summary>
    public static void LookAt2D(this Transform transform, Vector2 target, Vector3 up)
    {
        Vector3 position = transform.position;
        float angle = (float)(System.Math.Atan2(target.y - position.y, target.x - position.x) * 180.0 / System.Math.PI);
        transform.rotation = Quaternion.Euler(0f, 0f, angle);
    }
}
