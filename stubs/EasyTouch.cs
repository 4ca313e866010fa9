// Stand-in for EasyTouch, the touch-input asset, not its own code: the four events that the scripts take,
// raised from what a run does with a finger.
using UnityEngine;

public class Gesture
{
	public Vector2 position;
}

public class EasyTouch
{
	public delegate void GestureHandler (Gesture gesture);

	public static event GestureHandler On_DragStart, On_Drag, On_DragEnd, On_TouchUp;

	static bool dragging;

	// A finger's drag through these screen points; the first starts the drag.
	public static void Drag (params Vector2[] points)
	{
		if (!dragging && On_DragStart != null)
			On_DragStart (new Gesture { position = points [0] });
		dragging = true;
		foreach (Vector2 point in points)
			if (On_Drag != null)
				On_Drag (new Gesture { position = point });
	}

	// The finger lifted where it is.
	public static void Release (Vector2 position)
	{
		dragging = false;
		if (On_DragEnd != null)
			On_DragEnd (new Gesture { position = position });
		if (On_TouchUp != null)
			On_TouchUp (new Gesture { position = position });
	}
}
