/*
 * A column that Sheet adds between regular columns and that never receives cells.
 */
using UnityEngine;

public class DividerColumn : BaseColumn
{
	void Start()
	{

	}

	void Update()
	{

	}
}
