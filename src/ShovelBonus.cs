/// <summary>
/// A treasure with no members of its own; TreasureController.DigUp recognises it by type, plays
/// hint 18 and credits a shovel bonus.
/// </summary>
public class ShovelBonus : TreasureController {



}
