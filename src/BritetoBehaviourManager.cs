/*
 * Calls UpdateScript on every registered behaviour in its Update and LateUpdateScript in its
 * LateUpdate. It makes itself the first time anything registers. A behaviour that is removed while
 * a list is being run is not called after its removal, and the others are each called once.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Briteto
{
    public class BritetoBehaviourManager : Singleton<BritetoBehaviourManager>
    {
        private readonly UpdateList updateList = new UpdateList();
        private readonly UpdateList lateUpdateList = new UpdateList();

        public static void AddUpdate(BritetoBehaviour behaviour)
        {
            Instance.updateList.Add(behaviour);
        }

        /// <summary>
        /// Does not make the manager: with none there is nothing to remove from.
        /// </summary>
        public static void RemoveUpdate(BritetoBehaviour behaviour)
        {
            if (instance != null)
            {
                instance.updateList.Remove(behaviour);
            }
        }

        public static void AddLateUpdate(BritetoBehaviour behaviour)
        {
            Instance.lateUpdateList.Add(behaviour);
        }

        public static void RemoveLateUpdate(BritetoBehaviour behaviour)
        {
            if (instance != null)
            {
                instance.lateUpdateList.Remove(behaviour);
            }
        }

        void Update()
        {
            updateList.Run(behaviour => behaviour.UpdateScript());
        }

        void LateUpdate()
        {
            lateUpdateList.Run(behaviour => behaviour.LateUpdateScript());
        }

        private class UpdateList
        {
            private readonly List<BritetoBehaviour> behaviours = new List<BritetoBehaviour>();

            /// <summary>
            /// Index of the behaviour being called while Run goes through the list, otherwise -1.
            /// </summary>
            private int current = -1;

            public void Add(BritetoBehaviour behaviour)
            {
                if (!behaviours.Contains(behaviour))
                {
                    behaviours.Add(behaviour);
                }
            }

            /// <summary>
            /// Removing at or before the running index moves the index back with the list, so the
            /// next behaviour is neither skipped nor called again.
            /// </summary>
            public void Remove(BritetoBehaviour behaviour)
            {
                int index = behaviours.IndexOf(behaviour);

                if (index >= 0)
                {
                    behaviours.RemoveAt(index);

                    if (index <= current)
                    {
                        current--;
                    }
                }
            }

            public void Run(System.Action<BritetoBehaviour> call)
            {
                for (current = 0; current < behaviours.Count; current++)
                {
                    call(behaviours[current]);
                }

                current = -1;
            }
        }
    }
}
