/*
 * Builds a 21 by 21 maze in a 3D scene, solves it, and lets the player walk a box through it with
 * the arrow keys. Main starts the library modules, allocates the grids and colors, then builds the
 * scene, and the scene setup ends in NewGame, which carves a maze with MakeLabyrinth, places the
 * player and runs FindPath to tint the solved route and its dead ends. The static grid labyrinth,
 * indexed [col,row], is the shared state: generation fills it with WALL and FREE, FindPath
 * rewrites visited cells as PATH or NOPATH, and PlayerMove writes PATH on each cell stepped onto.
 * Reaching the exit sets flgGameOver and shows an image, and clicking that image starts a new
 * game.
 */
using System;
using System.IO;
using System.Collections.Generic;
using PABCSystem;
using Graph3D;
using static Graph3D.Graph3D;
using System.Windows.Media;
using static PABCSystem.PABCSystem;
using System.Windows.Media.Media3D;
using System.Windows.Input;
using GraphWPFBase;
using static System.Math;

namespace TankGame
{
  public class Program
  {
    
    public const double CELL_SIZE = 1; // Класс окончательный размер ячейки по х и у
    public const double CUBE_SIZE = 0.9; //Размер куба (стороны куба)
    public const int COLS = 21;//колонки
    public const int ROWS = 21;//Строки
    public const int EMPTY = 0;//Значения
    public const int FREE = 1;//Значения
    public const int PATH = 2;//Значения
    public const int NOPATH = 4;//Значения
    public const int WALL = 15;//Значения
    public const int COIN = 2;//Значения
    public const int КЛЮЧ = 3;//Значения
    public const int UP = 0;//направления
    public const int RIGHT = 1;//направления
    public const int DOWN = 2;//направления
    public const int LEFT = 3;//направления
    /// <summary>
    /// Start is column 1, row 19 and exit is column 19, row 1; both indices are odd, so both are
    /// carved cells of every maze.
    /// </summary>
    public const int START_COL = 1;
    public const int START_ROW = 19;
    public const int END_COL = 19;
    public const int END_ROW = 1;
    public static Graph3D.BoxT player;
    public static Graph3D.CubeT block;//Класс блоков препятствий 
    public static Graph3D.RectangleT cell;
    public static Material mat;
    public static Material matCell;
    public static int[,] labyrinth;//21 х 21 матрица в которой записан лабиринт
    public static RectangleT[,] cells;
    public static CubeT[,] blocks;
    /// <summary>
    /// Holds the candidate directions of one generation step in indices 1 to dirCnt; index 0 is not
    /// used.
    /// </summary>
    public static int[] direction;
    public static Color PLAYER_PATH_COLOR;
    /// <summary>
    /// Positions are packed as col*1000+row, so column 5, row 13 becomes 5013 and is unpacked with
    /// /1000 and %1000.
    /// </summary>
    public static Stack<int> _stack;
    /// <summary>
    /// Tuple compares by value, so stepping on a cell again does not raise Count, which counts
    /// distinct cells visited.
    /// </summary>
    public static HashSet<Tuple<int, int>> playerPath;
    /// <summary>
    /// Grid position of the player, kept apart from the animated 3D position of player.
    /// </summary>
    public static Tuple<int, int> lastCell;
    public static bool flgGameOver;
    public static RectangleT imageWin;
    /// <summary>
    /// lenPath tracks the solver stack depth, the length of the found route; lenTupik counts every
    /// cell the solver backed out of.
    /// </summary>
    public static int lenPath;
    public static int lenTupik;
    public static Color PATH_COLOR;
    public static Color NOPATH_COLOR;
    public static bool isInitialized;
    
    [STAThread]
    public static void Main()
    {
      // The modules must start before InitVariables loads image materials, and InitVariables must
      // run before InitGraph because NewGame uses the arrays, stack and colors.
      InitModules();
      InitVariables();
      InitGraph();
      Graph3D_implementation______.Graph3D_implementation______.__FinalizeModule__();
      GraphWPFBase_implementation______.GraphWPFBase_implementation______.__FinalizeModule__();
      PABCSystem_implementation______.PABCSystem_implementation______.__FinalizeModule__();
    }

    public static void Init0()
    {
    }

    public static void PrintInfo()
    {
      string s = "Длина пути Игрока = " + playerPath.Count + " Длина пути: " + lenPath + " Длина тупиков: " + lenTupik;
      View3D.Title = s;    
    }

    /// <summary>
    /// Maps a column to an integer coordinate shifted by 9; column 3 gives 3*1+9 = 12.
    /// </summary>
    public static int GetCellX(int col)
    {
      return (int) (col * CELL_SIZE) + 9;
    }
    
