/*
 * Returns a copy of a Vector3 with the given components replaced, for example v.With(y: 0).
 */
using UnityEngine;

public static class Vector3Extensions
{
    public static Vector3 With(this Vector3 original, float? x = null, float? y = null, float? z = null)
    { // use nullable types https://msdn.microsoft.com/en-us/library/1t3y8s4s.aspx
        return new Vector3(x ?? original.x, y ?? original.y, z ?? original.z);
    }
}
