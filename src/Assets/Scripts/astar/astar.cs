/*
 * Runs an A* search over a grid of integer cell coordinates, with the walkability test, the root
 * cell and neighbour expansion left to overridable hooks. AstarCell holds a cell's coordinates,
 * parent link and weighted Manhattan g and h costs. AstarCellMgr keeps open and closed sets, both
 * by coordinate and as cost-sorted lists. runPathFinder first may move a blocked start or
 * destination to a walkable neighbour, then repeatedly expands and closes the cheapest open cell.
 * The search ends when the destination is taken or the open list yields null. Astar4CellMgr
 * supplies four-neighbour expansion and the endpoint adjustment.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

namespace astar{
	
	/// <summary>
	/// Orders cells by ascending g+h, so after a sort index 0 holds the cheapest cell, which
	/// runPathFinder and the endpoint adjustment read; equal costs compare as 0.
	/// </summary>
	public class IAstarCostSort : IComparer<AstarCell> {
		public IAstarCostSort() {}
		
		public int Compare(AstarCell a,AstarCell b){
			if(a.cost ==  b.cost ) return  0;
			if(a.cost <  b.cost ) {return  -1;}
			if(a.cost >  b.cost ) {return  1;}
			
			return  0;
		}
	};
	/// <summary>
	/// Orders cells by descending h, so a cell with h 30 sorts before one with h 10.
	/// </summary>
	public class IAstarHSort : IComparer<AstarCell> {
		public IAstarHSort() {}
		
		public int Compare(AstarCell a,AstarCell b){
			if(a.h ==  b.h ) return  0;
			if(a.h <  b.h ) {return  1;}
			if(a.h >  b.h ) {return  -1;}
			
			return  0;
		}
	};

	public class AstarCell
	{
		/// <summary>
		/// Step weights shared by every cell; makeCost multiplies each axis distance by them, so a
		/// change affects every cost computed after it.
		/// </summary>
		public static float gASATR_COST_X = 5;
		public static float gASATR_COST_Y = 5;
		
		private int vIndexX;
		private int vIndexY;
		private UInt64 vCellID;
		private double vG;
		private double vH;
		private AstarCell vParent;

		/// <summary>
		/// Static counter shared by all cells; it feeds cellID, which keys vCellContain.
		/// </summary>
		private static UInt64 gID = 0;
		
		///----------------------------------
		public AstarCell( int _IndexX , int _IndexY,AstarCell _Parent )
		{
			// Pre-increment, so the first cell created gets id 1.
			cellID = ++gID;
			
			indexX   = _IndexX;
			indexY   = _IndexY;
			parent   = _Parent;
			
			// initCell is virtual, so in a subclass the override runs here, before the subclass
			// constructor body.
			initCell();
		}
		
		public int indexX
		{
			get{ return vIndexX;}
			set{ vIndexX = value;}
		}
		public int indexY
		{
			get{ return vIndexY;}
			set{ vIndexY = value;}
		}

		public UInt64 cellID
		{
			get{ return vCellID;}
			set{ vCellID = value;}
		}

		/// <summary>
		/// The value the cost sorter compares; it is recomputed from g and h on each read.
		/// </summary>
		public double cost
		{
			get{ return g + h;}
		}
		
		public double g
		{
			get{ return vG;}
			set{ vG = value;}
		}
		public double h
		{
			get{ return vH;}
			set{ vH = value;}
		}
		
		
		public AstarCell parent
		{
			get{ return vParent;}
			set{ vParent = value;}
		}



		
		

		
		public virtual void initCell()
		{
			g = 0;
			h = 0;
		}
		
		public virtual void destroyCell()
		{
		}




		

		/// <summary>
		/// Fills g and h from weighted Manhattan distances; addOpen calls it before storing a cell,
		/// so parent must already be set.
		/// </summary>
		public virtual void makeCost( int _StartX ,int _StartY ,int _DestX ,int _DestY)
		{
			// A cell with no parent measures g from the start itself: with start (0,0), dest (3,4)
			// and weights 5, cell (1,0) gets g 5 and h 30.
			if(null == parent){
				g = Mathf.Abs( _StartX - vIndexX ) * gASATR_COST_X + Mathf.Abs( _StartY - vIndexY ) * gASATR_COST_Y;
				h = Mathf.Abs( _DestX - vIndexX ) * gASATR_COST_X + Mathf.Abs( _DestY - vIndexY ) * gASATR_COST_Y;
				return;
			}

			// A child adds one step to its parent's g: parent g 0 at (0,0), child (1,0), dest
			// (3,4) gives g 0+5=5, h 10+20=30, cost 35.
			vG =  parent.g + Mathf.Abs( parent.indexX - vIndexX ) * gASATR_COST_X + Mathf.Abs( parent.indexY - vIndexY ) * gASATR_COST_Y;
			vH =  Mathf.Abs( _DestX - vIndexX )  * gASATR_COST_X + Mathf.Abs( _DestY - vIndexY )  * gASATR_COST_Y;
		}
	};
	
	public class Astar4Cell : AstarCell
	{
		///----------------------------------
		protected Astar4Cell vLeftCell;
		protected Astar4Cell vUpCell;
		protected Astar4Cell vRightCell;
		protected Astar4Cell vDownCell;
		///----------------------------------

		///----------------------------------
		public Astar4Cell( int _IndexX , int _IndexY,AstarCell _Parent ) : base (_IndexX,_IndexY,_Parent) 
		{
			// The base constructor already ran this override, so this second call resets the same
			// fields again.
			initCell();
		}
		///----------------------------------
		public Astar4Cell leftCell
		{
			get{ return vLeftCell;}
			set{ vLeftCell = value;}
		}


		public Astar4Cell upCell
		{
			get{ return vUpCell;}
			set{ vUpCell = value;}
		}
		public Astar4Cell rightCell
		{
			get{ return vRightCell;}
			set{ vRightCell = value;}
		}

		public Astar4Cell downCell
		{
			get{ return vDownCell;}
			set{ vDownCell = value;}
		}				







		///----------------------------------
		public override void initCell()
		{
			base.initCell();
			
			vLeftCell	 = null;
			vUpCell		 = null;
			vRightCell	 = null;
			vDownCell	 = null;
		}
		
		public override void destroyCell()
		{
			base.destroyCell();
			///----------------------------------
			vLeftCell	 = null;
			vUpCell		 = null;
			vRightCell	 = null;
			vDownCell	 = null;
		}
	};
	
	/// <summary>
	/// Same pattern as Astar4Cell with eight neighbour links, diagonals included.
	/// </summary>
	public class Astar8Cell : AstarCell
	{
		protected Astar8Cell vLeftCell;
		protected Astar8Cell vLeftUpCell;
		protected Astar8Cell vUpCell;
		protected Astar8Cell vRightUpCell;
		protected Astar8Cell vRightCell;
		protected Astar8Cell vRightDownCell;
		protected Astar8Cell vDownCell;
		protected Astar8Cell vLeftDownCell;
		
		///----------------------------------
		public Astar8Cell( int _IndexX , int _IndexY,AstarCell _Parent ) : base (_IndexX,_IndexY,_Parent) 
		{
			initCell();
		}
		///----------------------------------
		public Astar8Cell leftCell
		{
			get{ return vLeftCell;}
			set{ vLeftCell = value;}
		}


		public Astar8Cell leftUpCell
		{
			get{ return vLeftUpCell;}
			set{ vLeftUpCell = value;}
		}
		public Astar8Cell upCell
		{
			get{ return vUpCell;}
			set{ vUpCell = value;}
		}
		public Astar8Cell rightUpCell
		{
			get{ return vRightUpCell;}
			set{ vRightUpCell = value;}
		}
		public Astar8Cell rightCell
		{
			get{ return vRightCell;}
			set{ vRightCell = value;}
		}
		
		public Astar8Cell rightDownCell
		{
			get{ return vRightDownCell;}
			set{ vRightDownCell = value;}
		}
		
		public Astar8Cell downCell
		{
			get{ return vDownCell;}
			set{ vDownCell = value;}
		}	

		public Astar8Cell leftDownCell
		{
			get{ return vLeftDownCell;}
			set{ vLeftDownCell = value;}
		}			



		///----------------------------------
		public override void initCell()
		{
			base.initCell();
			
			vLeftCell	 = null;
			vLeftUpCell	 = null;
			vUpCell		 = null;
			vRightUpCell = null;
			vRightCell	 = null;
			vRightDownCell	 = null;
			vDownCell	 = null;
			vLeftDownCell	 = null;
		}
		
		public override void destroyCell()
		{
			base.destroyCell();
			///----------------------------------

			vLeftCell	 = null;
			vLeftUpCell	 = null;
			vUpCell		 = null;
			vRightUpCell = null;
			vRightCell	 = null;
			vRightDownCell	 = null;
			vDownCell	 = null;
			vLeftDownCell	 = null;
		}
	};



	/// <summary>
	/// Base search manager; subclasses supply the grid through compareCell, startCell, openCell,
	/// closeCell and the two endpoint hooks.
	/// </summary>
	public class AstarCellMgr
	{
		protected int vStartIndexX;
		protected int vStartIndexY;
		protected int vDestIndexX;
		protected int vDestIndexY;
		protected AstarCell	vDestCell;

		/// <summary>
		/// Open and closed sets keyed first by row (indexY) and then by column (indexX), so
		/// membership is checked by coordinates.
		/// </summary>
		protected sg.Map<int,sg.Map<int,AstarCell>>		vOpenContain  = new sg.Map<int,sg.Map<int,AstarCell>>();
		protected sg.Map<int,sg.Map<int,AstarCell>>		vCloseContain = new sg.Map<int,sg.Map<int,AstarCell>>();
		/// <summary>
		/// Every cell created for the search, by cellID.
		/// </summary>
		protected sg.Map<UInt64,AstarCell>		vCellContain = new sg.Map<UInt64,AstarCell>();
		
		/// <summary>
		/// Open cells kept as a list so it can be sorted by cost; entry 0 is the next cell to
		/// expand.
		/// </summary>
		protected sg.Vector<AstarCell>	vOpenCostContain  = new sg.Vector<AstarCell>();
		protected sg.Vector<AstarCell>	vCloseCostContain = new sg.Vector<AstarCell>();

		public AstarCellMgr( int _StartIndexX , int _StartIndexY,int _DestIndexX , int _DestIndexY )
		{
			vStartIndexX = _StartIndexX;
			vStartIndexY = _StartIndexY;
			vDestIndexX  = _DestIndexX;
			vDestIndexY  = _DestIndexY;

			// Virtual, so a subclass's override runs here instead of this body.
			initAtar();
		}
		
		public int startIndexX
		{
			get{ return vStartIndexX;}
			set{ vStartIndexX = value;}
		}
		public int startIndexY
		{
			get{ return vStartIndexY;}
			set{ vStartIndexY = value;}
		}
		
		public int destIndexX
		{
			get{ return vDestIndexX;}
			set{ vDestIndexX = value;}
		}
		public int destIndexY
		{
			get{ return vDestIndexY;}
			set{ vDestIndexY = value;}
		}


		public AstarCell destCell
		{
			get{ return vDestCell;}
			set{ vDestCell = value;}
		}





		public virtual void initAtar()
		{
			vDestCell = null;
		}
		
		/// <summary>
		/// Empties the id map and both cost lists; the row/column maps are left untouched.
		/// </summary>
		public virtual void destroyAtar()
		{
			vCellContain.allRemove();
			vOpenCostContain.allRemove();
			vCloseCostContain.allRemove();
			
		}
		

		/// <summary>
		/// The result is read through destCell; following parent links from it leads back to the
		/// start cell.
		/// </summary>
		public virtual void runPathFinder()
		{
			similarStartCell();
			similarDestCell();
			
			// Either endpoint unwalkable after adjustment: return with destCell still unset.
			if(false == compareCell(vStartIndexX,vStartIndexY)) return ;
			if(false == compareCell(vDestIndexX,vDestIndexY)) return ;
						
			AstarCell _StartCell = startCell();

			vCellContain.push(_StartCell.cellID,_StartCell);
			
			// The start is expanded and closed directly, never through addOpen, so makeCost is not
			// run on it and its g and h stay 0.
			openCell(_StartCell);
			closeCell(_StartCell);
			// Start and destination coincide: the path is the start cell alone.
			if(_StartCell.indexX == vDestIndexX && _StartCell.indexY == vDestIndexY){
				vDestCell = _StartCell;
				return;
			}
			
			vOpenCostContain.sort(new IAstarCostSort());	

			while (true)
			{
				// Takes the cheapest open cell; if get(0) yields null, destCell becomes null.
				AstarCell _Node = vOpenCostContain.get(0);
				if(null == _Node || (_Node.indexX == vDestIndexX && _Node.indexY == vDestIndexY)){
					vDestCell = _Node;
					if(null != _Node){
						this.closeCell(_Node);
					}
					break;
				}
				
				// Expanding adds the new neighbours; closing takes this cell off the open cost
				// list, so the next head differs.
				openCell(_Node);
				closeCell(_Node);

				vOpenCostContain.sort(new IAstarCostSort());
			}	
		}



		
		
		///-------------------------------------------------------
		public  void addOpen(AstarCell _Node)
		{
			sg.Map<int,AstarCell>	_Row;
			// Creates the row map the first time a cell with this indexY is opened.
			_Row = vOpenContain.get(_Node.indexY);
			
			if(null == _Row)
			{
				_Row = vOpenContain.push(_Node.indexY,new sg.Map<int,AstarCell>());
			}
			
			// Cost must be set before the list is next sorted by cost.
			_Node.makeCost(vStartIndexX,vStartIndexY,vDestIndexX,vDestIndexY);

			_Row.push(_Node.indexX,_Node);
			
			vOpenCostContain.push(_Node);
		}
		
		/// <summary>
		/// Takes the open cell at these coordinates out of its row map and the cost list; returns
		/// null when the row is absent.
		/// </summary>
		public AstarCell popOpen(int _IndexX , int _IndexY)
		{
			sg.Map<int,AstarCell>	_Row;
			
			_Row = vOpenContain.get(_IndexY);
			if(null == _Row){
				return null;
			}
			
			AstarCell _Node  = _Row.get(_IndexX);
			_Row.remove(_Node.indexX);

			
			
			vOpenCostContain.remove(_Node);
			
			
			return _Node;
		}
		///-------------------------------------------------------
		public void addClose(AstarCell _Node)
		{
			// Moves the cell from the open cost list to the closed list; its entry in the open row
			// map stays, so isExistOpen still reports it.
			sg.Map<int,AstarCell>	_Row;

			_Row = vCloseContain.get(_Node.indexY);
			
			if(null == _Row)
			{
				_Row = vCloseContain.push(_Node.indexY,new sg.Map<int,AstarCell>());
			}
			

			_Row.push(_Node.indexX,_Node);
			

			vOpenCostContain.remove(_Node);
			vCloseCostContain.push(_Node);
		}
		/// <summary>
		/// Looks up a closed cell without removing it; null when its row is absent.
		/// </summary>
		public AstarCell popClose(int _IndexX , int _IndexY)
		{
			sg.Map<int,AstarCell>	_Row;
			
			_Row = vCloseContain.get(_IndexY);
			if(null == _Row){
				return null;
			}
			
			return _Row.get(_IndexX);
		}
		///-------------------------------------------------------
		public bool isExistClose(int _IndexX , int _IndexY)
		{
			sg.Map<int,AstarCell> _Row = vCloseContain.get(_IndexY);
			if(null == _Row)
			{
				return false;
			}

			return _Row.isExist(_IndexX);
		}
		
		public bool isExistOpen(int _IndexX , int _IndexY)
		{
			sg.Map<int,AstarCell>	_Row = vOpenContain.get(_IndexY);

			//!< 해당 줄이 없다 
			if(null == _Row)
			{
				return false;
			}
			
			
			AstarCell	_Node = _Row.get(_IndexX);
			
			if(null == _Node)
			{
				return false;
			}

			// Also compares the stored cell's own coordinates with the requested ones.
			return (_Node.indexX == _IndexX && _Node.indexY == _IndexY);
		}
		
		///-------------------------------------------------------	
		
		
		public virtual void similarStartCell()
		{
			
		}
		/// <summary>
		/// Hooks to move a blocked endpoint; the base versions do nothing.
		/// </summary>
		public virtual void similarDestCell()
		{
			
		}
		
		
		///-------------------------------------------------------	
		
		
		
		
		public void addOpenCost(AstarCell _Node)
		{
			
		}
		
		///-------------------------------------------------------	
		public void popOpenCost(AstarCell _Node)
		{
			
		}
		///-------------------------------------------------------	
		
		
		
		public virtual AstarCell startCell()
		{
			// Subclasses return the root cell at the start coordinates with a null parent.
			return null;
		}
		
		
		///-------------------------------------------------------	
		public virtual void openCell(AstarCell _Node)
		{

		}
		///-------------------------------------------------------	
		public virtual void closeCell(AstarCell _Node)
		{

		}
		///-------------------------------------------------------
		public virtual bool compareCell(int _IndexX,int _IndexY)
		{
			// Walkability test; with this base version runPathFinder returns at its first check.
			return false;
		}
	};
	
	/// <summary>
	/// Four-neighbour search; it inherits compareCell as-is, so a derived class has to supply the
	/// walkability test.
	/// </summary>
	public class Astar4CellMgr : AstarCellMgr
	{
		///-------------------------------------------------------
		public Astar4CellMgr( int _StartIndexX , int _StartIndexY,int _DestIndexX , int _DestIndexY) 
			: base ( _StartIndexX , _StartIndexY , _DestIndexX , _DestIndexY)
		{
			// The override is empty, so neither call here resets destCell; it starts out null as a
			// field default.
			initAtar();
		}
		
		public override void initAtar()
		{
		}
		
		/// <summary>
		/// Empty override: the base clearing of the id map and cost lists does not run for this
		/// class.
		/// </summary>
		public override void destroyAtar()
		{
		}
		
		
		
		///-------------------------------------------------------
		public override void openCell(AstarCell _Node)
		{
			// Neighbours are tried in the order left, up, right, down.
			if(null == _Node) return;
			
			int _IndexX = _Node.indexX;
			int _IndexY = _Node.indexY;

			///--------------------------------------------------
			if(false == isExistOpen(_IndexX - 1,_IndexY) 
			    && false == isExistClose(_IndexX -1 ,_IndexY)
			    && compareCell(_IndexX -1 ,_IndexY))
			{
				
				// A neighbour is created only when it is walkable and in neither set; one already
				// open keeps its first parent and cost.
				Astar4Cell _LeftNode = new Astar4Cell ( _IndexX - 1 , _IndexY , _Node );	
				
				// push hands back the registered cell, which addOpen then costs and opens.
				this.addOpen(vCellContain.push(_LeftNode.cellID,_LeftNode));
			}
			
			///--------------------------------------------------
			if(false == isExistOpen(_IndexX ,_IndexY-1) 
			    && false == isExistClose(_IndexX ,_IndexY-1)
			    && compareCell(_IndexX ,_IndexY-1))
			{
				Astar4Cell _UpNode = new Astar4Cell ( _IndexX  , _IndexY - 1 , _Node );	
				
				this.addOpen(vCellContain.push(_UpNode.cellID,_UpNode));
			}
			
			///--------------------------------------------------
			if(false == isExistOpen(_IndexX + 1,_IndexY) 
			    && false == isExistClose(_IndexX + 1 ,_IndexY)
			    && compareCell(_IndexX + 1 ,_IndexY))
			{
				Astar4Cell _RightNode = new Astar4Cell ( _IndexX + 1 , _IndexY , _Node );	
				
				this.addOpen(vCellContain.push(_RightNode.cellID,_RightNode));
			}
			//-------------------------------------------------
			if(false == isExistOpen(_IndexX ,_IndexY + 1) 
			    && false == isExistClose(_IndexX ,_IndexY + 1)
			    && compareCell(_IndexX ,_IndexY + 1))
			{
				
				Astar4Cell _DownNode = new Astar4Cell ( _IndexX , _IndexY + 1 , _Node );	
				
				this.addOpen(vCellContain.push(_DownNode.cellID,_DownNode));
			}
		}
		///-------------------------------------------------------	
		public override void closeCell(AstarCell _Node)
		{
			this.addClose(_Node);	
		}
		///-------------------------------------------------------	
		
		
		public override AstarCell startCell()
		{
			// Root cell at the possibly adjusted start; its parent is null.
			return new Astar4Cell(vStartIndexX,vStartIndexY,null);
		}
		
		
		///-------------------------------------------------------	
		
		public override void similarStartCell()
		{
			int _IndexX = vStartIndexX;
			int _IndexY = vStartIndexY;
			
			// A walkable start is kept as given.
			if(compareCell(_IndexX,_IndexY)){
				
				return ;
			}
			
			// Each walkable neighbour is costed as a root, so its g is one step (5) and its h
			// measures distance to the destination.
			sg.Vector<AstarCell>	_Temp = new sg.Vector<AstarCell>();
			
			if(compareCell(_IndexX - 1,_IndexY)){
				
				Astar4Cell _LeftNode = new Astar4Cell ( _IndexX - 1 , _IndexY , null );
				_LeftNode.makeCost(vStartIndexX,vStartIndexY,vDestIndexX,vDestIndexY);
				
				_Temp.push(_LeftNode);
			}
			
			if(compareCell(_IndexX,_IndexY - 1)){
				Astar4Cell _UpNode   = new Astar4Cell ( _IndexX , _IndexY - 1, null );
				_UpNode.makeCost(vStartIndexX,vStartIndexY,vDestIndexX,vDestIndexY);
				
				_Temp.push(_UpNode);
			}
			
			if(compareCell(_IndexX + 1,_IndexY)){
				Astar4Cell _RightNode= new Astar4Cell ( _IndexX + 1 , _IndexY, null );
				_RightNode.makeCost(vStartIndexX,vStartIndexY,vDestIndexX,vDestIndexY);
				
				_Temp.push(_RightNode);
			}
			
			if(compareCell(_IndexX,_IndexY + 1)){
				Astar4Cell _DownNode = new Astar4Cell ( _IndexX , _IndexY + 1, null );
				_DownNode.makeCost(vStartIndexX,vStartIndexY,vDestIndexX,vDestIndexY);
				
				_Temp.push(_DownNode);
			}
			
			// The cheapest candidate, the neighbour nearest the destination, becomes the start.
			_Temp.sort(new IAstarCostSort());
			
			// No walkable neighbour: the start stays blocked and runPathFinder stops at its check.
			if(0 != _Temp.count)
			{
				vStartIndexX = _Temp.get(0).indexX;
				vStartIndexY = _Temp.get(0).indexY;
			}
			
		}
		
		///-------------------------------------------------------
		public override void similarDestCell()
		{
			int _IndexX = vDestIndexX;
			int _IndexY = vDestIndexY;
			
			// A walkable destination is kept as given.
			if(compareCell(_IndexX,_IndexY)){
				return ;
			}
			
			// Here g is the distance from the (possibly adjusted) start and h is one step: start
			// (0,0), blocked dest (3,0) gives (2,0) cost 10+5=15, while (3,-1), (4,0) and (3,1)
			// each cost 25.
			sg.Vector<AstarCell>	_Temp = new sg.Vector<AstarCell>();
			
			if(compareCell(_IndexX - 1,_IndexY)){

				Astar4Cell _LeftNode = new Astar4Cell ( _IndexX - 1 , _IndexY, null );
				_LeftNode.makeCost(vStartIndexX,vStartIndexY,vDestIndexX,vDestIndexY);
				
				_Temp.push(_LeftNode);
			}
			
			if(compareCell(_IndexX,_IndexY - 1)){
				Astar4Cell _UpNode   = new Astar4Cell ( _IndexX , _IndexY - 1 , null);
				_UpNode.makeCost(vStartIndexX,vStartIndexY,vDestIndexX,vDestIndexY);
				
				_Temp.push(_UpNode);
			}
			
			if(compareCell(_IndexX + 1,_IndexY)){
				Astar4Cell _RightNode= new Astar4Cell ( _IndexX + 1 , _IndexY , null);
				_RightNode.makeCost(vStartIndexX,vStartIndexY,vDestIndexX,vDestIndexY);
				
				_Temp.push(_RightNode);
			}
			
			if(compareCell(_IndexX,_IndexY + 1)){
				Astar4Cell _DownNode = new Astar4Cell ( _IndexX , _IndexY + 1 , null);
				_DownNode.makeCost(vStartIndexX,vStartIndexY,vDestIndexX,vDestIndexY);
				
				_Temp.push(_DownNode);
			}
			
			// The lowest cost wins, so in that example (2,0) becomes the destination.
			_Temp.sort(new IAstarCostSort());
			
			// No walkable neighbour: the destination stays blocked and runPathFinder returns at
			// its check.
			if(0 != _Temp.count)
			{
				vDestIndexX = _Temp.get(0).indexX;
				vDestIndexY = _Temp.get(0).indexY;
			}
		}
		
	};
}
