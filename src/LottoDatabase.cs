/*
 * Keeps one SQLite connection for the app's two tables, confirmed ticket numbers and draw history,
 * and creates both tables when constructed. Each table gets read, save and delete methods. Save
 * chooses insert or update by whether ID is still 0. A duplicate check compares a new ticket with
 * every stored ticket regardless of number order.
 */
using LottoQR.Structor;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LottoQR
{
    public class LottoDatabase
    {
        readonly SQLite.SQLiteConnection database;

        public LottoDatabase (string dbPath)
        {
            database = new SQLite.SQLiteConnection(dbPath, true);
            // CreateTable creates a table only when it is missing, so opening an existing file
            // keeps its rows.
            database.CreateTable<ConfirmNumber>();
            database.CreateTable<LottoHistory>();
        }

        public List<ConfirmNumber> GetConfirmNumbers()
        {
             return database.Table<ConfirmNumber>().ToList();
        }

        public ConfirmNumber GetConfirmNumber(int id)
        {
            return database.Table<ConfirmNumber>().Where(i => i.ID == id).FirstOrDefault();
        }

        public int SaveConfirmNumber(ConfirmNumber item)
        {
            // ID 0 marks a row not yet inserted. The result is the count of rows affected.
            if (item.ID != 0)
            {
                return database.Update(item);
            }
            else
            {
                return database.Insert(item);
            }
        }

        public int DeleteConfirmNumber(ConfirmNumber item)
        {
            return database.Delete(item);
        }

        public int DeleteConfirmNumber(int id)
        {
            return database.Delete<ConfirmNumber>(id);
        }

        public bool CheckDuplicateByConfirm(string no, string checkNoNumberList)
        {
            var confirmNumbers = database.Table<ConfirmNumber>().ToList();

            if (confirmNumbers == null) { return false; }

            foreach (var item in confirmNumbers)
            {
                // The draw number is parsed and reprinted, so "012" and "12" match, then merged
                // into the same list as the numbers. With an order-insensitive comparison, stored
                // NO 12 with "3,1,2" equals no "012" with "1,2,3". A non-numeric NO throws out of
                // this method.
                var origin = (Int32.Parse(item.NO).ToString() + ',' + item.NUMBER_LIST).Split(',').ToList();
                var target = (Int32.Parse(no).ToString() + ',' + checkNoNumberList).Split(',').ToList();

                if(Function.CheckEqualList(origin, target))
                {
                    return true;
                }
            }

            return false;
          
        }



        public List<LottoHistory> GetLottoHistorys()
        {
            return database.Table<LottoHistory>().ToList();
        }

        public LottoHistory GetLottoHistory(int id)
        {
            return database.Table<LottoHistory>().Where(i => i.ID == id).FirstOrDefault();
        }

        public LottoHistory GetLottoHistory(string no)
        {
            // Matches the NO text exactly, with no numeric parsing.
            return database.Table<LottoHistory>().Where(i => i.NO == no).FirstOrDefault();
        }

        public int SaveLottoHistory(LottoHistory item)
        {
            if(item.ID != 0)
            {
                return database.Update(item);
            }
            else
            {
                return database.Insert(item);
            }
        }

        public int DeleteLottoHistory(LottoHistory item)
        {
            return database.Delete(item);
        }

        public int DeleteLottoHistory(int id)
        {
            return database.Delete<LottoHistory>(id);
        }
    }



}
