/*
 * Runs the start page, where a scan button asks for camera permission and, once it is granted,
 * opens a barcode page; if permission is refused, it shows an alert instead. On Android, the ad
 * banner's visibility is reset each time the page appears.
 */
using System;
using System.Linq;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LottoQR
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainPage : ContentPage
    {
        public MainPage()
        {
            InitializeComponent();

            NavigationPage.SetHasNavigationBar(this, false);

            this.scanButton.Clicked += ScanButton_Clicked;
        }

        private async void ScanButton_Clicked(object sender, EventArgs e)
        {
            // A new permission wrapper is built on every click, around the plugin's shared current
            // instance.
            CameraPermission permission = new CameraPermission(Plugin.Permissions.CrossPermissions.Current);
           
            if (await permission.RequestCameraPermissionIfNeeded())
            {
                // Skips the push when the top page is already a BarcodePage, so repeated taps
                // don't stack duplicate pages.
                if (!(this.Navigation.NavigationStack.LastOrDefault() is BarcodePage))
                {
                    await Navigation.PushAsync(new BarcodePage());
                }
            }
            else
            {
                await DisplayAlert("오류", "카메라 접근 권한 없음", "확인");
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            if (Device.RuntimePlatform == Device.Android)
            {
                // Queued onto the main thread because it changes a view's visibility.
                Device.BeginInvokeOnMainThread(() =>
                {
                    this.adBanner.IsVisible = false;
                    this.adBanner.IsVisible = true;
                });
            }
        }
    }
}
