/*
 * One set of the character's customisation items.
 */
using System;

namespace Briteto
{
    [Serializable]
    public class CharacterCustomisationItemSet
    {
    }
}
