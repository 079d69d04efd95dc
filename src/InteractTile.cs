/*
 * A tile that the player holds an interaction on.
 */
namespace Briteto
{
    public class InteractTile : BaseTile
    {
    }
}
