/*
 * Adds a critter to a placed prop with a 75% chance by loading a prefab named after Type from
 * Resources asynchronously. The critter is parented to the prop, starts its flutter animation at a
 * random point and gets a wobble effect.
 */
using System.Collections;
using UnityEngine;

namespace Briteto
{
    public class CritterProp : BaseProp
    {
        public enum CritterType
        {
            Bee
        }

        public CritterType Type;

        public override void PropLoaded()
        {
            base.PropLoaded();

            // Sometimes not spawn the critter
            if (Random.value <= .75f)
            {
                // Runs as a coroutine so the asynchronous load can be awaited without blocking the
                // frame.
                StartCoroutine(LoadCritterCoroutine());
            }
        }

        protected IEnumerator LoadCritterCoroutine()
        {
            // Resource path comes from the enum name, e.g. "Props/Critters/Bee".
            ResourceRequest req = Resources.LoadAsync("Props/Critters/" + Type);

            // Resumes once the asynchronous load has finished.
            yield return req;

            GameObject beeCritterResource = req.asset as GameObject;

            // A missing or non-GameObject resource simply leaves the prop without a critter.
            if (beeCritterResource != null)
            {
                // Animation
                GameObject bee = GameObject.Instantiate(beeCritterResource);

                // Position
                bee.transform.SetParent(transform, false);
                // Local offset under the prop, so the critter moves with it.
                bee.transform.localPosition = new Vector3(0, 0.2f, 2);

                // Animation
                Animator beeAnimator = bee.GetComponent<Animator>();

                if (beeAnimator)
                {
                    // A random normalised start time keeps several critters from flapping in step.
                    beeAnimator.Play("flutter", 0, Random.value);
                }

                // Wiggle
                FlipperEffectManager.PreciseWobble(this, bee, new Vector3(.25f, .15f, 0), new Vector3(.5f, .5f, 0), new Vector3(.15f, .15f, 0), new Vector3(.5f, .5f, 0));
            }
        }
    }
}
