using System;
using Xamarin.Forms;
using LottoQR.Enums;
using LottoQR.Structor;

namespace LottoQR
{
    /// <summary>
    /// The camera scanner view. The platform's camera side shows the preview behind the content,
    /// decodes the formats given at construction and hands each code to OnBarcodeDetected.
    /// </summary>
    public class BarcodeScanner : ContentView
    {
        public static readonly BindableProperty DelayBetweenDetectionsProperty = BindableProperty.Create(propertyName: "DelayBetweenDetections",
            returnType: typeof(int),
            declaringType: typeof(BarcodeScanner),
            defaultValue: 0,
            defaultBindingMode: BindingMode.OneWay);

        public static readonly BindableProperty IsScanningProperty = BindableProperty.Create(propertyName: "IsScanning",
            returnType: typeof(bool),
            declaringType: typeof(BarcodeScanner),
            defaultValue: true,
            defaultBindingMode: BindingMode.OneWay);

        public static readonly BindableProperty ResolutionProperty = BindableProperty.Create(propertyName: "Resolution",
            returnType: typeof(Resolution),
            declaringType: typeof(BarcodeScanner),
            defaultValue: Resolution.Medium,
            defaultBindingMode: BindingMode.OneWay);

        public static readonly BindableProperty IsPreviewingProperty = BindableProperty.Create(propertyName: "IsPreviewing",
            returnType: typeof(bool),
            declaringType: typeof(BarcodeScanner),
            defaultValue: false,
            defaultBindingMode: BindingMode.OneWay);

        public static readonly BindableProperty IsTorchOnProperty = BindableProperty.Create(propertyName: "IsTorchOn",
            returnType: typeof(bool),
            declaringType: typeof(BarcodeScanner),
            defaultValue: false,
            defaultBindingMode: BindingMode.OneWay);

        /// <summary>
        /// Milliseconds that must pass after a code is passed on before the next one is.
        /// </summary>
        public int DelayBetweenDetections
        {
            get { return (int)GetValue(DelayBetweenDetectionsProperty); }
            set { SetValue(DelayBetweenDetectionsProperty, value); }
        }

        public bool IsScanning
        {
            get { return (bool)GetValue(IsScanningProperty); }
            set { SetValue(IsScanningProperty, value); }
        }

        public Resolution Resolution
        {
            get { return (Resolution)GetValue(ResolutionProperty); }
            set { SetValue(ResolutionProperty, value); }
        }

        public bool IsPreviewing
        {
            get { return (bool)GetValue(IsPreviewingProperty); }
            set { SetValue(IsPreviewingProperty, value); }
        }

        public bool IsTorchOn
        {
            get { return (bool)GetValue(IsTorchOnProperty); }
            set { SetValue(IsTorchOnProperty, value); }
        }

        public BarcodeFormat[] BarcodeFormats { get; }

        public event Action<BarcodeData> BarcodeDetected;
        public event Action<ScannerError> ErrorOccurred;

        readonly object detectionLock = new object();
        DateTime lastDetection = DateTime.MinValue;

        public BarcodeScanner(BarcodeFormat[] barcodeFormats)
        {
            BarcodeFormats = barcodeFormats;
        }

        /// <summary>
        /// Called by the camera side with a decoded code, on its own thread. The code is passed on
        /// only while scanning, and not sooner than DelayBetweenDetections after the last one.
        /// </summary>
        public void OnBarcodeDetected(BarcodeData barcodeData)
        {
            lock (detectionLock)
            {
                DateTime now = DateTime.UtcNow;
                if (!IsScanning || (now - lastDetection).TotalMilliseconds < DelayBetweenDetections)
                {
                    return;
                }
                lastDetection = now;
            }
            BarcodeDetected?.Invoke(barcodeData);
        }

        /// <summary>
        /// Called by the camera side when it can't scan.
        /// </summary>
        public void OnErrorOccurred(ScannerError error)
        {
            ErrorOccurred?.Invoke(error);
        }
    }
}
