// Stand-in for PascalABC.NET's Graph3D unit, the 3D renderer over WPF:
// it keeps the scene's objects and their state and draws nothing.
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Media.Media3D;

namespace Graph3D
{
  public class Object3D
  {
    public Point3D Position;
    public bool Visible = true;
    public Color Color = Color.FromArgb(0, 0, 0, 0); // ещё не окрашен
    Quaternion rotation = Quaternion.Identity;

    internal Object3D(Point3D position)
    {
      Position = position;
      Graph3D.scene.Add(this);
    }

    // Убрать из сцены
    public void Destroy()
    {
      Graph3D.scene.Remove(this);
    }

    // Повернуть на angle градусов вокруг оси axis
    public void Rotate(Vector3D axis, double angle)
    {
      rotation = new Quaternion(axis, angle) * rotation;
    }

    public AnimationT AnimMoveByX(double dx, double seconds)
    {
      // The seconds argument is ignored in this stub, while Graph3D plays the move over that many
      // seconds.
      return new AnimationT(this, new Vector3D(dx, 0, 0));
    }

    public AnimationT AnimMoveByY(double dy, double seconds)
    {
      return new AnimationT(this, new Vector3D(0, dy, 0));
    }

    // Копия с тем же состоянием, новая в сцене и видна
    internal Object3D CloneInScene()
    {
      var o = (Object3D)MemberwiseClone();
      o.Visible = true;
      Graph3D.scene.Add(o);
      return o;
    }
  }

  public class BoxT : Object3D
  {
    internal BoxT(Point3D position) : base(position)
    {
    }
  }

  public class CubeT : Object3D
  {
    internal CubeT(Point3D position) : base(position)
    {
    }

    public CubeT Clone()
    {
      return (CubeT)CloneInScene();
    }
  }

  public class RectangleT : Object3D
  {
    internal RectangleT(Point3D position) : base(position)
    {
    }

    public RectangleT Clone()
    {
      return (RectangleT)CloneInScene();
    }
  }

  // Перемещение объекта: Begin сдвигает его сразу, без рисования
  public class AnimationT
  {
    Object3D obj;
    Vector3D offset;

    internal AnimationT(Object3D obj, Vector3D offset)
    {
      this.obj = obj;
      this.offset = offset;
    }

    public void Begin()
    {
      obj.Position += offset;
    }
  }

  public class View3DT
  {
    public string Title;
    public bool ShowCameraInfo;
    public bool ShowGridLines;
    public bool ShowCoordinateSystem;
    public bool ShowViewCube;
  }

  public class GridLinesT
  {
    public double Width;
    public double Length;
  }

  public class LightsT
  {
    List<DirectionalLight> lights = new List<DirectionalLight>();

    public void AddDirectionalLight(Color color, Vector3D direction)
    {
      lights.Add(new DirectionalLight(color, direction));
    }
  }

  public static class Graph3D
  {
    internal static List<Object3D> scene = new List<Object3D>();
    public static View3DT View3D = new View3DT();
    public static PerspectiveCamera Camera = new PerspectiveCamera();
    public static GridLinesT GridLines = new GridLinesT();
    public static LightsT Lights = new LightsT();
    public static Action<Key> OnKeyDown; // события окна: клавиша
    public static Action<double, double, int> OnMouseDown; // и мышь (x, y, кнопка)

    public static Point3D P3D(double x, double y, double z)
    {
      return new Point3D(x, y, z);
    }

    public static Vector3D V3D(double x, double y, double z)
    {
      return new Vector3D(x, y, z);
    }

    // Материал с картинкой из файла; m и n, её повторы, не рисуются
    public static Material ImageMaterial(string file, double m = 1, double n = 1)
    {
      return new DiffuseMaterial(new ImageBrush(new BitmapImage(new Uri(Path.GetFullPath(file)))));
    }

    public static BoxT Box(double x, double y, double z, double length, double width, double height, Material material)
    {
      // Length, width, height and material are ignored in this stub, which keeps only the
      // position, while Graph3D builds and paints the box with them.
      return new BoxT(P3D(x, y, z));
    }

    public static CubeT Cube(double x, double y, double z, double size, Material material)
    {
      // Size and material are ignored in this stub, unlike Graph3D, which builds the cube with
      // them.
      return new CubeT(P3D(x, y, z));
    }

    public static RectangleT Rectangle3D(double x, double y, double z, double length, double width, Material material)
    {
      // Length, width and material are ignored in this stub, unlike Graph3D, which builds the
      // rectangle with them.
      return new RectangleT(P3D(x, y, z));
    }

    // Видимый объект, ближайший к (x, y) в плоскости X-Y, или null
    public static Object3D FindNearestObject(double x, double y)
    {
      Object3D nearest = null;
      double best = double.MaxValue;
      foreach (var o in scene)
      {
        double d = (o.Position.X - x) * (o.Position.X - x) + (o.Position.Y - y) * (o.Position.Y - y);
        if (o.Visible && d < best)
        {
          best = d;
          nearest = o;
        }
      }
      return nearest;
    }
  }
}

namespace Graph3D_implementation______
{
  public static class Graph3D_implementation______
  {
    public static void __InitModule__()
    {
    }

    public static void __FinalizeModule__()
    {
    }
  }
}