    public static int GetCellY(int row)
    {
      return (int) (row * CELL_SIZE) + 9;
    }
//Построить лабиринт на сетке 21х21
//Решить задачу построить лабиринт на поле 21х21
//должен быть проход от левого нижнего угла в верхний правый
//Возможные  ходы и выбор хода
    public static void MakeLabyrinth()
    {
      // cnt ends as the number of cells with both indices odd: 10 odd values from 1 to 19 in each
      // direction give 100 cells to carve.
      int cnt = 0;
      int col;
      int row;
      int cnt1;
      for(int j = 0; j <= ROWS - 1; j += 1)
      {
        for(int i = 0; i <= COLS - 1; i += 1)
        {
          labyrinth[i,j] = WALL;
          // i*j is odd only when both are odd; i=3, j=5 gives 15, an EMPTY cell, while i=2, j=5
          // gives 10, a WALL. The outer ring at indices 0 and 20 is even, so it always stays WALL.
          if((i * j % 2) == 1)
          {
            labyrinth[i,j] = EMPTY;
            cnt += 1;
          }
          // Each grid position gets its own floor tile, cloned from the template and set at z
          // -0.01, just under the cubes.
          cells[i,j] = cell.Clone();
          cells[i,j].Position = P3D(i,j,-0.01);
        }
        
      }
      col = START_COL;
      row = START_ROW;
      cells[col,row].Color = Colors.Red;
      // Random(COLS) yields 0 to 20; drawing repeats until both indices are odd, giving the random
      // seed cell of the carve.
      do
      {
        col = PABCSystem.PABCSystem.Random(COLS);
        row = PABCSystem.PABCSystem.Random(ROWS);
      } while (!((col * row % 2) == 1)) ;
      labyrinth[col,row] = FREE;
      cnt1 = 1;
      _stack.Clear();
      _stack.Push(col * 1000 + row);
      // Each carve turns one more EMPTY cell FREE and raises cnt1, so the loop ends once all 100
      // cells are joined.
      while (cnt1 < cnt)
      {
        int v = _stack.Peek();
        int dirCnt = 0;
        col = v / 1000;
        // Here row is the wall between the current cell and its target two rows down; row > 1
        // keeps the target at row 1 or more. For v = 7005 the wall is (7,4) and the target is
        // (7,3).
        row = (v % 1000) - 1;
        if((row > 1) && labyrinth[col,row] == WALL && labyrinth[col,row - 1] == EMPTY)
        {
          dirCnt += 1;
          direction[dirCnt] = DOWN;
        }
        
        col = (v / 1000) + 1;
        row = (v % 1000);
        // The bound uses START_ROW, 19: col+1 < 19 keeps the target col+2 at 19 or less. The UP
        // test below bounds row the same way, and LEFT uses START_COL so the target column stays
        // at least 1.
        if((col < START_ROW) && labyrinth[col,row] == WALL && labyrinth[col + 1,row] == EMPTY)
        {
          dirCnt += 1;
          direction[dirCnt] = RIGHT;
        }
        
        col = (v / 1000);
        row = (v % 1000) + 1;
        if((row < START_ROW) && (labyrinth[col,row] == WALL) && (labyrinth[col,row + 1] == EMPTY))
        {
          dirCnt += 1;
          direction[dirCnt] = UP;
        }
        
        col = (v / 1000) - 1;
        row = (v % 1000);
        if((col > START_COL) && (labyrinth[col,row] == WALL) && (labyrinth[col - 1,row] == EMPTY))
        {
          dirCnt += 1;
          direction[dirCnt] = LEFT;
        }
        
        if(dirCnt > 0)
        {
          cnt1 += 1;
          // Random(dirCnt) gives 0 to dirCnt-1, so adding 1 picks one of the stored entries; with
          // dirCnt 3 the index is 1, 2 or 3.
          int myDir = PABCSystem.PABCSystem.Random(dirCnt) + 1;
          int chosenDir = direction[myDir];
          switch (chosenDir)
          {
            // Each case frees the wall and the target cell, then pushes the target so the next
            // pass extends the maze from there.
            case DOWN:
            {
              col = v / 1000;
              row = v % 1000 - 1;
              labyrinth[col,row] = FREE;
              labyrinth[col,row - 1] = FREE;
              _stack.Push(col * 1000 + row - 1);
              break;
            }
            
            case RIGHT:
            {
              col = v / 1000 + 1;
              row = v % 1000;
              labyrinth[col,row] = FREE;
              labyrinth[col + 1,row] = FREE;
              _stack.Push((col + 1) * 1000 + row);
              break;
            }
            
            case UP:
            {
              col = v / 1000;
              row = v % 1000 + 1;
              labyrinth[col,row] = FREE;
              labyrinth[col,row + 1] = FREE;
              _stack.Push(col * 1000 + row + 1);
              break;
            }
            
            case LEFT:
            {
              col = v / 1000 - 1;
              row = v % 1000;
              labyrinth[col,row] = FREE;
              labyrinth[col - 1,row] = FREE;
              _stack.Push((col - 1) * 1000 + row);
              break;
            }
            
          }
          
        }
        else
        {
          // No uncarved neighbor: pop to backtrack to the previous cell, which stays FREE.
          _stack.Pop();
        }
        // Once the last cell is carved the walls no longer change, so a cube is cloned at every
        // WALL position; the while loop then ends.
        if(cnt1 == cnt)
        {
          for(int j = 0; j <= ROWS - 1; j += 1)
          {
            for(int i = 0; i <= COLS - 1; i += 1)
            {
              if(!(labyrinth[i,j] == WALL))
              {
                continue;
              }
              blocks[i,j] = block.Clone();
              blocks[i,j].Position = P3D(i,j,0.5);
            }
            
          }
          
        }
        
      }
      // The indices are [START_ROW,START_COL] = [19,1], which with these values is the exit cell,
      // column 19, row 1.
      cells[START_ROW,START_COL].Color = Colors.Green;
      // Hides only the templates; the clones stay in cells and blocks.
      block.Visible = false;
      cell.Visible = false;
    }
    
