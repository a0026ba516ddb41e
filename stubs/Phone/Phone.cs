// Stand-in for the phone that hosts the app: what the Xamarin.Forms Android platform does around
// the real App (Forms.Init, LoadApplication, page lifecycle, alerts), the camera behind
// BarcodeScanner and the permission dialog. A user drives it with gestures, one a line:
//   tap TEXT | switch | camera TEXT | back | allow | deny
// and after each gesture it prints the screen: labels, buttons, the switch, balls and list rows.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using LottoQR;
using LottoQR.Enums;
using LottoQR.Structor;
using Plugin.Permissions;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Phone
{
    public class Phone
    {
        /// <summary>
        /// How long the UI thread runs after a gesture before the screen is printed.
        /// </summary>
        const int SettleMilliseconds = 500;

        readonly TextWriter output;
        readonly UiThread ui;
        TaskCompletionSource<bool> permissionAnswer;

        public App App { get; private set; }

        public Phone(TextWriter output)
        {
            this.output = output;
            ui = new UiThread(output);
        }

        NavigationPage Navigation => (NavigationPage)App.MainPage;

        public Page CurrentPage => ui.Invoke(() => Navigation.CurrentPage);

        /// <summary>
        /// Forms.Init, then LoadApplication(new App()) on the UI thread, then the first page appears.
        /// </summary>
        public string Start()
        {
            Device.PlatformServices = new PhonePlatformServices(ui, output);
            DependencyService.Register<ISystemResourcesProvider, PhoneSystemResources>();
            Device.SetIdiom(TargetIdiom.Phone);
            Ticker.SetDefault(new PhoneTicker(ui));
            CrossPermissions.AskUser = AskUser;
            MessagingCenter.Subscribe<Page, AlertArguments>(this, Page.AlertSignalName, ShowAlert);

            ui.Invoke(() =>
            {
                App = new App();
                Navigation.Pushed += (sender, e) =>
                {
                    var stack = Navigation.Navigation.NavigationStack;
                    stack[stack.Count - 2].SendDisappearing();
                    Show(e.Page);
                };
                Navigation.Popped += (sender, e) =>
                {
                    e.Page.SendDisappearing();
                    Navigation.CurrentPage.SendAppearing();
                };
                // Pages get IsPlatformEnabled set by hand here and in Show, where on Android the
                // renderers set it as each page is attached.
                Navigation.IsPlatformEnabled = true;
                Show(Navigation);
                return true;
            });
            return Settle();
        }

        void Show(Page page)
        {
            page.IsPlatformEnabled = true;
            if (page is NavigationPage navigation)
            {
                navigation.CurrentPage.IsPlatformEnabled = true;
            }
            foreach (var scanner in Elements(page).OfType<BarcodeScanner>())
            {
                scanner.PropertyChanged += (sender, e) =>
                {
                    if (e.PropertyName == BarcodeScanner.IsTorchOnProperty.PropertyName)
                    {
                        // The torch only prints its state, and no light is switched.
                        output.WriteLine("torch: " + (scanner.IsTorchOn ? "on" : "off"));
                    }
                };
            }
            page.SendAppearing();
        }

        void ShowAlert(Page page, AlertArguments alert)
        {
            output.WriteLine("alert: {0} | {1} | [{2}]", alert.Title, alert.Message, alert.Cancel);
            // Every alert is printed and closed at once with false, whatever its buttons are,
            // instead of waiting for the user as the Android dialog does.
            alert.SetResult(false);
        }

        Task<bool> AskUser(Plugin.Permissions.Abstractions.Permission permission)
        {
            output.WriteLine("permission: allow LottoQR to use the {0}? (allow/deny)", permission);
            permissionAnswer = new TaskCompletionSource<bool>();
            return permissionAnswer.Task;
        }

        /// <summary>
        /// Does one gesture, lets the UI thread run a moment and returns the screen.
        /// </summary>
        public string Gesture(string line)
        {
            string[] parts = line.Trim().Split(' ', 2);
            string text = parts.Length > 1 ? parts[1].Trim() : "";
            switch (parts[0])
            {
                case "tap":
                    ui.Invoke(() => Tap(text));
                    break;
                case "switch":
                    ui.Invoke(() =>
                    {
                        var flash = Elements(Navigation.CurrentPage).OfType<Switch>().FirstOrDefault();
                        if (flash != null)
                        {
                            flash.IsToggled = !flash.IsToggled;
                        }
                        return flash != null;
                    });
                    break;
                case "camera":
                    PointCamera(text);
                    break;
                case "back":
                    if (!ui.Invoke(() => Navigation.SendBackButtonPressed()))
                    {
                        // When the navigation stack has nothing to pop, this only prints a line.
                        // On Android the back press would then go on to close the app's activity.
                        output.WriteLine("back: nothing to go back to");
                    }
                    break;
                case "allow":
                case "deny":
                    if (permissionAnswer == null || !permissionAnswer.TrySetResult(parts[0] == "allow"))
                    {
                        output.WriteLine("no permission is asked for");
                    }
                    break;
                default:
                    output.WriteLine("gestures: tap TEXT | switch | camera TEXT | back | allow | deny");
                    break;
            }
            return Settle();
        }

        bool Tap(string text)
        {
            foreach (var element in Elements(Navigation.CurrentPage))
            {
                if (element is Button button && button.Text == text)
                {
                    button.SendClicked();
                    return true;
                }
                if (element is Label label)
                {
                    var tappable = label.FormattedText?.Spans.Where(span => span.Text?.Trim() == text).Select(span => span.GestureRecognizers).FirstOrDefault()
                        ?? (label.Text == text ? label.GestureRecognizers : null);
                    var recognizer = tappable?.OfType<TapGestureRecognizer>().FirstOrDefault();
                    if (recognizer != null)
                    {
                        recognizer.SendTapped(label);
                        return true;
                    }
                }
            }
            output.WriteLine("nothing to tap shows: " + text);
            return false;
        }

        /// <summary>
        /// The camera sees a code: while the scanner previews, it hands the scanner the text as a
        /// decoded QR code from a camera thread.
        /// </summary>
        void PointCamera(string text)
        {
            var scanner = ui.Invoke(() => Elements(Navigation.CurrentPage).OfType<BarcodeScanner>().FirstOrDefault());
            // The camera here yields only a QR code holding the typed text, and only while the
            // scanner previews. No other format is ever produced, even when the scanner asks for
            // it.
            if (scanner == null || !scanner.IsPreviewing || !scanner.BarcodeFormats.Contains(BarcodeFormat.QrCode))
            {
                output.WriteLine("camera: off");
                return;
            }
            var camera = new Thread(() => scanner.OnBarcodeDetected(new BarcodeData(BarcodeFormat.QrCode, text))) { Name = "Camera" };
            camera.Start();
            camera.Join();
        }

        string Settle()
        {
            Thread.Sleep(SettleMilliseconds);
            return ui.Invoke(() => string.Join(Environment.NewLine, Draw(Navigation.CurrentPage)));
        }

        public void Stop()
        {
            MessagingCenter.Unsubscribe<Page, AlertArguments>(this, Page.AlertSignalName);
            ui.Stop();
        }

        static IEnumerable<Element> Elements(Element element)
        {
            if (element is VisualElement visual && !visual.IsVisible)
            {
                yield break;
            }
            yield return element;
            foreach (var child in ((IElementController)element).LogicalChildren)
            {
                foreach (var descendant in Elements(child))
                {
                    yield return descendant;
                }
            }
        }

        /// <summary>
        /// The visible screen, a line each; a horizontal row of views is drawn on one line.
        /// </summary>
        static List<string> Draw(Element element)
        {
            var lines = new List<string>();
            if (element is VisualElement visual && !visual.IsVisible)
            {
                return lines;
            }
            switch (element)
            {
                case Label label:
                    string text = label.FormattedText != null ? string.Concat(label.FormattedText.Spans.Select(span => span.Text)) : label.Text;
                    if (!string.IsNullOrEmpty(text))
                    {
                        lines.Add(text);
                    }
                    return lines;
                case TextShadowButton ball:
                    lines.Add(string.Format("({0} {1})", ball.Text, ColorName(ball.BackgroundColor)));
                    return lines;
                case Button button:
                    lines.Add("[" + button.Text + "]");
                    return lines;
                case Switch flash:
                    lines.Add("switch: " + (flash.IsToggled ? "on" : "off"));
                    return lines;
                case Frame ball when ball.Content is Label number:
                    lines.Add(string.Format("({0} {1})", number.Text, ColorName(ball.BackgroundColor)));
                    return lines;
                case BarcodeScanner scanner:
                    lines.Add("camera preview: " + (scanner.IsPreviewing ? "on" : "off"));
                    return lines;
                case ListView list:
                    foreach (var cell in list.TemplatedItems.OfType<ViewCell>())
                    {
                        lines.AddRange(Draw(cell.View));
                    }
                    return lines;
            }
            var children = ((IElementController)element).LogicalChildren.Select(Draw).Where(child => child.Count > 0).ToList();
            if (element is StackLayout row && row.Orientation == StackOrientation.Horizontal && !row.Children.OfType<ListView>().Any())
            {
                lines.Add(string.Join(" ", children.SelectMany(child => child)));
            }
            else
            {
                children.ForEach(lines.AddRange);
            }
            return lines;
        }

        static readonly FieldInfo[] namedColors = typeof(Color).GetFields(BindingFlags.Public | BindingFlags.Static).Where(field => field.FieldType == typeof(Color)).ToArray();

        public static string ColorName(Color color)
        {
            var named = namedColors.FirstOrDefault(field => (Color)field.GetValue(null) == color);
            return named != null ? named.Name : string.Format("#{0:X2}{1:X2}{2:X2}", (int)(color.R * 255), (int)(color.G * 255), (int)(color.B * 255));
        }
    }
}
