// Stand-in for the Plugin.Permissions package, which no registry here serves: the phone's
// permission store, with the members the app calls.
using System.Collections.Generic;
using System.Threading.Tasks;
using Plugin.Permissions.Abstractions;

namespace Plugin.Permissions.Abstractions
{
    public enum Permission
    {
        Calendar, Camera, Contacts, Location, Microphone, Phone, Photos, Reminders, Sensors, Sms, Storage
    }

    public enum PermissionStatus
    {
        Unknown, Denied, Granted
    }

    public interface IPermissions
    {
        Task<PermissionStatus> CheckPermissionStatusAsync(Permission permission);
        Task<Dictionary<Permission, PermissionStatus>> RequestPermissionsAsync(params Permission[] permissions);
        bool OpenAppSettings();
    }
}

namespace Plugin.Permissions
{
    public static class CrossPermissions
    {
        public static IPermissions Current { get; } = new PermissionsImplementation();
    }

    /// <summary>
    /// Each permission starts Unknown; a request gives each asked permission the user's answer
    /// and keeps it.
    /// </summary>
    public class PermissionsImplementation : IPermissions
    {
        private readonly Dictionary<Permission, PermissionStatus> statuses = new Dictionary<Permission, PermissionStatus>();

        /// <summary>
        /// What the user answers when asked.
        /// </summary>
        public PermissionStatus UserAnswer { get; set; } = PermissionStatus.Granted;

        /// <summary>
        /// True once the app's settings screen was opened.
        /// </summary>
        public bool SettingsOpened { get; private set; }

        public Task<PermissionStatus> CheckPermissionStatusAsync(Permission permission)
        {
            PermissionStatus status;
            return Task.FromResult(statuses.TryGetValue(permission, out status) ? status : PermissionStatus.Unknown);
        }

        public Task<Dictionary<Permission, PermissionStatus>> RequestPermissionsAsync(params Permission[] permissions)
        {
            var results = new Dictionary<Permission, PermissionStatus>();
            foreach (var permission in permissions)
                results[permission] = statuses[permission] = UserAnswer;
            return Task.FromResult(results);
        }

        public bool OpenAppSettings()
        {
            SettingsOpened = true;
            return true;
        }
    }
}
