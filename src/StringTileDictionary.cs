/*
 * Gives SerializableDictionary two concrete Serializable subclasses: string keys to ints, and
 * string keys to item sets.
 */
using System;
using System.Xml.Serialization;
using UnityEngine;
using UnityEngine.Events;

namespace Briteto
{
    [Serializable]
    public class SoundDictionary : SerializableDictionary<string, int> { }

    [Serializable]
    public class CharacterCustomisationItemSets : SerializableDictionary<string, CharacterCustomisationItemSet> { }
}
