/*
 * Fixed analytics event category names; every setter discards the assigned value.
 */
namespace Myapp
{
  public struct GAEventCategory
  {
    public static string Category1 { get { return "Category1"; } set { } }
    public static string Category2 { get { return "Category2"; } set { } }
    public static string Category3 { get { return "Category3"; } set { } }
  }
}
