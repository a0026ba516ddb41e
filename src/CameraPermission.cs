/*
 * Checks the camera permission with the injected IPermissions and, if it is not already granted,
 * asks the user through the static CrossPermissions.Current. It returns true only when the final
 * status is Granted.
 */
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using System.Threading.Tasks;

namespace LottoQR
{
    public class CameraPermission
    {
        private readonly IPermissions permissions;

        public CameraPermission(IPermissions permissions)
        {
            this.permissions = permissions;
        }

        public async Task<bool> RequestCameraPermissionIfNeeded()
        {
            var status = await permissions.CheckPermissionStatusAsync(Permission.Camera);

            if (status != PermissionStatus.Granted)
            {
                await CrossPermissions.Current.ShouldShowRequestPermissionRationaleAsync(Permission.Camera);

                var results = await CrossPermissions.Current.RequestPermissionsAsync(Permission.Camera);
                // The request returns a dictionary keyed by permission, and its camera entry
                // replaces the earlier status.
                status = results[Permission.Camera];
            }

            if (status == PermissionStatus.Granted)
            {
                return true;
            }

            return false;
        }
    }

}
