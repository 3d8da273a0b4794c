/*
 * Concrete int-to-int UDictionary type so the serializer can store it.
 */
using System;
using AdvancedInspector;

namespace Fentaza.Dreamscapes
{
    [Serializable]public class IntIntDictionary : UDictionary<int,int>{ }
}
