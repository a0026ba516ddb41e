/*
 * Drives the whole App through Phone.Phone with text gestures and screen dumps. AppStore and
 * Constants.LottoApiUrl are shared state, so the class is in the App collection. Each test starts
 * from a cleared store. Start replaces any running phone and waits for the background history
 * sync, and Dispose restores the service URL.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using LottoQR.Enums;
using LottoQR.Structor;
using Xunit;

namespace LottoQR.Tests
{
    /// <summary>
    /// The real App hosted by the stand-in phone, against the stand-in results service.
    /// </summary>
    [Collection("App")]
    public class PhoneTests : IDisposable
    {
        /// <summary>
        /// Collects everything the phone writes, such as alerts, torch and open events, for the
        /// later Contains checks.
        /// </summary>
        readonly StringWriter output = new StringWriter();
        Phone.Phone phone;

        public PhoneTests()
        {
            AppStore.Clear();
        }

        string Start()
        {
            phone?.Stop();
            phone = new Phone.Phone(TextWriter.Synchronized(output));
            string screen = phone.Start();
            // Joining the sync thread makes LastNo and the stored history final before the caller
            // asserts on them.
            Constants.LottoHistoryThread.Join();
            return screen;
        }

        public void Dispose()
        {
            phone?.Stop();
            // Resets the URL in case a test set it to the unreachable address and failed before
            // restoring it.
            Constants.LottoApiUrl = AppStore.ServiceUrl;
        }

        [Fact]
        public void AFreshInstallStartsOfflineThenSyncsFromDrawOne()
        {
            Constants.LottoApiUrl = AppStore.UnreachableUrl;
            Assert.Contains("[스 캔 하 기]", Start());
            // While offline, LastNo stays 0 and nothing is stored. The next start, online, fetches
            // draws 1 to 5.
            Assert.Equal("0", Constants.LastNo);
            Assert.Empty(App.Database.GetLottoHistorys());

            Constants.LottoApiUrl = AppStore.ServiceUrl;
            Assert.Contains("[스 캔 하 기]", Start());
            Assert.Equal("5", Constants.LastNo);
            Assert.Equal(new[] { "1", "2", "3", "4", "5" }, App.Database.GetLottoHistorys().Select(c => c.NO).OrderBy(c => c));
        }

        [Fact]
        public void ScansATicketAfterTheCameraIsAllowed()
        {
            Start();
            phone.Gesture("tap 스 캔 하 기");
            // Denying the camera shows an error alert and stays on the main page. Allowing it on
            // the next tap turns the preview on.
            phone.Gesture("deny");
            Assert.Contains("alert: 오류 | 카메라 접근 권한 없음 | [확인]", output.ToString());
            Assert.IsType<MainPage>(phone.CurrentPage);

            phone.Gesture("tap 스 캔 하 기");
            Assert.Contains("camera preview: on", phone.Gesture("allow"));
            var scanner = (BarcodeScanner)phone.CurrentPage.FindByName("barcodeScanner");

            string ticket = "http://m.example.kr/?v=0005q061218253643q061218253603q061218253640q061218254401q061218404142q0102030405071234567890";
            var screen = phone.Gesture("camera " + ticket).Split(Environment.NewLine);
            Assert.Contains("당첨번호 (5회)", screen);
            // Only matched numbers keep their band colour and misses are Gray. Bonus 3 is coloured
            // on the second-rank row but Gray on the losing row.
            Assert.Contains("(6 Orange) (12 RoyalBlue) (18 RoyalBlue) (25 Red) (36 Gray) (43 Green) + (3 Orange)", screen);
            Assert.Equal(new[]
            {
                "(6 Orange) (12 RoyalBlue) (18 RoyalBlue) (25 Red) (36 Gray) (43 Green) 1 등",
                "(6 Orange) (12 RoyalBlue) (18 RoyalBlue) (25 Red) (36 Gray) (3 Orange) 2 등",
                "(6 Orange) (12 RoyalBlue) (18 RoyalBlue) (25 Red) (36 Gray) (40 Gray) 3 등",
                "(6 Orange) (12 RoyalBlue) (18 RoyalBlue) (25 Red) (44 Gray) (1 Gray) 4 등",
                "(6 Orange) (12 RoyalBlue) (18 RoyalBlue) (40 Gray) (41 Gray) (42 Gray) 5 등",
                "(1 Gray) (2 Gray) (3 Gray) (4 Gray) (5 Gray) (7 Gray) 낙첨",
            }, screen.Skip(screen.Length - 6));

            Assert.Contains("switch: on", phone.Gesture("switch"));
            Assert.True(scanner.IsTorchOn);
            Assert.Contains("torch: on", output.ToString());

            phone.Gesture("tap 클릭");
            Assert.Contains("open: " + ticket, output.ToString());

            // For a draw the service does not have yet, the page shows the before-draw notice and
            // every ball is Gray.
            screen = phone.Gesture("camera http://m.example.kr/?v=0006q061218253643").Split(Environment.NewLine);
            Assert.Contains("(추첨전 입니다.)", screen);
            Assert.Equal("(6 Gray) (12 Gray) (18 Gray) (25 Gray) (36 Gray) (43 Gray)", screen.Last());

            // Waits out the scanner's detection delay so the next code is not dropped before it
            // reaches the page.
            Thread.Sleep(scanner.DelayBetweenDetections);
            screen = phone.Gesture("camera https://example.com/search?q=lotto").Split(Environment.NewLine);
            Assert.DoesNotContain("app error", output.ToString());
            // A code that is not a ticket raises no app error and leaves the previous result on
            // screen.
            Assert.Equal("(6 Gray) (12 Gray) (18 Gray) (25 Gray) (36 Gray) (43 Gray)", screen.Last());

            phone.Gesture("back");
            Assert.False(scanner.IsPreviewing);
            Assert.IsType<MainPage>(phone.CurrentPage);
        }
    }

    public class BarcodeScannerTests
    {
        [Fact]
        public void PassesCodesOnOnlyWhileScanningAndNotTooSoon()
        {
            // Scanning starts switched off, so the first detection is ignored, and detections less
            // than 300 ms apart are throttled.
            var scanner = new BarcodeScanner(new[] { BarcodeFormat.QrCode }) { DelayBetweenDetections = 300, IsScanning = false };
            int passed = 0;
            scanner.BarcodeDetected += data => passed++;
            var code = new BarcodeData(BarcodeFormat.QrCode, "v=0005q061218253643");

            scanner.OnBarcodeDetected(code);
            Assert.Equal(0, passed);
            scanner.IsScanning = true;
            scanner.OnBarcodeDetected(code);
            scanner.OnBarcodeDetected(code);
            // Of the two back-to-back detections, only the first passes. After 350 ms, which is
            // past the delay, another one gets through.
            Assert.Equal(1, passed);
            Thread.Sleep(350);
            scanner.OnBarcodeDetected(code);
            Assert.Equal(2, passed);
        }
    }
}
