/*
 * Rounding choices: none, ceiling, floor or nearest.
 */
using UnityEngine;

public enum RoundType
{
    NONE,
    CEIL,
    FLOOR,
    ROUND
}
