/*
 * A cell with no setup, which Sheet adds to pad rows and columns.
 */
using UnityEngine;

public class EmptyCell : BaseCell
{
}
