/*
 * Display row for one stored number set. It holds the raw NUMBER_LIST, the creation time, a
 * checked flag, six text and six colour slots, and a Rank string.
 */
using System;
using Xamarin.Forms;

namespace LottoQR.Structor
{
    public class ConfirmNumberItem
    {
        public string NO { get; set; }
        public string NUMBER_LIST { get; set; }
        public string USE_YN { get; set; }
        public DateTime CREATE_TIME { get; set; }
        /// <summary>
        /// None of these are notifying properties, so a bound view will not see a later change to
        /// IsChecked or any other property unless the item is re-bound.
        /// </summary>
        public bool IsChecked { get; set; }
        public string Text1 { get; set; }
        public string Text2 { get; set; }
        public string Text3 { get; set; }
        public string Text4 { get; set; }
        public string Text5 { get; set; }
        public string Text6 { get; set; }
        public Color Color1 { get; set; }
        public Color Color2 { get; set; }
        public Color Color3 { get; set; }
        public Color Color4 { get; set; }
        public Color Color5 { get; set; }
        public Color Color6 { get; set; }
        public string Rank { get; set; }

        public ConfirmNumberItem() { }
    }
}
