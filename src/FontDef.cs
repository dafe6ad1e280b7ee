namespace Telvefen
{
	// 使用するフォント
	public class FontDef
	{
	}
}
