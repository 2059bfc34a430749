// Stand-in for RotaryHeart's SerializableDictionary plugin (an inspector-editable dictionary): here a
// plain Dictionary marked serializable.
using System.Collections.Generic;

namespace RotaryHeart.Lib.SerializableDictionary
{
    [System.Serializable]
    public class SerializableDictionaryBase<TKey, TValue> : Dictionary<TKey, TValue>
    {
    }
}
