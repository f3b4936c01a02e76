/*
 * Declares one event whose argument is the Exception itself rather than an EventArgs wrapper.
 */
namespace GaldeZa.Services
{
    public interface IUnhandledExceptionSender
    {
        event EventHandler<Exception> UnhandledExceptionThrown;
    }
}
