/*
 * Declares two parameterless operations, Show and ShowMe, returning nothing.
 */
using Xamarin.Forms;

namespace Myapp
{
	public interface IMyadmobinter
	{
        void Show();
        void ShowMe();
    }

}
