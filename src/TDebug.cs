/*
 * The game's log.
 */
using UnityEngine;

namespace Briteto
{
    public static class TDebug
    {
        /// <summary>
        /// Forwards each message unchanged to Unity's Debug.Log.
        /// </summary>
        public static void Log(string message)
        {
            Debug.Log(message);
        }
    }
}
