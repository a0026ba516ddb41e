/*
 * Fetches lotto draw results from a web service, stores them as LottoHistory rows through
 * App.Database, and grades ticket numbers against stored draws. GetAllLottoHistory drives the
 * sync: it walks draw numbers up to Constants.LastNo, fetching each with GetLottoHistoryInfo,
 * turning it into a row with ConvertLottoHistory and saving it. GetLastLottoInfo reads the newest
 * draw without storing it. The grading methods read only the database, so a draw that is not
 * synced yet yields null. Methods that touch the network or the database catch exceptions and
 * write them to the console, returning null where they return a value.
 */
using LottoQR.Structor;
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using Xamarin.Forms;

namespace LottoQR
{
    public class Function
    {
        // 공 배경색
        public static Color GetLottoBallEndColor(string number)
        {
            // Parse has no try here, so non-numeric text throws to the caller. Each branch tests
            // only an upper bound: 7 gives Number1Color, 35 gives Number31Color, 45 gives
            // Number41Color, and zero or negatives fall into the first branch.
            int n = Int32.Parse(number);
            // 1~10
            if (n < 11)
            {
                return LottoBallColor.Number1Color;
            }
            // 11~20
            else if(n < 21)
            {
                return LottoBallColor.Number11Color;
            }
            // 21~30
            else if(n < 31)
            {
                return LottoBallColor.Number21Color;
            }
            // 31~40
            else if(n < 41)
            {
                return LottoBallColor.Number31Color;
            }
            else
            {
                return LottoBallColor.Number41Color;
            }
        }

        /// <summary>
        /// Fetches one draw by number. Returns null on an "invalid" reply or on any network or
        /// parse error.
        /// </summary>
        public static LottoAPIInfo GetLottoHistoryInfo(string no)
        {
            try
            {
                // For no "5" this asks for Constants.LottoApiUrl followed by "?drawNo=5".
                string apiUrl = string.Format("{0}?drawNo={1}", Constants.LottoApiUrl, no);

                using (WebClient httpClient = new WebClient())
                {
                    string text = httpClient.DownloadString(apiUrl);
                    // Any reply containing "invalid" anywhere is taken as no such draw, and that
                    // check runs before deserializing.
                    if (text.Contains("invalid"))
                    {
                        return null;
                    }

                    return JsonConvert.DeserializeObject<LottoAPIInfo>(text);
                }

            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
            }
            return null;
        }

        public static LottoInfo GetLottoInfo(string no)
        {
            try
            {
                // Loads every stored draw and filters in memory on the exact NO string, so "0005"
                // does not match a row stored as "5".
                LottoHistory lottoHistory = App.Database.GetLottoHistorys().Where(c => c.NO == no).FirstOrDefault();
                if (lottoHistory == null) { return null; }

                var data = new LottoInfo();
                data.gdate = lottoHistory.DATE;
                data.gno = lottoHistory.NO;
                data.bnum = lottoHistory.NUMBER_BONUS;
                // NUMBER_LIST is the comma-joined six numbers built by ConvertLottoHistory, so
                // this gives the six numbers in stored order.
                data.nums = lottoHistory.NUMBER_LIST.Split(',').ToList<string>();

                return data;

            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
            }
            return null;
        }



        /// <summary>
        /// Wraps one comma-separated ticket in a list and returns its single result, or null when
        /// the draw is not stored or grading failed.
        /// </summary>
        public static CheckConfirmNumber CheckConfirmLottoNumberByDB(string no, string checkNumber)
        {
            var checkNumberList = new List<string>();
            checkNumberList.Add(checkNumber);

            var resultList = CheckConfirmLottoNumberByDB(no, checkNumberList);

            if (resultList == null) { return null; }

            return resultList.FirstOrDefault();
        }

