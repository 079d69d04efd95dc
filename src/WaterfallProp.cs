/*
 * Builds a two-layer waterfall rising from the prop once it is placed. PropLoaded starts a
 * coroutine that requests two theme-specific materials asynchronously and builds each mesh as soon
 * as its own material has loaded. The back layer sits slightly deeper than the front. When both
 * meshes exist, a looping 3D waterfall sound is placed at the prop, and it is released again when
 * the prop is destroyed.
 */
using System.Collections;
using UnityEngine;

namespace Briteto
{
    public class WaterfallProp : BaseProp
    {
        /// <summary>
        /// Inputs for one mesh built between two points.
        /// </summary>
        public struct MeshHolder
        {
            public Vector3 StartPosition;
            public Vector3 EndPosition;
            public float IntervalDistance;
            public float MeshThickness;
            public string MeshName;

            public MeshHolder(Vector3 startPos, Vector3 endPos, float interval, float thickness, string name)
            {
                StartPosition = startPos;
                EndPosition = endPos;
                IntervalDistance = interval;
                MeshThickness = thickness;
                MeshName = name;
            }
        }

        /// <summary>
        /// Added to the level's mid-point height before scaling, which sets the waterfall's length.
        /// </summary>
        const float MIN_WATERFALL_HEIGHT = 8;

        private AudioSource waterfallAudioSource = null;
        /// <summary>
        /// Minimum and maximum distances for the sound's 3D rolloff.
        /// </summary>
        private Vector2 waterfallAudioMinMaxDist = new Vector2(0.5f, 20f);

        /// <summary>
        /// Front and back mesh objects, filled by the coroutine in the same order as meshHolders.
        /// </summary>
        public GameObject[] WaterfallObjects { get; set; }

        public override void PropLoaded()
        {
            base.PropLoaded();
            // currentLevel and theme used by the coroutine were set on this copy by PlaceProp,
            // which runs before PropLoaded.
            StartCoroutine(GenerateWaterfallCoroutine());
        }

        /// <summary>
        /// Releases the looping sound only if it was obtained, since destruction can happen before
        /// the coroutine finishes.
        /// </summary>
        protected override void OnDestroy()
        {
            if (null != waterfallAudioSource )
                Singleton<AudioManager>.Instance.ReleaseSound(waterfallAudioSource);
        }

        protected IEnumerator GenerateWaterfallCoroutine()
        {
            WaterfallObjects = new GameObject[2];
            ResourceRequest[] requests = new ResourceRequest[2];
            MeshHolder[] meshHolders = new MeshHolder[2];

            Vector3 startPosition = transform.position;
            Vector3 endPosition = startPosition;
            // Rise is (8 + mid-point y) × 3; a mid-point at y = 2 gives a waterfall 30 units tall.
            endPosition.y += (MIN_WATERFALL_HEIGHT + currentLevel.midPosition.transform.position.y) * 3f;
            meshHolders[0] = new MeshHolder(startPosition, endPosition, 2f, 1, "WaterfallFront");
            // The back layer is offset 0.25 deeper on z so it draws behind the front.
            meshHolders[1] = new MeshHolder(startPosition + new Vector3(0, 0, .25f), endPosition + new Vector3(0, 0, .25f ), 2f, 1, "WaterfallBack");

            // Front mesh uses the "_Waterfall02" material and back mesh "_Waterfall01", both
            // prefixed with the theme name.
            requests[0] = Resources.LoadAsync("Materials/Waterfall/" + theme + "_Waterfall02");
            requests[1] = Resources.LoadAsync("Materials/Waterfall/" + theme + "_Waterfall01");

            // Counts meshes still to build; the loop below ends when it reaches zero.
            int counter = meshHolders.Length;

            while(counter > 0)
            {
                for (int i = 0; i < meshHolders.Length; i++)
                {
                    // The null check makes sure each mesh is built only once, whichever request
                    // finishes first.
                    if(WaterfallObjects[i] == null && requests[i].isDone)
                    {
                        Material waterfallMaterial = requests[i].asset as Material;
                        WaterfallObjects[i] = HelperFunctions.CreateMeshBetweenTwoPoints(meshHolders[i].StartPosition, meshHolders[i].EndPosition, meshHolders[i].IntervalDistance, meshHolders[i].MeshThickness, meshHolders[i].MeshName, ref waterfallMaterial);
                        WaterfallObjects[i].transform.parent = transform;
                        counter--;
                    }
                }

                // Waits one frame between polls of the load requests.
                yield return null;
            }

            // The sound starts only after both meshes exist.
            waterfallAudioSource = FlipperAudioManager.Instance.PlaySoundPersistant("OBJ_waterfall_loop");

            if(waterfallAudioSource)
            {
                waterfallAudioSource.transform.position = this.transform.position;
                waterfallAudioSource.loop = true;
                // Full 3D blend so the min and max distances control volume.
                waterfallAudioSource.spatialBlend = 1.0f;
                waterfallAudioSource.minDistance = waterfallAudioMinMaxDist.x;
                waterfallAudioSource.maxDistance = waterfallAudioMinMaxDist.y;
            }
        }
    }
}
