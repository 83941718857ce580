/*
 * Sets z each frame as a linear function of y: y 4 gives z -1, y -2 gives z -9, and y 1 gives z
 * -5. Values outside that y range extend the line without clamping.
 */
using UnityEngine;

public class ZSorter : MonoBehaviour
{
    private Vector2 PosYMinMax = new Vector2(4, -2);
    private Vector2 MinMaxZ = new Vector2(-1, -9);
	void Update ()
	{
		var PosY = transform.position.y;
		PosY = PosY - PosYMinMax.x;
	    var countPosY = PosY*100/(PosYMinMax.y - PosYMinMax.x);
	    var z = countPosY * (MinMaxZ.y - MinMaxZ.x)/100;
	    z = z + MinMaxZ.x;
        transform.position = new Vector3(transform.position.x, transform.position.y, z);
    }
}
