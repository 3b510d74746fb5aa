/*
 * Draws straight line segments in immediate-mode GUI by stretching and rotating a single 1x1
 * texture through GUI.matrix; every overload fills in GUI.contentColor or a width of 1 and ends in
 * the four-argument version.
 */
using UnityEngine;

public class Drawing
{
	public static Texture2D lineTex;
	
	public static void DrawLine(Rect rect)
	{ DrawLine( rect, GUI.contentColor, 1.0f ); }
	
	public static void DrawLine(Rect rect, Color color)
	{ DrawLine( rect, color, 1.0f ); }
	
	public static void DrawLine(Rect rect, float width)
	{ DrawLine( rect, GUI.contentColor, width ); }
	
	public static void DrawLine(Rect rect, Color color, float width)
	{ DrawLine( new Vector2( rect.x, rect.y ), new Vector2( rect.x + rect.width, rect.y + rect.height ), color, width ); }
	
	
	public static void DrawLine(Vector2 pointA, Vector2 pointB)
	{ DrawLine( pointA, pointB, GUI.contentColor, 1.0f ); }
	
	public static void DrawLine(Vector2 pointA, Vector2 pointB, Color color)
	{ DrawLine( pointA, pointB, color, 1.0f ); }
	
	public static void DrawLine(Vector2 pointA, Vector2 pointB, float width)
	{ DrawLine( pointA, pointB, GUI.contentColor, width ); }
	
	public static void DrawLine(Vector2 pointA, Vector2 pointB, Color color, float width)
	{
		Matrix4x4 matrix = GUI.matrix;
		
		if ( !lineTex ) { lineTex = new Texture2D( 1, 1 ); }

		Color savedColor = GUI.color;
		GUI.color = color;

		// Vector3.Angle is unsigned (0 to 180), so the next line supplies the direction.
		float angle = Vector3.Angle((Vector3)( pointB - pointA ), Vector2.right);
	
		if ( pointA.y > pointB.y ) { angle = -angle; }

		// The unit rect is stretched to the segment's length and the given width; points (0,0) and
		// (3,4) give a scale of (5, width).
		Vector2 scale = new Vector2( (pointB - pointA).magnitude, width );
		Vector2 pivot = new Vector2( pointA.x, pointA.y + 0.5f );

		GUIUtility.ScaleAroundPivot( scale, pivot );
		GUIUtility.RotateAroundPivot( angle, pointA );

		GUI.DrawTexture( new Rect( pointA.x, pointA.y, 1.0f, 1.0f ), lineTex );
		
		// Restoring matrix and color keeps later GUI calls from inheriting this line's transform
		// and tint.
		GUI.matrix = matrix;
		GUI.color = savedColor;
	}
}
