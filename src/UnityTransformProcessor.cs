/*
 * Transform processor that relies entirely on the base class's generic surrogate conversion.
 */
using UnityEngine;

public class UnityTransformProcessor : SurrogatedSerializationProcessor<Transform, UnityTransformSurrogate>
{
    public UnityTransformProcessor()
    {
    }
}
