// Stand-in for Unity's UnityEngine.Serialization namespace, which HeadLookController imports.
using System;

namespace UnityEngine.Serialization
{
    public class FormerlySerializedAsAttribute : Attribute
    {
    }
}
