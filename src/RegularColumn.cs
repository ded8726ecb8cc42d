/*
 * One vertical column of cells. Each Add method takes a cell of one type from Pool for this column
 * and appends it to both lists, so list order is row order. Clear gives the children back to Pool
 * and empties the lists. Sheet.Clear calls it before the column itself is returned.
 */
using System.Collections.Generic;
using UnityEngine;

public class RegularColumn : BaseColumn
{
    [Header("State")]
    public List<Transform> allCells = new List<Transform>();
    public List<BaseCell> baseCells = new List<BaseCell>();
    
    [Header("Prefabs")]
    public Transform dividerPrefab;
    public HeaderCell headerCellPrefab;
    public TextCell textCellPrefab;
    public IconCell iconCellPrefab;
    public NumberCell numberCellPrefab;
    public EmptyCell emptyCellPrefab;

    public void Clear()
    {
        Pool.putChildren(this);
        allCells.Clear();
        baseCells.Clear();
    }
    
    public HeaderCell AddHeaderCell()
    {
        var cell = Pool.get(this, headerCellPrefab);
        allCells.Add(cell.transform);
        baseCells.Add(cell);
        return cell;
    }

    public IconCell AddIconCell()
    {
        var cell = Pool.get(this, iconCellPrefab);
        allCells.Add(cell.transform);
        baseCells.Add(cell);
        return cell;
    }

	public TextCell AddTextCell()
    {
        var cell = Pool.get(this, textCellPrefab);
        allCells.Add(cell.transform);
        baseCells.Add(cell);
        return cell;
    }

    public NumberCell AddNumberCell()
    {
        var cell = Pool.get(this, numberCellPrefab);
        allCells.Add(cell.transform);
        baseCells.Add(cell);
        return cell;
    }

    public void AddEmptyCell()
    {
        var cell = Pool.get(this, emptyCellPrefab);
        allCells.Add(cell.transform);
        baseCells.Add(cell);
    }
}
