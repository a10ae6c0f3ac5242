/*
 * Declares two operations that each take a file name and return nothing.
 */
namespace Myapp
{
	public interface IMycompress
	{
		void Extract(string filename);
		void ExtractShow(string filename);
    }
}
