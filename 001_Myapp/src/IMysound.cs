/*
 * Declares a single operation that takes a file name to play.
 */
namespace Myapp
{
	public interface IMysound
	{
		void Play(string filename);
	}
}
