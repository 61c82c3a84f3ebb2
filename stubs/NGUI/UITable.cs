// Stand-in for NGUI's UITable (outside library, absent here): children have no measured size here, so it lays them out as a row of fixed cells.
public class UITable : UIGrid
{
}
