/*
 * Bonus treasure type that adds no behavior beyond TreasureController.
 */
using UnityEngine;

public class DiamondShovelBonus : TreasureController
{
}