    public static void FindPath()
    {
      _stack.Clear();
      bool flgFindPath = false;
      lenPath = 0;
      lenTupik = 0;
      int col = START_COL;
      int row = START_ROW;
      // The start is marked PATH at once so the search never re-enters it.
      labyrinth[col,row] = PATH;
      _stack.Push(1000 * col + row);
      lenPath += 1;
      while (true)
      {
        int v = _stack.Peek();
        col = v / 1000;
        row = v % 1000;
        // The search stops when the stack top is the exit, leaving the stack holding the route
        // from the start.
        if((col == END_COL) && (row == END_ROW))
        {
          cells[END_COL,END_ROW].Color = Colors.Green;
          break;
        }
        
        flgFindPath = false;
        // Neighbors are tried in a fixed order, row+1, col+1, row-1, col-1. The first FREE one is
        // marked PATH, tinted and pushed, so no cell is entered twice.
        if((row < ROWS - 1) && labyrinth[col,row + 1] == FREE)
        {
          labyrinth[col,row + 1] = PATH;
          cells[col,row + 1].Color = PATH_COLOR;
          _stack.Push((col) * 1000 + row + 1);
          flgFindPath = true;
        }
        else if((col < COLS - 1) && labyrinth[col + 1,row] == FREE)
        {
          labyrinth[col + 1,row] = PATH;
          cells[col + 1,row].Color = PATH_COLOR;
          _stack.Push((col + 1) * 1000 + row);
          flgFindPath = true;
        }
        else if((row > 1) && labyrinth[col,row - 1] == FREE)
        {
          labyrinth[col,row - 1] = PATH;
          cells[col,row - 1].Color = PATH_COLOR;
          _stack.Push((col) * 1000 + row - 1);
          flgFindPath = true;
        }
        else if((col > 1) && labyrinth[col - 1,row] == FREE)
        {
          labyrinth[col - 1,row] = PATH;
          cells[col - 1,row].Color = PATH_COLOR;
          _stack.Push((col - 1) * 1000 + row);
          flgFindPath = true;
        }
        
        if(flgFindPath)
        {
          lenPath += 1;
        }
        else
        {
          // No FREE neighbor: pop the cell, mark it NOPATH and tint it. A dead-end branch three
          // cells long adds 3 to lenTupik and removes 3 from lenPath.
          lenPath -= 1;
          lenTupik += 1;
          v = _stack.Pop();
          col = v / 1000;
          row = v % 1000;
          labyrinth[col,row] = NOPATH;
          cells[col,row].Color = NOPATH_COLOR;
        }
      }
      PrintInfo();
    }
    
