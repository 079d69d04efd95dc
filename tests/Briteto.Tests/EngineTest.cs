using System;
using System.IO;
using UnityEngine;

// The engine stand-in's scene, time and input are shared, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Briteto.Tests
{
    /// <summary>
    /// Each test starts from an empty scene, a fixed random seed and its own save folder.
    /// </summary>
    public abstract class EngineTest
    {
        protected const float FrameTime = 0.125f;

        protected EngineTest()
        {
            Engine.Reset();
            UnityEngine.Random.InitState(1);
            Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "briteto-tests", Guid.NewGuid().ToString());
        }

        /// <summary>
        /// Plays count frames, each with the given input held.
        /// </summary>
        protected static void Frames(int count, params (string name, float value)[] held)
        {
            for (int i = 0; i < count; i++)
            {
                foreach ((string name, float value) in held)
                {
                    Input.Set(name, value);
                }
                Engine.RunFrame(FrameTime);
            }
        }
    }
}
