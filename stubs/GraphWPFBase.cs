// Stand-in for PascalABC.NET's GraphWPFBase unit, the game's WPF window:
// it keeps the window's title and size and shows nothing.
namespace GraphWPFBase
{
  public static class Window
  {
    public static string Title;
    static double width;
    static double height;
    static bool maximized;

    /// <summary>
    /// This stub only stores the size; the real window resizes.
    /// </summary>
    public static void SetSize(double w, double h)
    {
      width = w;
      height = h;
    }

    public static void Maximize()
    {
      maximized = true;
    }
  }
}

namespace GraphWPFBase_implementation______
{
  public static class GraphWPFBase_implementation______
  {
    public static void __InitModule__()
    {
    }

    public static void __FinalizeModule__()
    {
    }
  }
}
