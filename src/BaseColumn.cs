/*
 * Common base that lets Sheet keep regular and divider columns in one list.
 */
using UnityEngine;

public class BaseColumn : MonoBehaviour
{
}
