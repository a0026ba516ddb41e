// Stand-in for the Plugin.Permissions package, which NuGet does not serve: only the members the
// app calls. It remembers each permission's status and puts a request to the phone's user through
// CrossPermissions.AskUser, which the host (here the stand-in phone) fills.
using Plugin.Permissions.Abstractions;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Plugin.Permissions.Abstractions
{
    public enum Permission
    {
        Camera
    }

    public enum PermissionStatus
    {
        Granted,
        Denied,
        Unknown
    }

    public interface IPermissions
    {
        Task<PermissionStatus> CheckPermissionStatusAsync(Permission permission);
        Task<bool> ShouldShowRequestPermissionRationaleAsync(Permission permission);
        Task<Dictionary<Permission, PermissionStatus>> RequestPermissionsAsync(params Permission[] permissions);
    }
}

namespace Plugin.Permissions
{
    public static class CrossPermissions
    {
        /// <summary>
        /// Asks the user for a permission and answers true when it is allowed. While it is unset,
        /// every request is denied.
        /// </summary>
        public static Func<Permission, Task<bool>> AskUser { get; set; }

        public static IPermissions Current { get; } = new PermissionsImplementation();
    }

    public class PermissionsImplementation : IPermissions
    {
        readonly Dictionary<Permission, PermissionStatus> statuses = new Dictionary<Permission, PermissionStatus>();

        public Task<PermissionStatus> CheckPermissionStatusAsync(Permission permission)
        {
            lock (statuses)
            {
                return Task.FromResult(statuses.TryGetValue(permission, out var status) ? status : PermissionStatus.Unknown);
            }
        }

        public async Task<bool> ShouldShowRequestPermissionRationaleAsync(Permission permission)
        {
            return await CheckPermissionStatusAsync(permission) == PermissionStatus.Denied;
        }

        public async Task<Dictionary<Permission, PermissionStatus>> RequestPermissionsAsync(params Permission[] permissions)
        {
            var results = new Dictionary<Permission, PermissionStatus>();
            foreach (var permission in permissions)
            {
                var askUser = CrossPermissions.AskUser;
                bool allowed = askUser != null && await askUser(permission);
                results[permission] = allowed ? PermissionStatus.Granted : PermissionStatus.Denied;
                lock (statuses)
                {
                    statuses[permission] = results[permission];
                }
            }
            return results;
        }
    }
}
