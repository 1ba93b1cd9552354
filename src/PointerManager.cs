/*
 * Switches the cursor to cursorTexture, hotspot at its top-left, or back to default.
 */
using UnityEngine;

public class PointerManager : MonoBehaviour
{
	public Texture2D cursorTexture;

	public void OnMouseEnter()
	{
		Cursor.SetCursor(cursorTexture, Vector2.zero, CursorMode.Auto);
	}

	public void OnMouseExit()
	{
		Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);
	}
}