        /// <summary>
        /// Items are cast to string by foreach, so a non-string item throws, and the catch then
        /// returns null for the whole batch.
        /// </summary>
        public static List<CheckConfirmNumber> CheckConfirmLottoNumberByDB(string no, IEnumerable checkNumberList)
        {
            try
            {
                List<CheckConfirmNumber> resultList = new List<CheckConfirmNumber>();

                LottoHistory lottoHistory = App.Database.GetLottoHistory(no);

                if (lottoHistory == null)
                {
                    return null;
                }

                foreach (string item in checkNumberList)
                {
                    // Intersect compares the texts as a set, so "07" does not match "7", and a
                    // number repeated on the ticket counts once.
                    var resultItems = lottoHistory.NUMBER_LIST.Split(',').Intersect(item.Split(','));

                    var result = new CheckConfirmNumber();
                    result.NO = no;
                    // Matches map to ranks as 0 to 2 gives "0", 3 gives "5", 4 gives "4", 6 gives
                    // "1", and 5 is decided by the bonus check.
                    if (resultItems.Count() == 0 || resultItems.Count() == 1 || resultItems.Count() == 2)
                    {
                        result.Rank = "0";
                    }
                    else if (resultItems.Count() == 3)
                    {
                        result.Rank = "5";
                    }
                    else if (resultItems.Count() == 4)
                    {
                        result.Rank = "4";
                    }
                    else if (resultItems.Count() == 5)
                    {
                        // With the bonus added, draw 1,2,3,4,5,6 bonus 7 and ticket 1,2,3,4,5,7
                        // give 6 matches and rank "2", while ticket 1,2,3,4,5,9 stays at 5 and
                        // gets rank "3". The reassignment means the rank-2 WinningNumber includes
                        // the bonus.
                        resultItems = (lottoHistory.NUMBER_LIST + "," + lottoHistory.NUMBER_BONUS).Split(',').Intersect(item.Split(','));
                        if (resultItems.Count() == 6)
                        {
                            result.Rank = "2";
                        }
                        else
                        {
                            result.Rank = "3";
                        }
                    }
                    else if (resultItems.Count() == 6)
                    {
                        result.Rank = "1";
                    }
                    // Intersect keeps the order of the draw list, so matched numbers appear in
                    // draw order, comma-joined.
                    result.WinningNumber = String.Join(",", resultItems);
                    
                    resultList.Add(result);
                }

                return resultList;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
            }
            return null;


        }

        /// <summary>
        /// Integer division drops a short tail: "abcdefg" with size 3 yields "abc" and "def" only.
        /// A size of 0 throws when the range is built, and Substring runs only when the result is
        /// enumerated.
        /// </summary>
        public static IEnumerable<string> Split(string data, int chunkSize)
        {
            return Enumerable.Range(0, data.Length / chunkSize)
                .Select(i => data.Substring(i * chunkSize, chunkSize));
        }

        /// <summary>
        /// Both lists are sorted in place, so callers see them reordered. The comparison ignores
        /// order but counts duplicates: [1,2,2] equals [2,1,2], while [1,2] does not equal [1,2,2].
        /// </summary>
        public static bool CheckEqualList<T>(List<T> data1, List<T> data2)
        {
            data1.Sort();
            data2.Sort();
            return data1.SequenceEqual(data2);
            
        }

