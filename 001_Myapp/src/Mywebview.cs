/*
 * Bare view types: a WebView subclass and a View carrying a Content string.
 */
using Xamarin.Forms;

namespace Myapp
{
    public class Mywebview : WebView
    {
        public Mywebview()
        {
        }
    }

    public class HtmlView : View
    {
        public string Content { get; set; }
    }
}
