/*
 * Keeps the number of children under _Bar equal to the requested count, cloning BarUnit for each
 * missing unit and destroying surplus children from the front.
 */
using UnityEngine;

public class Bar : MonoBehaviour {

    public GameObject BarUnit;
    public Transform _Bar;
  
    
   // Set Bar, when Update change count shovel
   public void Set(int progres) 
   {
       // At most one branch runs, since the count is compared again after any removal; an equal
       // count changes nothing.
       if (_Bar.childCount > progres)
       {
           RemoveChild(_Bar.childCount - progres);           
       }
       if (_Bar.childCount < progres)
       {
           AddChild(progres - _Bar.childCount);           
       }
   }

   void RemoveChild(int count)
   {
       for (int i = 0; i < count; i++)
       {
           // Once no children remain the loop just idles, so removing more than exist leaves an
           // empty bar.
           if (_Bar.childCount > 0) 
               DestroyImmediate(_Bar.GetChild(0).gameObject);

       }
   }

   void AddChild(int count)
   {
       for (int i = 0; i < count; i++)
           Instantiate(BarUnit).transform.SetParent(_Bar);
   }
}