    public static void NewGame()
    {
      imageWin.Visible = false;
      // Old 3D objects are destroyed before regenerating. The null-conditional call is needed
      // because blocks are cloned only at wall positions, and on the first call both arrays hold
      // only nulls.
      if((cells != null && cells.Length > 0))
      {
        for(int j = 0; j <= ROWS - 1; j += 1)
        {
          for(int i = 0; i <= COLS - 1; i += 1)
          {
            cells[i,j]?.Destroy();
          }
          
        }
        
      }
      if((blocks != null && blocks.Length > 0))
      {
        for(int j = 0; j <= ROWS - 1; j += 1)
        {
          for(int i = 0; i <= COLS - 1; i += 1)
          {
            blocks[i,j]?.Destroy();
          }
          
        }
        
      }
      // MakeLabyrinth must run before FindPath, which walks only FREE cells.
      MakeLabyrinth();
      playerPath.Clear();
      playerPath.Add(Tuple.Create(START_COL,START_ROW));
      lastCell = Tuple.Create(START_COL,START_ROW);
      player.Position= P3D(START_COL,START_ROW,1);
      PrintInfo();
      // FindPath calls PrintInfo again, so the title ends with this maze's route and dead-end
      // lengths.
      FindPath();
      // Moves are ignored until this point, since flgGameOver starts true.
      flgGameOver = false;
      return;
    }
    
    public static void CreatePlayer()
    {
      player = Graph3D.Graph3D.Box(START_COL,START_ROW,1,CUBE_SIZE,CUBE_SIZE,1.8,ImageMaterial("wood1.jpg",1,1));
    }
    
    public static void ColorCell(int col, int row, Color clr)
    {
      // Only a cell whose color is exactly transparent black (0,0,0,0) is recolored, so any cell
      // already tinted, for example by FindPath, keeps its color.
      if(!(cells[col,row].Color == Color.FromArgb(0,0,0,0)))
      {
        return;
      }
      cells[col,row].Color = clr;
    }
//Игра окончена, если игрок достиг выхода из Лаб
    public static bool IsGameOver(int col, int row)
    {
      // Besides returning the test, a hit on the exit blocks further moves, prints a message and
      // shows the victory image.
      bool atExit = (col == END_COL) && (row == END_ROW);
      if(atExit)
      {
        flgGameOver = true;
        Println("ПОЗДРАВЛЯЮ!");
        imageWin.Visible = true;
      }
      return atExit;
    }
//Управление игроком
    public static void PlayerMove(int dir)
    {
      if(flgGameOver)
      {
        return;
      }
      var current = lastCell;
      int col = current.Item1;
      int row = current.Item2;
      {
        if(dir == LEFT)
        {
          // No bounds check is needed: the player only stands on non-wall cells with indices 1 to
          // 19, so a neighbor index stays between 0 and 20.
          if(!(labyrinth[col - 1,row] == WALL))
          {
            labyrinth[col - 1,row] = PATH;
            ColorCell(col - 1,row,PLAYER_PATH_COLOR);
            lastCell = Tuple.Create(col - 1,row);
            playerPath.Add(Tuple.Create(col - 1,row));
            // lastCell changes at once, while the box glides one cell over 0.25, so a fast second
            // key press reads the new cell before the animation ends.
            player.AnimMoveByX(-CELL_SIZE,0.25).Begin();
          }
        }
        else if(dir == RIGHT)
        {
          if(!(labyrinth[col + 1,row] == WALL))
          {
            labyrinth[col + 1,row] = PATH;
            ColorCell(col + 1,row,PLAYER_PATH_COLOR);
            playerPath.Add(Tuple.Create(col + 1,row));
            lastCell = Tuple.Create(col + 1,row);
            player.AnimMoveByX(CELL_SIZE,0.25).Begin();
          }
        }
        else if(dir == DOWN)
        {
          if(!(labyrinth[col,row - 1] == WALL))
          {
            labyrinth[col,row - 1] = PATH;
            ColorCell(col,row - 1,PLAYER_PATH_COLOR);
            playerPath.Add(Tuple.Create(col,row - 1));
            lastCell = Tuple.Create(col,row - 1);
            player.AnimMoveByY(-CELL_SIZE,0.25).Begin();
          }
        }
        else if(dir == UP)
        {
          if(!(labyrinth[col,row + 1] == WALL))
          {
            labyrinth[col,row + 1] = PATH;
            ColorCell(col,row + 1,PLAYER_PATH_COLOR);
            playerPath.Add(Tuple.Create(col,row + 1));
            lastCell = Tuple.Create(col,row + 1);
            player.AnimMoveByY(CELL_SIZE,0.25).Begin();
          }
        }
      }
      // The title and exit test run after every press, even when a wall blocked the move.
      PrintInfo();
      IsGameOver(lastCell.Item1,lastCell.Item2);
    }
    
