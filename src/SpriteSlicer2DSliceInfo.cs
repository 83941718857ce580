/// <summary>
/// Holds one slice's result: where the line entered and left, plus the objects it produced.
/// </summary>
public class SpriteSlicer2DSliceInfo{
	/*! The root sliced object from which the others are created */
	public UnityEngine.GameObject SlicedObject { get; set; }
	
	/*! Where did the slicing line enter the sprite in world space? */
	public UnityEngine.Vector2 SliceEnterWorldPosition { get; set; }
	
	/*! Where did the slicing line exit the sprite in world space? */
	public UnityEngine.Vector2 SliceExitWorldPosition { get; set; }
	
	/*! A collection of all the child game objects made as a result
	    of this slice */
	private System.Collections.Generic.List<UnityEngine.GameObject> m_ChildObjects =
	    new System.Collections.Generic.List<UnityEngine.GameObject>();
	/// <summary>
	/// The list starts empty rather than null, but the setter may replace it with null.
	/// </summary>
	public System.Collections.Generic.List<UnityEngine.GameObject> ChildObjects {
		get { return m_ChildObjects; }
		set { m_ChildObjects = value; }
	}
}
