/*
 * Static helpers that forward page, event and exception tracking to the IGAService implementation
 * that DependencyService resolves on each call.
 */
using Xamarin.Forms;

namespace Myapp
{
  public class GASConnect
  {
    public GASConnect(){}

    public static void Track_App_Page(string PageNameToTrack)
    {
      DependencyService.Get<IGAService>().Track_App_Page(PageNameToTrack);
    }

    /// <summary>
    /// The string parameter hides the GAEventCategory struct, so ToString returns the same text.
    /// </summary>
    public static void Track_App_Event(string GAEventCategory, string EventToTrack)
    {
      DependencyService.Get<IGAService>().Track_App_Event(GAEventCategory.ToString(), EventToTrack);
    }

    public static void Track_App_Exception(string ExceptionMessageToTrack, bool isFatalException)
    {
      DependencyService.Get<IGAService>().Track_App_Exception(ExceptionMessageToTrack, isFatalException);
    }
  }
}
