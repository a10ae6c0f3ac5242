/*
 * Declares download operations taking a URL string, one overload also taking a Message.
 */
namespace Myapp
{
	public interface IMydownload
	{
        void DownloadMe(string urlfile);
        void DownloadNow(string urlfile);
        void DownloadNow(string urlfile, Message message);
    }
}
