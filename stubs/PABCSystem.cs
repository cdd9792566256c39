// Stand-in for PascalABC.NET's PABCSystem and PABCExtensions units:
// only the members that Program.cs calls, doing their work for real.
using System;
using System.Collections.Generic;

namespace PABCSystem
{
  public static class PABCSystem
  {
    static System.Random rnd = new System.Random();
    public static bool IsConsoleApplication;
    public static Dictionary<string, string> __CONFIG__ = new Dictionary<string, string>();

    // Случайное целое от 0 до n-1
    public static int Random(int n)
    {
      return rnd.Next(n);
    }

    // Аргументы в одну строку стандартного вывода
    public static void Println(params object[] args)
    {
      Console.WriteLine(string.Join(" ", args));
    }
  }
}

namespace PABCSystem_implementation______
{
  public static class PABCSystem_implementation______
  {
    public static void __InitModule__()
    {
    }

    public static void __FinalizeModule__()
    {
    }
  }
}

namespace PABCExtensions_implementation______
{
  public static class PABCExtensions_implementation______
  {
    public static void __InitModule__()
    {
    }
  }
}
