/*
 * Image subclass that adds a bindable ImageUrl string, so a URL can be set or bound in markup. It
 * defaults to an empty string and is stored through GetValue and SetValue.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Myapp
{
    public class Mybigimage : Image
    {
        public static readonly BindableProperty ImageUrlProperty =
            BindableProperty.Create("ImageUrl", typeof(string), typeof(Mybigimage), string.Empty);

        public Mybigimage()
        {
        }

        public string ImageUrl
        {
            get
            {
                return (string)GetValue(ImageUrlProperty);
            }
            set
            {
                SetValue(ImageUrlProperty, value);
            }
        }
    }
}
