/*
 * Scans a lottery ticket QR code, shows its raw text and, once the draw's results are known, fills
 * in the six winning balls and the bonus ball and lists each scanned line with its rank and its
 * matched numbers colored. The constructor wires the scanner, the torch switch and the page's
 * lifecycle events. Appearing starts the camera preview and a blinking scan frame that runs while
 * the preview is on, and Disappearing stops it. Detection results are handled on the main thread
 * because the handler updates controls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using LottoQR.Enums;
using LottoQR.Structor;


namespace LottoQR
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class BarcodePage : ContentPage
	{
		public BarcodePage ()
		{
			InitializeComponent();

			NavigationPage.SetHasNavigationBar(this, false);


			barcodeScanner.BarcodeDetected += BarcodeScanner_BarcodeDetected;
			barcodeScanner.ErrorOccurred += BarcodeScanner_ErrorOccurred;
			flashSwitch.Toggled += FlashSwitch_Toggled;

			this.Appearing += BarcodePage_Appearing;
			this.Disappearing += BarcodePage_Disappearing;

		}

		protected override void OnAppearing()
		{
			base.OnAppearing();

			//Android에서 호출시 번쩍번쩍거리는 현상을 피하고,보이게 하기 위해서 Forms:Device.RuntimePlatform을 사용하였다.
			if (Device.RuntimePlatform == Device.Android)
			{
				// Hiding and then showing the banner inside one queued main-thread action makes it
				// lay out again after the base appearing work has run.
				Device.BeginInvokeOnMainThread(()=> {
					adBanner.IsVisible = false;
					adBanner.IsVisible = true;
				});
			}

		}

		private void BarcodeScanner_ErrorOccurred(ScannerError obj)
		{
		}

		//QR코드가 찍히면 이벤트 발생
		private void BarcodeScanner_BarcodeDetected(BarcodeData obj)
		{
			Device.BeginInvokeOnMainThread(() =>
			{
				barcodeLabel.Text = obj.Data;

				// The ticket data is the segment after the first '='. Text without '=' leaves only
				// the raw text shown, and because that return comes before BeginRefresh, there is
				// no refresh left to end.
				string[] qrData = obj.Data.Split('=');
				if (qrData.Length < 2)
				{
					return;
				}

				scanNumberListView.BeginRefresh();

				string confirmLottoNumbers = qrData[1];

				// Lines are separated by 'm' unless a 'q' appears anywhere. The first segment is
				// the draw number, and parsing it drops leading zeros, so "0912" becomes 912 and
				// then "912".
				char splitChar = 'm';
				if (confirmLottoNumbers.Contains("q"))
				{
					splitChar = 'q';
				}

				string[] qrNumbers = confirmLottoNumbers.Split(splitChar);

				//회차 추출/숫자0 제거
				// A payload that does not start with a draw number is no ticket: only the raw
				// text stays shown.
				if (!int.TryParse(qrNumbers[0], out int no))
				{
					scanNumberListView.EndRefresh();
					return;
				}
				var drawNo = no.ToString();
				
				//회차 정보 가져오기
				var lottoInfo = Function.GetLottoInfo(drawNo);

				string numbers = "";

				if (lottoInfo == null)
				{
					numbers = "(추첨전 입니다.)";
				}
				else
				{
					numbers = "당첨번호 (" + drawNo + "회)";

					string num1 = lottoInfo.nums[0];
					m1Label.Text = num1;
					m1Frame.BackgroundColor = Function.GetLottoBallEndColor(num1);

					string num2 = lottoInfo.nums[1];
					m2Label.Text = num2;
					m2Frame.BackgroundColor = Function.GetLottoBallEndColor(num2);

					string num3 = lottoInfo.nums[2];
					m3Label.Text = num3;
					m3Frame.BackgroundColor = Function.GetLottoBallEndColor(num3);

					string num4 = lottoInfo.nums[3];
					m4Label.Text = num4;
					m4Frame.BackgroundColor = Function.GetLottoBallEndColor(num4);

					string num5 = lottoInfo.nums[4];
					m5Label.Text = num5;
					m5Frame.BackgroundColor = Function.GetLottoBallEndColor(num5);

					string num6 = lottoInfo.nums[5];
					m6Label.Text = num6;
					m6Frame.BackgroundColor = Function.GetLottoBallEndColor(num6);

					string bNum = lottoInfo.bnum;
					bonusLabel.Text = bNum;
					bonusFrame.BackgroundColor = Function.GetLottoBallEndColor(bNum);
				}

				resultLabel.Text = numbers;


				//6등 6개,5등 6개 ...1등 6개 중 하나라도 맞으면 숫자에 색칠하기
				List<ConfirmNumberItem> ConfirmLottoNumber = new List<ConfirmNumberItem>();


				foreach (var confirmItems in qrNumbers.Skip(1))
				{
					#region 한줄 긁히면 색깔이 들어간 보기쉬운 리스트를 보여주자.

					// The first six pieces returned for size 2 are used as the line's numbers, and
					// TrimStart turns "07" into "7", which is how it is shown and compared. A line
					// with fewer than six pieces throws.
					var eNums = Function.Split(confirmItems, 2).ToList();

					//lottoItem을 만든다.(내가 고른 번호만 리스트로 관리하자.)
					var lottoItem = new ConfirmNumberItem();
					lottoItem.NO = drawNo;
					lottoItem.USE_YN = "Y";
					lottoItem.CREATE_TIME = DateTime.Now;

					lottoItem.Text1 = eNums[0].TrimStart('0');
					lottoItem.Color1 = Color.Gray;

					lottoItem.Text2 = eNums[1].TrimStart('0');
					lottoItem.Color2 = Color.Gray;

					lottoItem.Text3 = eNums[2].TrimStart('0');
					lottoItem.Color3 = Color.Gray;

					lottoItem.Text4 = eNums[3].TrimStart('0');
					lottoItem.Color4 = Color.Gray;

					lottoItem.Text5 = eNums[4].TrimStart('0');
					lottoItem.Color5 = Color.Gray;

					lottoItem.Text6 = eNums[5].TrimStart('0');
					lottoItem.Color6 = Color.Gray;

					// The comma-joined list, for example "1,2,3,4,5,6", is what the database check
					// receives for this line.
					lottoItem.NUMBER_LIST = String.Join(",", lottoItem.Text1, lottoItem.Text2, lottoItem.Text3, lottoItem.Text4, lottoItem.Text5, lottoItem.Text6);

					ConfirmLottoNumber.Add(lottoItem);

					#endregion
				}

				if (lottoInfo != null)
				{
					//db에서 같이 확인
					List<CheckConfirmNumber> checkLottoNumber = Function.CheckConfirmLottoNumberByDB(drawNo, ConfirmLottoNumber.Select(c => c.NUMBER_LIST).ToList());

					int i = 0;
					foreach (var item in ConfirmLottoNumber)
					{
						// Results are matched to lines by position, so there must be one result
						// per line, in the same order. Rank "0" means no prize, and any other rank
						// gets " 등" appended, so "3" becomes "3 등".
						var cln = checkLottoNumber[i];

						//맞은 숫자 갯수(cln.CORRECT_COUNT)도 있지만 등수가 이미 정해져있다.
						if (cln.Rank == "0")
						{
							item.Rank = "낙첨";
						}
						else
						{
							item.Rank = cln.Rank + " 등";
						}

						// Only numbers found in the winning list get their ball color, and the
						// rest stay gray.
						string[] winningNumbers = cln.WinningNumber.Split(',');

						if (winningNumbers.Contains(item.Text1))
						{
							item.Color1 = Function.GetLottoBallEndColor(item.Text1);
						}

						if (winningNumbers.Contains(item.Text2))
						{
							item.Color2 = Function.GetLottoBallEndColor(item.Text2);
						}

						if (winningNumbers.Contains(item.Text3))
						{
							item.Color3 = Function.GetLottoBallEndColor(item.Text3);
						}

						if (winningNumbers.Contains(item.Text4))
						{
							item.Color4 = Function.GetLottoBallEndColor(item.Text4);
						}

						if (winningNumbers.Contains(item.Text5))
						{
							item.Color5 = Function.GetLottoBallEndColor(item.Text5);
						}

						if (winningNumbers.Contains(item.Text6))
						{
							item.Color6 = Function.GetLottoBallEndColor(item.Text6);
						}

						i++;

					}
				}

				numberStackLayout.IsVisible = true;
				// The list is assigned only after every color and rank is set. When the draw has
				// no results yet, all balls stay gray and no rank is set.
				scanNumberListView.ItemsSource = ConfirmLottoNumber;
				scanNumberListView.EndRefresh();

			});
		}
		private void FlashSwitch_Toggled(object sender, ToggledEventArgs e)
		{
			// The torch follows the switch state directly.
			barcodeScanner.IsTorchOn = flashSwitch.IsToggled;
		}
		private void Url_Clicked(object sender,EventArgs e)
		{
			if (!string.IsNullOrEmpty(barcodeLabel.Text))
			{
				// Opens the last scanned text as a URI.
				Device.OpenUri(new Uri(barcodeLabel.Text));
			}
		}
		private async void BlinkScanArea()
		{
			// The do-while blinks at least once. Each cycle takes one second, and IsPreviewing is
			// checked only after a cycle, so blinking stops within a second of Disappearing.
			do
			{
				await scanArea.FadeTo(1, 500);
				await scanArea.FadeTo(0, 500);
			}
			while (barcodeScanner.IsPreviewing);
		}
		private void BarcodePage_Appearing(object sender, EventArgs e)
		{
			barcodeScanner.IsPreviewing = true;
			BlinkScanArea();
		}
		private void BarcodePage_Disappearing(object sender, EventArgs e)
		{
			barcodeScanner.IsPreviewing = false;

			Device.BeginInvokeOnMainThread(() =>
			{
			});
		}
	}
}
