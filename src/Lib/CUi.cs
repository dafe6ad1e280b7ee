/*
 * Declares CUi, a class with no fields or methods.
 */
namespace Telvefen.Lib
{
	public class CUi
	{
	}
}
