/*
 * Lays cells out as a grid of RegularColumns. The cells counter advances on every cell added, and
 * its remainder after dividing by the column count picks the column, so each row must add exactly
 * one cell per regular column. Setup adds the row-title column; callers then add columns, then
 * rows, then call Finish for padding.
 */
using System.Collections.Generic;
using UnityEngine;

public class Sheet : MonoBehaviour
{
    [Header("State")]
    public List<BaseColumn> allColumns;
    public List<RegularColumn> regularColumns;
    [ReadOnly] public int cells;
    [ReadOnly] public int rowCount;
    
    [Header("Settings")]
    public string emptyColumnHeaderCellContents = "               ";
    public string emptyRowHeaderCellContents = string.Empty;
    public int columnsExtra = 10;
    public int rowsExtra = 20;
    
    [Header("Prefabs")]
    public RegularColumn columnPrefab;
    public DividerColumn columnDividerPrefab;

    public void Setup()
    {
        Clear();
        AddColumn().Setup(LocalizationTag.NONE);
    }

    public void Finish()
    {
        for (var ei = 0; ei < columnsExtra; ei++)
        {
            // The new column arrives after the rows exist, so it gets rowCount empty cells
            // directly, and cells rises with them. With 6 columns and 6 rows, cells goes from 42
            // to 49, which is 7 times 7.
            AddColumn().Setup(emptyColumnHeaderCellContents);

            var lastColumn = regularColumns.last();
            for (var ej = 0; ej < rowCount; ej++)
            {
                cells++;
                lastColumn.AddEmptyCell();
            }
        }

        for (var ei = 0; ei < rowsExtra; ei++)
        {
            AddRow().Setup(emptyRowHeaderCellContents);
            
            // One less than the column count, because AddRow already filled the title column.
            for (var ej = 0; ej < regularColumns.Count - 1; ej++)
                AddEmptyCell();
        }
    }

    public void Clear()
    {
        foreach (var regularColumn in regularColumns)
            regularColumn.Clear();
        
        Pool.putChildren(this);
        allColumns.Clear();
        regularColumns.Clear();
        cells = 0;
        rowCount = 0;
    }

    public HeaderCell AddRow()
    {
        rowCount++;
        return regularColumns[cells++ % regularColumns.Count].AddHeaderCell();
    }
    
    public IconCell AddIconCell()
    {
        return regularColumns[cells++ % regularColumns.Count].AddIconCell();
    }

	public NumberCell AddNumberCell()
    {
        return regularColumns[cells++ % regularColumns.Count].AddNumberCell();
    }
    
	public TextCell AddTextCell()
    {
        return regularColumns[cells++ % regularColumns.Count].AddTextCell();
    }
    
    public void AddEmptyCell()
    {
        regularColumns[cells++ % regularColumns.Count].AddEmptyCell();
    }
    
    public HeaderCell AddColumn()
    {
        var column = Pool.get(this, columnPrefab);
        allColumns.Add(column);
        regularColumns.Add(column);
        cells++;
        return column.AddHeaderCell();
    }

    public void AddColumnDivider()
    {
        var columnDivider = Pool.get(this, columnDividerPrefab);
        allColumns.Add(columnDivider);
    }
}
