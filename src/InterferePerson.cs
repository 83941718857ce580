/// <summary>
/// A creature walking over the board (crab, tortoise) that stops while a turn is played.
/// </summary>
public interface InterferePerson
{
    void Stay();
    void ContinueMove();
}
