/*
 * Animates the scoring scale from the two scores and triggers Peppa's lead-change hints. Set
 * compares x, Dji's score, with y, the Pirate's, and reduces the result to Left, Balance or Right.
 * It then queues the animation for the move from the previous state. When a side takes the lead,
 * the hint goes to GameController2 if TypeGame is 2, otherwise to GameController3.
 */
using UnityEngine;

public class Libra : MonoBehaviour
{
    public Spine.Unity.SkeletonAnimation _Animator;

    /// <summary>
    /// Left means Dji leads and Right means the Pirate leads; Balance is the default value, so the
    /// first Set starts from it.
    /// </summary>
    enum pos { Left = -1, Balance = 0, Right = 1 }

    pos prevPos;

    public void Set(Vector2 mass)
    {

        pos currentPos = pos.Balance;

        if (mass.x > mass.y)
        {
            currentPos = pos.Left;
        }
        if (mass.x < mass.y)
        {
            currentPos = pos.Right;
        }


        // Every animation is queued with a 0.1 s delay. Staying in the same state plays a stagger
        // animation.
        if (prevPos == pos.Balance)
        {
            if (currentPos == pos.Left)
            {
                _Animator.state.AddAnimation(0, "RightDown", false, 0.1f);
                var typeGame = (int)BufferManager.GetVar(BufferManager.Vars.TypeGame);
                if (typeGame == 2)
                {
                    GameController2.instance.SayLibraHP();
                }else
                {
                    GameController3.instance.SayLibraHP();
                }
            }
            if (currentPos == pos.Right)
            {
                _Animator.state.AddAnimation(0, "LeftDown", false, 0.1f);
                var typeGame = (int)BufferManager.GetVar(BufferManager.Vars.TypeGame);
                if (typeGame == 2)
                {
                    GameController2.instance.SayLibraPR();
                }
                else
                {
                    GameController3.instance.SayLibraPR();
                }
            }
            if (currentPos == pos.Balance)
            {
                _Animator.state.AddAnimation(0, "IdleStagger", false, 0.1f);
            }
        }

        if (prevPos == pos.Left)
        {
            if (currentPos == pos.Balance)
            {
                _Animator.state.AddAnimation(0, "RightUp", false, 0.1f);
            }
            // Swinging straight across queues two steps. For example, Left to Right queues RightUp
            // and then LeftDown, and triggers the Pirate's hint.
            if (currentPos == pos.Right)
            {
                _Animator.state.AddAnimation(0, "RightUp", false, 0.1f);
                _Animator.state.AddAnimation(0, "LeftDown", false, 0.1f);
                var typeGame = (int)BufferManager.GetVar(BufferManager.Vars.TypeGame);
                if (typeGame == 2)
                {
                    GameController2.instance.SayLibraPR();
                }
                else
                {
                    GameController3.instance.SayLibraPR();
                }
            }
            if (currentPos == pos.Left)
            {
                _Animator.state.AddAnimation(0, "RightStagger", false, 0.1f);
            }

        }

        if (prevPos == pos.Right)
        {
            if (currentPos == pos.Balance)
            {
                _Animator.state.AddAnimation(0, "LeftUp", false, 0.1f);
            }
            if (currentPos == pos.Left)
            {
                _Animator.state.AddAnimation(0, "LeftUp", false, 0.1f);
                _Animator.state.AddAnimation(0, "RightDown", false, 0.1f);
                var typeGame = (int)BufferManager.GetVar(BufferManager.Vars.TypeGame);
                if (typeGame == 2)
                {
                    GameController2.instance.SayLibraHP();
                }
                else
                {
                    GameController3.instance.SayLibraHP();
                }
            }
            if (currentPos == pos.Right)
            {
                _Animator.state.AddAnimation(0, "LeftStagger", false, 0.1f);
            }
        }
        // Remembered for the next call.
        prevPos = currentPos;
    }
}
