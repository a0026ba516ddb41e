/*
 * Observable collection of ConfirmNumberItem with two string labels, so bindings are notified as
 * items are added or removed.
 */
using System.Collections.ObjectModel;

namespace LottoQR.Structor
{
    public class ConfirmNumberGroup : ObservableCollection<ConfirmNumberItem>
    {
        public string InitialLetter { get; set; }
        public string Type { get; set; }

        public ConfirmNumberGroup() { }
    }
}
