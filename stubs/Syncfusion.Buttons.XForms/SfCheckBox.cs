// Stand-in for the Syncfusion Xamarin check box (not served here): a Xamarin.Forms CheckBox, so
// IsChecked binds two-way, plus Text, TextColor and StateChanged, raised when the check changes.
using System;
using Xamarin.Forms;

namespace Syncfusion.XForms.Buttons
{
    public class SfCheckBox : CheckBox
    {
        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(SfCheckBox), null);
        public static readonly BindableProperty TextColorProperty = BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(SfCheckBox), Color.Default);

        public event EventHandler StateChanged;

        public SfCheckBox()
        {
            CheckedChanged += (sender, e) => StateChanged?.Invoke(this, EventArgs.Empty);
        }

        public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }
        public Color TextColor { get => (Color)GetValue(TextColorProperty); set => SetValue(TextColorProperty, value); }
    }
}