        /// <summary>
        /// Downloads the draws after the newest stored one, up to Constants.LastNo. If the table is
        /// empty, it starts from draw 1. Runs on a background thread. A draw that can't be fetched
        /// or any exception ends the run, and draws saved so far are kept.
        /// </summary>
        public static void GetAllLottoHistory()
        {
            try
            {
                // Constants.LastNo has to be set first, as the App constructor does. If it is null
                // or not a number, Parse throws and the catch ends the run with nothing fetched.
                int lastNo = Int32.Parse(Constants.LastNo);

                var lottoHistorys = App.Database.GetLottoHistorys();

                if (lottoHistorys != null && lottoHistorys.Count > 0)
                {
                    int maxNo = lottoHistorys.Max(c => Int32.Parse(c.NO));

                    // When the stored maximum already equals LastNo there is nothing to fetch.
                    // When it is higher, the loop below runs zero times. For example, stored
                    // maximum 900 and LastNo 903 fetch 901, 902 and 903.
                    if (lastNo != maxNo)
                    {
                        // The run stops at the first draw the service does not return, so later
                        // runs, which resume above the highest stored number, fetch it again.
                        for (int i = maxNo + 1; i < lastNo + 1; i++)
                        {
                            var result = GetLottoHistoryInfo(i.ToString());

                            if (result != null)
                            {
                                // A converted row has ID 0, so SaveLottoHistory inserts it.
                                App.Database.SaveLottoHistory(ConvertLottoHistory(result));
                            }
                            else
                            {
                                break;
                            }
                        }
                    }

                }
                else
                {
                    // An empty table is filled from draw 1 through LastNo inclusive, and a LastNo
                    // of 0 fetches nothing.
                    for (int i = 1; i < lastNo + 1; i++)
                    {
                        var result = GetLottoHistoryInfo(i.ToString());

                        if (result != null)
                        {
                            App.Database.SaveLottoHistory(ConvertLottoHistory(result));
                        }
                        else
                        {
                            break;
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
            }
        }

        public static LottoHistory ConvertLottoHistory(LottoAPIInfo lottoHistoryInfo)
        {
            // Groups thousands, so 1234567 becomes "1,234,567", with the separator taken from the
            // current culture. Strings are parsed to Int64 first. An unparseable string, or a
            // value that is neither a string nor a boxed long, fails and becomes "0".
            string currencyFormat = "{0:#,0}";
            Func<Object, string> currencyFormatFunc = delegate (Object inputData) {
                try
                {
                    if (inputData is string)
                    {
                        inputData = Int64.Parse(inputData.ToString());
                    }

                    return string.Format(currencyFormat, (Int64)inputData);
                }
                catch
                {
                    return "0";
                }
            };

            LottoHistory tLottoHistory = new LottoHistory();

            var body = lottoHistoryInfo.body;
            tLottoHistory.NO = body.drawNo.ToString();
            tLottoHistory.NUMBER_1 = body.num1.ToString();
            tLottoHistory.NUMBER_2 = body.num2.ToString();
            tLottoHistory.NUMBER_3 = body.num3.ToString();
            tLottoHistory.NUMBER_4 = body.num4.ToString();
            tLottoHistory.NUMBER_5 = body.num5.ToString();
            tLottoHistory.NUMBER_6 = body.num6.ToString();

            // This comma-joined form is what GetLottoInfo and the grading methods split on.
            tLottoHistory.NUMBER_LIST = String.Join(",", new string[] { tLottoHistory.NUMBER_1, tLottoHistory.NUMBER_2, tLottoHistory.NUMBER_3, tLottoHistory.NUMBER_4, tLottoHistory.NUMBER_5, tLottoHistory.NUMBER_6 });
            tLottoHistory.NUMBER_BONUS = body.bonusNum.ToString();

            tLottoHistory.TOTAL_SELLING = currencyFormatFunc(body.totalSellingPrice);
            tLottoHistory.DATE = body.drawDate;

            // A rank missing from lottoResult leaves its variable null, and the lines below then
            // throw. This method has no catch, so GetAllLottoHistory's handler ends the sync
            // there.
            var first = body.lottoResult.Where(c => c.rank == "FIRST").FirstOrDefault();
            var second = body.lottoResult.Where(c => c.rank == "SECOND").FirstOrDefault();
            var third = body.lottoResult.Where(c => c.rank == "THIRD").FirstOrDefault();
            var fourth = body.lottoResult.Where(c => c.rank == "FOURTH").FirstOrDefault();
            var fifth = body.lottoResult.Where(c => c.rank == "FIFTH").FirstOrDefault();
            tLottoHistory.RESULT1_TOTAL_SELLING = currencyFormatFunc(first.sellingPriceByRank);
            tLottoHistory.RESULT1_WINCNT = currencyFormatFunc(first.winningCnt.ToString());
            tLottoHistory.RESULT1_WINPRICE = currencyFormatFunc(first.winningPriceByRank);
            tLottoHistory.RESULT2_TOTAL_SELLING = currencyFormatFunc(second.sellingPriceByRank);
            tLottoHistory.RESULT2_WINCNT = currencyFormatFunc(second.winningCnt.ToString());
            tLottoHistory.RESULT2_WINPRICE = currencyFormatFunc(second.winningPriceByRank);
            tLottoHistory.RESULT3_TOTAL_SELLING = currencyFormatFunc(third.sellingPriceByRank);
            tLottoHistory.RESULT3_WINCNT = currencyFormatFunc(third.winningCnt.ToString());
            tLottoHistory.RESULT3_WINPRICE = currencyFormatFunc(third.winningPriceByRank);
            tLottoHistory.RESULT4_TOTAL_SELLING = currencyFormatFunc(fourth.sellingPriceByRank);
            tLottoHistory.RESULT4_WINCNT = currencyFormatFunc(fourth.winningCnt.ToString());
            tLottoHistory.RESULT4_WINPRICE = currencyFormatFunc(fourth.winningPriceByRank);
            tLottoHistory.RESULT5_TOTAL_SELLING = currencyFormatFunc(fifth.sellingPriceByRank);
            tLottoHistory.RESULT5_WINCNT = currencyFormatFunc(fifth.winningCnt.ToString());
            tLottoHistory.RESULT5_WINPRICE = currencyFormatFunc(fifth.winningPriceByRank);
            return tLottoHistory;
        }

        /// <summary>
        /// Asking without drawNo returns the newest draw. Only the six numbers, bonus, date and
        /// draw number are kept, and nothing is saved. The result is null on an "invalid" reply or
        /// any error.
        /// </summary>
        public static LottoInfo GetLastLottoInfo()
        {
            try
            {
                string apiUrl = Constants.LottoApiUrl;

                using (WebClient httpClient = new WebClient())
                {
                    string text = httpClient.DownloadString(apiUrl);
                    if (text.Contains("invalid"))
                    {
                        return null;
                    }

                    // A reply that deserializes to null makes .body throw, and the catch turns
                    // that into a null result.
                    var body = JsonConvert.DeserializeObject<LottoAPIInfo>(text).body;

                    return new LottoInfo
                    {
                        gdate = body.drawDate,
                        gno = body.drawNo.ToString(),
                        bnum = body.bonusNum.ToString(),
                        nums = new List<string> { body.num1.ToString(), body.num2.ToString(), body.num3.ToString(), body.num4.ToString(), body.num5.ToString(), body.num6.ToString() }
                    };

                }

            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
            }

            return null;
        }


    }
}
