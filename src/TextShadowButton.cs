/*
 * Adds a bindable text shadow color to the standard button, defaulting to gray with one-way
 * binding. This class only stores the value.
 */
using Xamarin.Forms;

namespace LottoQR
{
    public class TextShadowButton : Button
    {
        /// <summary>
        /// A bindable property lets styles and bindings set the color, not only code.
        /// </summary>
        public static readonly BindableProperty TextShadowColorProperty = BindableProperty.Create(propertyName: "TextShadowColor",
            returnType: typeof(Color),
            declaringType: typeof(TextShadowButton),
            defaultValue: Color.Gray,
            defaultBindingMode: BindingMode.OneWay);

        public Color TextShadowColor
        {
            get { return (Color)GetValue(TextShadowColorProperty); }
            set { SetValue(TextShadowColorProperty, value); }
        }

        public TextShadowButton()
        {
        }
    }
}
