/*
 * Holds one settable reference to the current active TTMatchModel.
 */
namespace Fentaza.Framework
{
    public interface ITTMatchmakingRepositoryModel
    {
        TTMatchModel currentActiveMatch { get; set; }
    }
}
