/*
 * Coin treasure type that adds no behavior of its own to TreasureController.
 */
using UnityEngine;

public class CoinController : TreasureController {
}
