/*
 * Declares a contract that builds a LevelConfig from an integer level number.
 */
using ObvaTo.Utils;

namespace ObvaTo.Interfaces
{
    public interface SublevelFactoryInterface
    {
        LevelConfig CreateSublevel(int level);
    }
}
