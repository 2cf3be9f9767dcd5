/*
 * Exercises parts directly rather than through a running scene: four-way A* on small text grids,
 * hand-built logo and loading screens, and the account data round trip.
 */
using System.Reflection;
using UnityEngine;
using Xunit;

// Parts nothing in the game places: A* search, E_LogoUI, E_LoadingUI, AccountInformation.
public class PartsMiscTest : GameTest
{
    // a grid of rows, '#' a wall: the walkable cells the search asks about
    class Grid : astar.Astar4CellMgr
    {
        readonly string[] vRows;
        /// <summary>
        /// The search runs from (0,0) to (destX,0).
        /// </summary>
        public Grid(string[] _rows, int _destX) : base(0, 0, _destX, 0) { vRows = _rows; }
        /// <summary>
        /// Cells off the grid count as walls, so the search stays inside it.
        /// </summary>
        public override bool compareCell(int _x, int _y) { return _y >= 0 && _y < vRows.Length && _x >= 0 && _x < vRows[_y].Length && vRows[_y][_x] != '#'; }
    }

    static void set(object _target, string _field, object _value)
    {
        // Writes a private instance field by name; a wrong name leaves GetField with null, and the
        // call throws.
        _target.GetType().GetField(_field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(_target, _value);
    }

    [Fact]
    public void Astar4FindsTheShortestPathAroundAWall()
    {
        string[] kRows = { "....#....", "....#....", "....#....", ".........", "........." };
        Grid kGrid = new Grid(kRows, 8);
        kGrid.runPathFinder();

        int kCells = 1;
        astar.AstarCell kCell = kGrid.destCell;
        Assert.Equal(8, kCell.indexX);
        for (; kCell.parent != null; kCell = kCell.parent, ++kCells)
        {
            Assert.Equal(1, System.Math.Abs(kCell.indexX - kCell.parent.indexX) + System.Math.Abs(kCell.indexY - kCell.parent.indexY));
            Assert.True(kGrid.compareCell(kCell.indexX, kCell.indexY));
        }
        Assert.Equal((0, 0), (kCell.indexX, kCell.indexY));
        // The wall at column 4 covers rows 0-2, so the path goes down 3, right 8 and up 3: 14
        // steps, 15 cells.
        Assert.Equal(15, kCells);

        // two walls in the top row: the path keeps to the row below, not up into the gap between them
        Grid kTwoWalls = new Grid(new[] { ".#...#..", "........" }, 7);
        kTwoWalls.runPathFinder();
        kCells = 1;
        for (kCell = kTwoWalls.destCell; kCell.parent != null; kCell = kCell.parent) { ++kCells; }
        // Down 1, right 7, up 1: 9 steps, 10 cells.
        Assert.Equal(10, kCells);
    }

    [Fact]
    public void LogoUIButtonReachesTheLobby()
    {
        vHost.execute("wait 5");
        // Removes the start prompt and logo, then adds the logo screen by hand.
        SingletonObject<LayerMgr>.instance.remove(find<E_YesOrNoBox>());
        SingletonObject<LayerMgr>.instance.remove(find<E_Logo>());
        new GameObject("logoui").AddComponent<E_LogoUI>();
        vHost.execute("wait 0.1");
        Assert.Null(find<E_YesOrNoBox>());

        vHost.execute("tap E_LogoUI onGoNextScene");
        // The prompt appears only after the logo button, so tapping its No now gets an empty
        // reply.
        Assert.Equal(string.Empty, vHost.execute("tap E_YesOrNoBox pressedNo"));
        vHost.execute("wait 3");
        Assert.NotNull(find<E_MainUI>());
    }

    [Fact]
    public void LoadingUICyclesItsSpriteAndLabelEverySecond()
    {
        vHost.execute("wait 1");
        E_LoadingUI kLoading = new GameObject("loading").AddComponent<E_LoadingUI>();
        UISprite kSprite = new GameObject("sprite").AddComponent<UISprite>();
        UILabel kLabel = new GameObject("label").AddComponent<UILabel>();
        set(kLoading, "vLodingSpirte", kSprite);
        set(kLoading, "vLodingLabel", kLabel);

        string kSeen = string.Empty;
        // The half-second offset samples midway between the once-a-second changes.
        vHost.execute("wait 0.5");
        for (int i = 0; i < 8; ++i)
        {
            vHost.execute("wait 1");
            kSeen += kSprite.spriteName + " " + kLabel.text + ",";
        }
        // The sprite cycles through 7 frames and the dots through 4, so the eighth sample shows
        // frame 01 with three dots.
        Assert.Equal("loading_01 LOADING,loading_02 LOADING.,loading_03 LOADING..,loading_04 LOADING...,"
            + "loading_05 LOADING,loading_06 LOADING.,loading_07 LOADING..,loading_01 LOADING...,", kSeen);
    }

    [Fact]
    public void AccountInfoIsWrittenAndReadBack()
    {
        AccountInformation kAccount = new AccountInformation();
        kAccount.p_Account_LoginID = "digger";
        kAccount.p_Account_LoginPW = "secret";
        kAccount.p_ResourceVersion = "1.2";
        kAccount.gameDataUpDate();

        AccountInformation kRead = new AccountInformation();
        // A fresh instance reads back the three values that gameDataUpDate wrote.
        kRead.loadDataBase();
        Assert.Equal("digger secret 1.2", kRead.p_Account_LoginID + " " + kRead.p_Account_LoginPW + " " + kRead.p_ResourceVersion);
    }
}
