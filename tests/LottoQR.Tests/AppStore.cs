using System;
using System.IO;
using LottoQR.Structor;
using Xunit;

namespace LottoQR.Tests
{
    /// <summary>
    /// App.Database is a process-wide static in the documents folder: every test that uses it
    /// runs in this collection, with the folder pointed at a temporary one before the first use.
    /// </summary>
    [CollectionDefinition("App")]
    public class AppCollection : ICollectionFixture<AppStore> { }

    public class AppStore
    {
        public AppStore()
        {
            string documents = Path.Combine(Path.GetTempPath(), "LottoQR.Tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(documents);
            Environment.SetEnvironmentVariable("XDG_DOCUMENTS_DIR", documents);
        }

        public static void Clear()
        {
            foreach (var item in App.Database.GetLottoHistorys())
            {
                App.Database.DeleteLottoHistory(item);
            }
        }

        public static void Store(string no, string numbers, string bonus)
        {
            App.Database.SaveLottoHistory(new LottoHistory { NO = no, NUMBER_LIST = numbers, NUMBER_BONUS = bonus, DATE = "2020-01-04" });
        }
    }
}
