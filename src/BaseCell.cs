/*
 * Common base by which RegularColumn stores every kind of cell it holds.
 */
using UnityEngine;

public class BaseCell : MonoBehaviour
{
}