    public static void Window_OnKeyDown(Key key)
    {
      {
        if(key == Key.Right)
        {
          PlayerMove(RIGHT);
        }
        else if(key == Key.Left)
        {
          PlayerMove(LEFT);
        }
        else if(key == Key.Up)
        {
          PlayerMove(UP);
        }
        else if(key == Key.Down)
        {
          PlayerMove(DOWN);
        }
        
      }
    }
    
    public static void Window_OnMouseDown(double x, double y, int mb)
    {
      // Only button code 1 is handled; other buttons return at once.
      if(mb != 1)
      {
        return;
      }
      Object3D o = Graph3D.Graph3D.FindNearestObject(x,y);
      if(o == imageWin)
      {
        NewGame();
      }
    }
    
    public static void InitGraph()
    {
      Window.Title = "Как выбраться из Лабиринта";
      Window.SetSize(740,740);
      Window.Maximize();
      double d = 51;
      // The camera sits at height 51 over point (9,10) and looks straight down the negative z axis
      // with y as up.
      Graph3D.Graph3D.Camera.Position = P3D(9,10,d);
      Graph3D.Graph3D.Camera.LookDirection = V3D(0,0,-d);
      Graph3D.Graph3D.Camera.UpDirection = V3D(0,1,0);
      Graph3D.Graph3D.View3D.ShowCameraInfo = true;
      Graph3D.Graph3D.View3D.ShowGridLines = false;
      Graph3D.Graph3D.View3D.ShowCoordinateSystem = false;
      Graph3D.Graph3D.View3D.ShowViewCube = false;
      Graph3D.Graph3D.GridLines.Width = COLS;
      Graph3D.Graph3D.GridLines.Length = ROWS;
      Graph3D.Graph3D.Lights.AddDirectionalLight(Colors.White,V3D(- 500,0,- 500));
      CreatePlayer();
      Graph3D.Graph3D.OnKeyDown = Window_OnKeyDown;
      var imgWin = ImageMaterial("imgVictory.jpg");
      imageWin = Rectangle3D(9.25,9,1.5,2.25,10,imgWin);
      imageWin.Rotate(V3D(0,0,1),-90);
      Graph3D.Graph3D.OnMouseDown += Window_OnMouseDown;
      // The templates must exist before NewGame, because MakeLabyrinth clones them for every cell
      // and wall.
      block = Cube(0,0,CUBE_SIZE,CUBE_SIZE,mat);
      cell = Rectangle3D(0,0,0,CUBE_SIZE,CUBE_SIZE,matCell);
      NewGame();
      return;
    }
    
    public static void InitModules()
    {
      // Guards against a second start of the modules and a repeated add of the same config keys.
      if(isInitialized)
      {
        return;
      }
      isInitialized = true;
      PABCSystem.PABCSystem.IsConsoleApplication = false;
      PABCSystem.PABCSystem.__CONFIG__.Add("locale", "ru");
      PABCSystem.PABCSystem.__CONFIG__.Add("full_locale", "ru-RU");
      PABCSystem_implementation______.PABCSystem_implementation______.__InitModule__();
      PABCExtensions_implementation______.PABCExtensions_implementation______.__InitModule__();
      GraphWPFBase_implementation______.GraphWPFBase_implementation______.__InitModule__();
      Graph3D_implementation______.Graph3D_implementation______.__InitModule__();
    }
    
    public static void InitVariables()
    {
      mat = ImageMaterial("Cells1.png",0.25,0.25);
      matCell = ImageMaterial("Cells2.png",0.25,0.25);
      labyrinth = new int[COLS,ROWS];
      cells = new RectangleT[COLS,ROWS];
      blocks = new CubeT[COLS,ROWS];
      // Size 5, so indices 1 to 4 can hold the four directions.
      direction = new int[4 + 1];
      // Partly transparent tints, alpha 111 for the player trail and 55 for the solver colors, so
      // the floor image shows through.
      PLAYER_PATH_COLOR = Color.FromArgb(111,255,244,0);
      _stack = new Stack<int>();
      playerPath = new HashSet<Tuple<int,int>>();
      flgGameOver = true;
      lenPath = 0;
      lenTupik = 0;
      PATH_COLOR = Color.FromArgb(55,0,255,0);
      NOPATH_COLOR = Color.FromArgb(55,255,0,0);
    }
  }
}

namespace PABCSystem
{
  /// <summary>
  /// Holds a text writer, file info and stream reader; the constructor only runs Init3, which sets
  /// none of them.
  /// </summary>
  public sealed class Text 
  {
    internal System.IO.TextWriter sw;
    internal System.IO.FileInfo fi;
    internal System.IO.StreamReader sr;
    
    public Text()
    {
      Init3();
    }
    
    public void Init3()
    {
    }
  }
}
