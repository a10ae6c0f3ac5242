/*
 * Declares a string lookup from folder and file names, and a file check.
 */
namespace Myapp
{
    public interface IMypath
    {
        string GetImage(string foldername, string filename);
        bool CheckFile(string filename);
    }

}
