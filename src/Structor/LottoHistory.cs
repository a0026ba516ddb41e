/*
 * sqlite-net table row for one draw round. It holds the numbers, bonus, date and total sales, plus
 * sales, winner count and prize for each of five RESULT groups, all stored as strings.
 */
using SQLite;
using System;
using System.Collections.Generic;

namespace LottoQR.Structor
{
    public class LottoHistory
    {
        /// <summary>
        /// SQLite assigns ID on insert, and sqlite-net writes the new key back into the object.
        /// </summary>
        [PrimaryKey, AutoIncrement]
        public int ID { get; set; }
        public string NO { get; set; }
        public string NUMBER_LIST { get; set; }
        /// <summary>
        /// The numbers exist both joined in NUMBER_LIST and split into NUMBER_1 to NUMBER_6, and
        /// nothing here keeps them in step, so writers must set both.
        /// </summary>
        public string NUMBER_1 { get; set; }
        public string NUMBER_2 { get; set; }
        public string NUMBER_3 { get; set; }
        public string NUMBER_4 { get; set; }
        public string NUMBER_5 { get; set; }
        public string NUMBER_6 { get; set; }
        public string NUMBER_BONUS { get; set; }
        public string DATE { get; set; }
        public string TOTAL_SELLING { get; set; }
        public string RESULT1_TOTAL_SELLING { get; set; }
        public string RESULT1_WINCNT { get; set; }
        public string RESULT1_WINPRICE { get; set; }
        public string RESULT2_TOTAL_SELLING { get; set; }
        public string RESULT2_WINCNT { get; set; }
        public string RESULT2_WINPRICE { get; set; }
        public string RESULT3_TOTAL_SELLING { get; set; }
        public string RESULT3_WINCNT { get; set; }
        public string RESULT3_WINPRICE { get; set; }
        public string RESULT4_TOTAL_SELLING { get; set; }
        public string RESULT4_WINCNT { get; set; }
        public string RESULT4_WINPRICE { get; set; }
        public string RESULT5_TOTAL_SELLING { get; set; }
        public string RESULT5_WINCNT { get; set; }
        public string RESULT5_WINPRICE { get; set; }
        public DateTime CREATE_TIME { get; set; }
        public string EXT1 { get; set; }
        public string EXT2 { get; set; }
        public string EXT3 { get; set; }
        /// <summary>
        /// Ignore keeps this list out of the table, so a row loaded from the database starts with
        /// an empty list that must be rebuilt from the stored strings.
        /// </summary>
        [Ignore]
        public List<int> NUMBER_INTLIST { get; set; } = new List<int>();
    }
}
