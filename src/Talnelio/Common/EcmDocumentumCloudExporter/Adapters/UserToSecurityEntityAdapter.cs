/*
 * Wraps a Documentum user entry as an exporter user, passing user_login_name as both of the first
 * two constructor arguments, followed by user_name and user_address; the entry is kept in a field.
 */
using Talnelio.Common.EcmDocumentumCloudExporter.Extensions;
using Talnelio.Common.EcmExporter;

namespace Talnelio.Common.EcmDocumentumCloudExporter.Adapters
{
    public class UserToSecurityEntityAdapter : User
    {
        private readonly Emc.Documentum.Rest.DataModel.Entry<Emc.Documentum.Rest.DataModel.User> _user;

        public UserToSecurityEntityAdapter(Emc.Documentum.Rest.DataModel.Entry<Emc.Documentum.Rest.DataModel.User> user)
            : base(user.Content.GetPropertyString("user_login_name"), user.Content.GetPropertyString("user_login_name"), user.Content.GetPropertyString("user_name"), user.Content.GetPropertyString("user_address"))
        {
            _user = user;
        }
    }
}
