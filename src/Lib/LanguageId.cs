/*
 * Declares LanguageId: en is 0, jp is 1, Num 2.
 */
namespace Telvefen.Lib
{
    public enum LanguageId
    {
        Invalid = -1,
        en,
        jp,

        Num
    }
}
