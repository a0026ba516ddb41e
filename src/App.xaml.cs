using System;
using System.IO;
using System.Linq;
using System.Threading;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using LottoQR.Structor;
using LottoQR;

namespace LottoQR
{
    public partial class App : Application
    {
        public static int ScreenHeight { get; set; }
        public static int ScreenWidth { get; set; }

        static LottoDatabase database;

        /// <summary>
        /// Created on first access and reused afterwards. The file sits in the personal documents
        /// folder under Constants.DBFileName.
        /// </summary>
        public static LottoDatabase Database
        {
            get
            {
                if (database == null)
                {
                    database = new LottoDatabase(Path.Combine
                        (Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments),
                        Constants.DBFileName));
                }
                return database;
            }
        }

        public App()
        {
            InitializeComponent();

            //마지막로또 정보 가져오기
            Constants.LastNo = Database.GetLottoHistorys().Select(c => Int32.Parse(c.NO)).DefaultIfEmpty().Max().ToString();
            LottoInfo TLottoInfo = Function.GetLastLottoInfo();
            // When the online lookup fails, the newest stored draw is used instead, so LastNo
            // stays at the highest number already in the database ("0" on an empty one).
            if (TLottoInfo == null && Database.GetLottoHistory(Constants.LastNo) != null)
            {
                LottoHistory tLottoHistory = Database.GetLottoHistory(Constants.LastNo);
                TLottoInfo = new LottoInfo();
                TLottoInfo.gdate = tLottoHistory.DATE;
                TLottoInfo.gno = tLottoHistory.NO;
                TLottoInfo.bnum = tLottoHistory.NUMBER_BONUS;
                TLottoInfo.nums = tLottoHistory.NUMBER_LIST.Split(',').ToList<string>();
            }
            if (TLottoInfo != null)
            {
                // The online draw number replaces the stored maximum and sets how far the
                // background sync fetches.
                Constants.LastNo = TLottoInfo.gno; //로또 최대 회수 정보 추가
            }

            //역대 로또 정보 동기화
            Constants.LottoHistoryThread = new Thread(new ThreadStart(() => {
                Function.GetAllLottoHistory();
            }));
            // Started only after LastNo is final, because GetAllLottoHistory reads it once at the
            // start. The main page is built without waiting for the sync.
            Constants.LottoHistoryThread.Start();
            
            MainPage = new NavigationPage(new MainPage());
        }

        protected override void OnStart()
        {
            // Handle when your app starts
        }

        protected override void OnSleep()
        {
            // Handle when your app sleeps
        }

        protected override void OnResume()
        {
            // Handle when your app resumes
        }
    }
}
