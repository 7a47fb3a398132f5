/*
 * Declares a platform hook for closing the running application.
 */
namespace NorteRix
{
    public interface ICloseApplication
    {
        void closeApplication();
    }
}
