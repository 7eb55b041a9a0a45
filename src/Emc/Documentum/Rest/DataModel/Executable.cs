using Emc.Documentum.Rest.Net;

namespace Emc.Documentum.Rest.DataModel
{
    /// <summary>
    ///    This interface represents an executable in Documentum context.
    ///    The Documentum API implementation having this interface follow
    ///    the Command design pattern
    /// </summary>
    public interface Executable
    {
        /// <summary>
        /// Set the Rest API client which is having the capability to perform
        /// the executable's execrequest with the Documentum repository
        /// </summary>
        /// <param name="client">The Rest API client</param>
        void SetClient(RestController client);
    }
}
