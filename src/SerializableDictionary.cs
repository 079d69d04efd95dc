/*
 * A dictionary that the save data and the inspector can serialize.
 */
using System;
using System.Collections.Generic;

namespace Briteto
{
    [Serializable]
    public class SerializableDictionary<TKey, TValue> : Dictionary<TKey, TValue>
    {
    }
}
