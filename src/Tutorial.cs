/*
 * The game's tutorials, named by eTutorial so that a profile can record the ones completed.
 */
namespace Briteto
{
    public class Tutorial
    {
        public enum eTutorial
        {
            FlipTile,
            MoveTile,
            HoldTile
        }
    }
}
