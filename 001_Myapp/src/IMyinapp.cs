/*
 * Declares two parameterless operations, BuyMe and RestoreMe, returning nothing.
 */
namespace Myapp
{
	public interface IMyinapp
	{
        void BuyMe();
        void RestoreMe();
    }
}
