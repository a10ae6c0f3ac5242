/*
 * Analytics contract: track a page, a categorized event, or an exception flagged fatal or not.
 */
namespace Myapp
{
  public interface IGAService
  {
    void Track_App_Page(string PageNameToTrack);
    void Track_App_Event(string GAEventCategory, string EventToTrack);
    void Track_App_Exception(string ExceptionMessageToTrack, bool isFatalException);
  }
}
