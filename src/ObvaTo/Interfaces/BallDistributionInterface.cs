/*
 * Declares one contract: a parameterless void method that adds balls.
 */
namespace ObvaTo.Interfaces
{
    public interface BallDistributionInterface
    {
        void AddBalls();
    }
}
