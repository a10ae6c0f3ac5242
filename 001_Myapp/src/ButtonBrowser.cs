/*
 * A Button subclass that adds nothing to Button; its constructor is empty.
 */
using Xamarin.Forms;

namespace Myapp
{
    public class ButtonBrowser : Button
    {
        public ButtonBrowser()
        {
        }
    }
}
