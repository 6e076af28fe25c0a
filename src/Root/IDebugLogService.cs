/*
 * Logging contract with separate calls for ordinary messages and errors.
 */
namespace Root
{
    public interface IDebugLogService
    {
        void    Log(object obj);
        void    Error(object obj);
    }
}
