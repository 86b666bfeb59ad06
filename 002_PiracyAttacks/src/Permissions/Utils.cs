using System.Threading.Tasks;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;

namespace Permissions
{
    public static class Utils
    {
        /// <summary>
        /// Asks the device for the permission and returns the status that came back for it.
        /// </summary>
        public static async Task<PermissionStatus> CheckPermissions(Permission permission)
        {
            var results = await CrossPermissions.Current.RequestPermissionsAsync(permission);
            return results[permission];
        }
    }
}
